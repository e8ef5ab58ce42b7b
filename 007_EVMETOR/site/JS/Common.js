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

// Pages of jobs 43-88
// A detail window closes with parent.close() and then clicks its list's refresh button (the Refreshid of its address) on
// parent.document, which in a window of its own is the window itself: closing it clicks that button on the page that opened it.
(function () {
    var id = /[?&]refreshid=([^&]*)/i.exec(location.search), close = window.close;
    if (!id || !window.opener) return;
    window.close = function () {
        try { window.opener.document.getElementById(decodeURIComponent(id[1])).click(); } catch (e) { }
        close.call(window);
    };
})();
// The message the code shows after a failed delete (ScoreRule).
function Alert(msg) { alert(msg); }
// Called after a settings page restores its defaults (DeliverySetting); the page reloads its values itself.
function SheetSettingLog() { }
