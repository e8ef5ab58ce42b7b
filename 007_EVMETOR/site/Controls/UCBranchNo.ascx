<%@ Control Language="C#" AutoEventWireup="true" Inherits="Controls_UCBranchNo" %>
<span class="ucbasecode"><asp:TextBox ID="txtNO" runat="server" /><asp:TextBox ID="txtName" runat="server" /><asp:Button ID="btnNO" runat="server" Text="..." UseSubmitBehavior="false" /><img id="imgNO" runat="server" alt="" src="data:," style="display:none" /><asp:TextBox ID="txtShow" runat="server" style="display:none" /><asp:Button ID="btnOpen" runat="server" style="display:none" UseSubmitBehavior="false" /><asp:Button ID="hidQuery" runat="server" OnClick="hidQuery_OnClick" style="display:none" /><asp:TextBox ID="HidBranchType" runat="server" style="display:none" /></span>
<script type="text/javascript">
    if (typeof BaseCodeHidQuery == 'undefined') {
        var trim = function (s) { return (s || '').replace(/^\s+|\s+$/g, ''); };
        // Enter in the code box: the server finds the code (Controls_UCBaseCode.SelectNoWin) and answers the script
        // that fills the code and name boxes, or opens the popup when there is not exactly one match.
        var BaseCodeHidQuery = function (txtId, nameId, btnId, ucType, pageName, hidButtonId, filter) {
            var res = Controls_UCBaseCode.SelectNoWin(document.getElementById(txtId).value, txtId, nameId, btnId, ucType, pageName, hidButtonId);
            if (res.error) { alert(res.error.Message); return; }
            if (res.value) { eval(res.value); }
        };
        // The popup (CommonPage/UCBaseCode.aspx and the other pickers) in its own window; it writes the chosen row
        // into this window's boxes.
        var OpenQueryWindow = function (txtId, url) { window.open(url, 'ucbasecode', 'width=620,height=480,resizable=yes,scrollbars=yes'); };
        var OpenQueryWindow2 = OpenQueryWindow, OpenQueryWindow5 = OpenQueryWindow;
    }
</script>
