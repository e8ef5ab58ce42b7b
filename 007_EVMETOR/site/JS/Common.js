// The shared client script that BasePage links into every page: the functions the pages' code-behind calls in the
// scripts it emits and that the pages themselves don't define. A page that defines one of them keeps its own.

// Dialogs. The code opens its detail forms and pickers with window.showModalDialog(url, window, features), which current
// browsers lack: the dialog page opens in a window of its own instead, sized as the features say. The dialog reaches the
// page that opened it the way the code does: window.dialogArguments and Doc.parentModalDialog() are that page (the code
// clicks its Refreshid button or fills its boxes), and parent.close() / window.close() close the dialog.
if (!window.showModalDialog) {
    window.showModalDialog = function (url, args, features) {
        var size = function (name, dflt) {
            var m = new RegExp(name + '\\s*[:=]\\s*(\\d+)', 'i').exec(features || '');
            return m ? m[1] : dflt;
        };
        var depth = /^dialog(\d+)$/.exec(window.name);
        var win = window.open(url, 'dialog' + (depth ? +depth[1] + 1 : 1), 'width=' + size('dialogWidth', 800) + ',height='
            + size('dialogHeight', 560) + ',resizable=yes,scrollbars=yes');
        if (win) win.focus();
    };
}
if (window.opener && window.dialogArguments === undefined) window.dialogArguments = window.opener;
var Doc = { parentModalDialog: function () { return window.dialogArguments || window.opener || window.parent; } };

function trim(s) { return (s == null ? '' : String(s)).replace(/^\s+|\s+$/g, ''); }

// Layout helpers: the pages are laid out by their markup alone, so these fit nothing.
function SetDivHegith() { }
function SetDivTreeHeightIn5() { }
function SetHeader() { }
function resizeAllGoodsHeight() { }
function resizeHeight() { }

// Pages of jobs 6-42
// Tabs: the divBlockN of a page are its tab pages; TabShowDiv shows one of them and hides the others, ShowIsDiv does
// it from a tab button's click (false: no post-back). A page whose tabs do more keeps its own.
if (!window.TabShowDiv) window.TabShowDiv = function (divId, btnId) {
    var divs = document.querySelectorAll('[id^=divBlock]');
    for (var i = 0; i < divs.length; i++) if (/^divBlock\d+$/.test(divs[i].id)) divs[i].style.display = divs[i].id == divId ? '' : 'none';
};
if (!window.ShowIsDiv) window.ShowIsDiv = function (n, btnId) { TabShowDiv('divBlock' + n, btnId); return false; };
// The add and copy panels of a list page (hidden until the code opens them).
function openDiv(id) { document.getElementById(id).style.display = 'block'; }
function Alert(msg) { alert(msg); }
// After a settings page restores its defaults.
function SheetSettingLog() { if (window.console) console.log('默认设置已还原: ' + document.title); }
// The colour/size sub-code editor of the item forms has no client part here, so its hooks have nothing to do.
function rebindSubcodeEventsHandle() { }
function reloadSubcodeEventsHandle(itemNo) { }
function clearCurrentSubcodes() { }
function loadsubcodes(itemNo, readOnly, sizeGroupId, colorGroupId) { }
function reSubcode() { }
// The item form at the edge of the list's page: on yes the list that opened it loads the page before (btnUp) or after.
function gvNext(info, btnId) {
    if (!confirm(info)) return;
    var btn = Doc.parentModalDialog().document.querySelector(btnId == 'btnUp' ? '[id$=hidbtnOn]' : '[id$=hidbtnNext]');
    if (btn) btn.click();
}
// A detail form that the list opened with its refresh button (Refreshid): once it is closed (by the code or by the
// user), the list refreshes through that button, as the list's code would go on after a modal dialog.
(function () {
    var m = /[?&]Refreshid=([^&#]*)/.exec(location.search), list = window.opener;
    if (!m || !list) return;
    window.addEventListener('pagehide', function () {
        var btn = window.closed && list.document.getElementById(decodeURIComponent(m[1]));
        if (btn) btn.click();
    });
})();
