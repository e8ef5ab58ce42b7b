<%@ Page Language="C#" AutoEventWireup="true" Inherits="CommonPage_ColorSizeQtyDialog" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>颜色尺码数量</title>
    <script type="text/javascript">
        // A quantity left: the totals of its row, its column and the item follow it.
        function setSumValue(box) {
            var sum = function (sel) { var t = 0; $(sel).each(function () { t += Number(this.value) || 0; }); return t; };
            var r = box.getAttribute('rownum'), c = box.getAttribute('colnum'), total = sum('input[rownum]');
            $(document.getElementById('lbl_row_sum_' + r)).text(sum('input[rownum=' + r + ']'));
            $(document.getElementById('lbl_col_sum_' + c)).text(sum('input[colnum=' + c + ']'));
            $('span[id^=lbl_col_sum_]').last().text(total);
            document.getElementById('hidTotalQty').value = total;
        }
        // A quantity box clicked marks its barcode in the list below.
        function selectBarcodeRow(box) {
            $('#tblItemBarcode tr').css('background', '');
            $(document.getElementById(box.id.replace(/^txt_/, 'tr_').replace(/_\d+$/, ''))).css('background', '#cde');
        }
        // Saved: the item's total quantity is the dialog's answer, and it closes.
        function ReturnToParent() { window.returnValue = document.getElementById('hidTotalQty').value; window.close(); }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager runat="server" EnablePartialRendering="false" />
        <div>
            <asp:RadioButton ID="radRowColor" runat="server" GroupName="rowType" Text="行为颜色" Checked="true" AutoPostBack="true" OnCheckedChanged="radRowColor_CheckedChanged" />
            <asp:RadioButton ID="radRowSize" runat="server" GroupName="rowType" Text="行为尺码" AutoPostBack="true" OnCheckedChanged="radRowSize_CheckedChanged" />
            批量数量 <input type="text" id="txtBatchQty" runat="server" />
        </div>
        <asp:Table ID="tblColorSize" runat="server" GridLines="Both" />
        <asp:Table ID="tblItemBarcode" runat="server" GridLines="Both">
            <asp:TableHeaderRow>
                <asp:TableHeaderCell>条码</asp:TableHeaderCell>
                <asp:TableHeaderCell>颜色编码</asp:TableHeaderCell>
                <asp:TableHeaderCell>颜色</asp:TableHeaderCell>
                <asp:TableHeaderCell>尺码编码</asp:TableHeaderCell>
                <asp:TableHeaderCell>尺码</asp:TableHeaderCell>
                <asp:TableHeaderCell>库存</asp:TableHeaderCell>
            </asp:TableHeaderRow>
        </asp:Table>
        <asp:HiddenField ID="hidTotalQty" runat="server" />
        <asp:TextBox ID="hidTransNo" runat="server" style="display: none;" />
        <asp:TextBox ID="hidTransNo2" runat="server" style="display: none;" />
        <asp:Button ID="btnOk" runat="server" Text="确定" OnClick="btnOk_Click" />
    </form>
</body>
</html>
