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
// In a dialog window, close(fn) runs fn first (a picker's parent.close(function () {...}) hands its rows back so). A
// detail form that a list opened with its refresh button (Refreshid) refreshes that list through the button once its
// window is closed, by the page's button, the code or the browser's own close, as the list's code went on after a
// modal dialog returned: as the form's page hides, the list checks a moment later whether the window is closed (a
// post-back of the form leaves it open).
if (window.opener) {
    var closeDialog = window.close;
    window.close = function (fn) { if (typeof fn == 'function') fn(); closeDialog.call(window); };
    window.addEventListener('pagehide', function () {
        var m = /[?&]Refreshid=([^&#]*)/i.exec(location.search);
        if (m && !window.opener.closed && window.opener.DialogHidden) window.opener.DialogHidden(window, decodeURIComponent(m[1]));
    });
}
function DialogHidden(win, btnId) {
    setTimeout(function () {
        var btn = win.closed && document.getElementById(btnId);
        if (btn) btn.click();
    }, 300);
}

// A dialog the code opens with PopWindow(url, features): the member picker, the branch lookup, the quantity dialogs.
function PopWindow(url, features) { showModalDialog(url, window, features); }

function trim(s) { return (s == null ? '' : String(s)).replace(/^\s+|\s+$/g, ''); }

// Layout helpers: the pages are laid out by their markup alone, so these fit nothing.
function SetDivHegith() { }
function SetDivTreeHeightIn5() { }
function SetHeader() { }
function resizeAllGoodsHeight() { }
function resizeHeight() { }

// Pickers and the code+name lookup
// A click on a grid row of a picker marks that row (the grid's selected-row class, or a tint where it has none); in a
// picker with ticks (mutilFlag) it ticks or unticks the row, and a double click or the select-all button hands back.
function yy_SetRowSelectedAttribute(gridId, cssClass, rowId, allowPaging) {
    var grid = document.getElementById(gridId), rows = grid ? grid.getElementsByTagName('tr') : [];
    for (var i = 0; i < rows.length; i++) yy_ChangeRowClassName(rows[i], cssClass, false);
}
function yy_ChangeRowClassName(row, cssClass, selected) {
    if (typeof row == 'string') row = document.getElementById(row) || (window.event && window.event.currentTarget);
    if (!row) return;
    if (cssClass) $(row).toggleClass(cssClass, selected); else row.style.background = selected ? '#cde' : '';
}
function onRowClicked(code, rowIndex) {
    var e = window.event, box = e && $(e.currentTarget).find('input:checkbox')[0];
    if (box && e.target != box) box.checked = !box.checked;
}
// The row script of a picker opened with ?callback=F&callbackArgs=A asks for F in the picker's own window and calls
// the opener's F(A, code); F here is the opener's.
document.addEventListener('DOMContentLoaded', function () {
    var cb = (document.getElementById('hidCallback') || {}).value, p = Doc.parentModalDialog();
    if (cb && p != window && typeof window[cb] == 'undefined' && typeof p[cb] == 'function') window[cb] = p[cb];
});
// Select all: the codes, comma separated, go to the opener's callback.
function SelAllReturnToParent(noList) {
    var cb = document.getElementById('hidCallback').value, p = Doc.parentModalDialog();
    if (cb && typeof p[cb] == 'function') eval('p[cb](' + (document.getElementById('hidCallbackArgs').value || 'null') + ', noList)');
    window.close();
}
// With returnRowData the row script runs parent.close(function(){parent.SetValue(rows)}): the rows go to the opener's
// SetValue.
function SetValue(rows) {
    var p = Doc.parentModalDialog();
    if (p != window && typeof p.SetValue == 'function') p.SetValue(rows);
}
// The tick pickers (branches, brands, classes): the ticked codes go '|' separated into the opener's box named by
// ?txtShow= (their names into ?txtName=), and the opener's ?HidButtonID= button is clicked.
function ReturnCheckedToParent(name) {
    var q = function (k) { var m = new RegExp('[?&]' + k + '=([^&]*)').exec(location.search); return m ? decodeURIComponent(m[1]) : ''; };
    var codes = [], names = [], p = Doc.parentModalDialog().document, box;
    $('input[name=' + name + ']:checked').each(function () {
        codes.push(this.value);
        names.push(trim($(this).closest('tr').children('td').eq(3).text()));
    });
    if ((box = p.getElementById(q('txtShow')))) box.value = codes.join('|');
    if ((box = p.getElementById(q('txtName')))) box.value = names.join('|');
    if ((box = p.getElementById(q('HidButtonID')))) box.click();
    window.close();
}
// A page's own picker button: boxes maps the picker's query keys (txtShow, txtName, txtNo, HidButtonID) to the ends of the
// ids of this page's boxes and button, which the picker fills and clicks (the tick pickers write their codes '|' separated).
function OpenPicker(url, boxes) {
    for (var key in boxes) {
        var box = document.querySelector('[id$=' + boxes[key] + ']');
        url += (url.indexOf('?') < 0 ? '?' : '&') + key + '=' + (box ? box.id : '');
    }
    showModalDialog(url, window, 'dialogWidth:780px;dialogHeight:480px');
    return false;
}
// The insert forms a picker opens (their Refreshid button is clicked on the picker when they save).
function OpenInsertWindow(url) { if (url) showModalDialog(url, window, ''); }
function OpenInsertWindow2(url, width, height) { showModalDialog(url, window, 'dialogWidth:' + width + 'px;dialogHeight:' + height + 'px'); }
function OpenInsertWindow3(title, url, width, height) { OpenInsertWindow2(url, width, height); }
// The lookup's button opens its popup, which writes the chosen row into this page's boxes.
function OpenQueryWindow(txtId, url) { showModalDialog(url, window, 'dialogWidth:620px;dialogHeight:480px'); }
var OpenQueryWindow2 = OpenQueryWindow, OpenQueryWindow4 = OpenQueryWindow, OpenQueryWindow5 = OpenQueryWindow;
// Enter in the lookup's code box: the server finds the code (Controls_UCBaseCode.SelectNoWin) and answers the script
// that fills the code and name boxes, or clicks the button that opens the popup when there is not exactly one match.
function BaseCodeHidQuery(txtId, nameId, btnId, ucType, pageName, hidButtonId, filter) {
    var res = Controls_UCBaseCode.SelectNoWin(document.getElementById(txtId).value, txtId, nameId, btnId, ucType, pageName, hidButtonId);
    if (res.error) { alert(res.error.Message); return; }
    if (res.value) eval(res.value);
}
// Enter in the item lookup: true when the code names one item (its code and name are filled in); false opens the picker.
function GetItemInfo(code, txtId, nameId) {
    if (trim(code) == '') return false;
    var res = Controls_UCBaseCode.SelectNoWin(code, txtId, nameId, '', 'ItemWholeSale', 'Default', '');
    if (res.error || !res.value || res.value.indexOf('.click()') >= 0) return false;
    eval(res.value);
    return true;
}
// The name box gets the name of the item with this code.
function SetItemName(code, nameId) { GetItemInfo(code, nameId, nameId); }
function limitLength(box, len) { if (box.value.length > len) box.value = box.value.substring(0, len); }
// A number box left: kinds 1 and 5 take a number >= 0, 2 a whole number >= 0, 15 any number; other kinds take any text.
// A wrong value is said and cleared, and the answer is true.
function checkObject(box, kind) {
    var v = trim(box.value), re = { 1: /^(\d+\.?\d*|\.\d+)$/, 5: /^(\d+\.?\d*|\.\d+)$/, 2: /^\d+$/, 15: /^-?(\d+\.?\d*|\.\d+)$/ }[kind];
    if (v == '' || !re || re.test(v)) return false;
    alert(kind == 2 ? '请输入大于等于0的整数！' : kind == 15 ? '请输入数值！' : '请输入大于等于0的数值！');
    box.value = '';
    return true;
}
function selectText() { var box = document.activeElement; if (box && box.select) box.select(); }

// List pages, detail forms and settings pages
// Tabs: the divBlockN of a page are its tab pages; TabShowDiv shows one of them and hides the others, ShowIsDiv does
// it from a tab button's click (false: no post-back). The tab shown is kept in the page's HLastID (its number) and
// HLastName (its button), which the code shows again after a post-back. A page whose tabs do more keeps its own.
if (!window.TabShowDiv) window.TabShowDiv = function (divId, btnId) {
    var divs = document.querySelectorAll('[id^=divBlock]'), last = document.querySelector('[id$=HLastID]'), name = document.querySelector('[id$=HLastName]');
    for (var i = 0; i < divs.length; i++) if (/^divBlock\d+$/.test(divs[i].id)) divs[i].style.display = divs[i].id == divId ? '' : 'none';
    if (last) last.value = divId.replace('divBlock', '');
    if (name) name.value = btnId;
};
if (!window.ShowIsDiv) window.ShowIsDiv = function (n, btnId) { TabShowDiv('divBlock' + n, btnId); return false; };
// A list page drawn again keeps the row chosen into its hidden box only while the row is shown in its grid (gvOrderList):
// the row is marked again, else the box is cleared, so modify, copy and delete act only on a row the user sees.
function KeepShownChoice(hidId) {
    var hid = document.getElementById(hidId), rows = document.querySelectorAll('table[id$=gvOrderList] tr'), shown = false;
    for (var i = 0; i < rows.length; i++) {
        var td = rows[i].getElementsByTagName('td');
        if (td.length >= 2 && hid.value != '' && td[1].innerText.trim() == hid.value) { rows[i].style.background = '#cde'; shown = true; }
    }
    if (!shown) hid.value = '';
}
// The add and copy panels of a list page (hidden until the code opens them).
function openDiv(id) { document.getElementById(id).style.display = 'block'; }
function Alert(msg) { alert(msg); }
// Called after a settings page restores its defaults; the page shows the restored values itself.
function SheetSettingLog() { }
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
