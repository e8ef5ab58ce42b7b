<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Weixin_WOrderBillDetail" MasterPageFile="~/RptMasterPage.master" Title="微信订单明细" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        // Stand-in for the LODOP print control (a receipt printer plug-in, not part of this program): the receipt
        // HTML opens in a window of its own and is printed by the browser; there is no till port to write to.
        function getLodop(ob, em) {
            var html = '';
            return {
                PRINT_INIT: function (title) { },
                ADD_PRINT_HTML: function (top, left, width, height, text) { html = text; },
                PREVIEW: function () { var w = window.open('', '_blank'); w.document.write(html); w.document.close(); w.print(); },
                WRITE_PORT_DATA: function (port, data) { return false; }
            };
        }
    </script>
    <table>
        <tr>
            <td>订单号</td><td><asp:TextBox ID="txtSheetNo" runat="server" ReadOnly="true" /></td>
            <td>下单日期</td><td><asp:TextBox ID="txtDate" runat="server" ReadOnly="true" /></td>
            <td>门店</td><td><asp:TextBox ID="txtBranch" runat="server" ReadOnly="true" /></td>
            <td>状态</td><td><asp:TextBox ID="txtStatus" runat="server" ReadOnly="true" /></td>
        </tr>
        <tr>
            <td>下单人</td><td><asp:TextBox ID="txtOrderMan" runat="server" ReadOnly="true" /></td>
            <td>电话</td><td><asp:TextBox ID="txtOrderTel" runat="server" ReadOnly="true" /></td>
            <td>付款状态</td><td><asp:TextBox ID="txtPayState" runat="server" ReadOnly="true" /></td>
            <td>送货地址</td><td><asp:TextBox ID="txtAddress" runat="server" ReadOnly="true" /></td>
        </tr>
    </table>
    <div id="SheetDetailDiv">
        <evm:GridViewEx ID="gvRpt" runat="server" OnBindData="gvRpt_Bind" AllowPaging="true" PageSize="20" AllowSorting="true">
            <Columns>
                <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="序号" />
                <evm:BoundFieldEx DataField="item_no" ColName="item_no" HeaderText="货号" SortExpression="item_no" />
                <evm:BoundFieldEx DataField="item_name" ColName="item_name" HeaderText="品名" />
                <evm:BoundFieldEx DataField="unit_no" ColName="unit_no" HeaderText="单位" />
                <evm:BoundFieldEx DataField="real_qty" ColName="real_qty" HeaderText="数量" GlobalFormat="Quantity" IsSum="true" />
                <evm:BoundFieldEx DataField="price" ColName="price" HeaderText="单价" GlobalFormat="Price" />
                <evm:BoundFieldEx DataField="sub_amt" ColName="sub_amt" HeaderText="金额" GlobalFormat="Amount" IsSum="true" />
                <evm:BoundFieldEx DataField="memo" ColName="memo" HeaderText="备注" />
            </Columns>
        </evm:GridViewEx>
    </div>
    <div>
        原价金额 <asp:Label ID="lblTotalAmt" runat="server" />
        优惠金额 <asp:Label ID="lblTltalDav" runat="server" />
        实付金额 <asp:Label ID="lblAmt" runat="server" />
        <asp:Button ID="btnPosTypePrint" runat="server" Text="小票打印" OnClick="btnPosTypePrint_Click" />
    </div>
</asp:Content>
