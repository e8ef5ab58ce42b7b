<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Dcm_DcmGuide" MasterPageFile="~/MasterPage.master" Title="配送向导" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<%@ Register Src="~/Controls/UCCalendar.ascx" TagName="UCCalendar" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        function byId(id) { return document.getElementById(id); }
        // A click on a detail row chooses it for the delete button: its 1-based number and its barcode.
        document.addEventListener('click', function (e) {
            var row = e.target.closest ? e.target.closest('tr') : null;
            var table = row ? row.closest('table') : null;
            if (!table || !/gvDetail$/.test(table.id) || row.getElementsByTagName('td').length < 5) return;
            var cells = row.getElementsByTagName('td');
            byId('<%= hidSelectedRowId.ClientID %>').value = cells[0].innerText.trim();
            byId('<%= hidItemBarcode.ClientID %>').value = cells[4].innerText.trim();
            var rows = table.getElementsByTagName('tr');
            for (var i = 0; i < rows.length; i++) rows[i].style.background = rows[i] == row ? '#cde' : '';
        });
        function checkDetete() {
            if (byId('<%= hidSelectedRowId.ClientID %>').value == '') { alert('请先选择要删除的商品！'); return false; }
            return confirm('确定删除选中的商品吗？');
        }
    </script>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <div style="display:none">
                <asp:TextBox ID="txtlevel" runat="server" Text="1" />
                <asp:TextBox ID="hidSHEET_NO" runat="server" />
                <asp:TextBox ID="hidCurrSelectedRowId" runat="server" />
                <asp:TextBox ID="hidSelectedRowId" runat="server" />
                <asp:TextBox ID="hidItemBarcode" runat="server" />
            </div>
            <h3><asp:Image ID="Image8" runat="server" ImageUrl="data:," AlternateText="" /> <asp:Label ID="lblHead" runat="server" Text="配送向导" /></h3>
            <div id="DivSetup" runat="server">
                <table>
                    <tr>
                        <td>要货日期</td>
                        <td><uc1:UCCalendar ID="txtBranchDate" runat="server" TwoDate="true" /></td>
                        <td>销售日期</td>
                        <td><uc1:UCCalendar ID="txtSaleDate" runat="server" TwoDate="true" /></td>
                    </tr>
                    <tr>
                        <td>要货机构</td>
                        <td colspan="3"><asp:TextBox ID="txtBranchList" runat="server" Width="360px" ToolTip="机构编码，以 | 分隔" /></td>
                    </tr>
                    <tr>
                        <td>类别</td>
                        <td><asp:TextBox ID="txtClassList" runat="server" ToolTip="类别编码，以 | 分隔；空为全部" />
                            <asp:ImageButton ID="ImgGridMore" runat="server" ImageUrl="data:," AlternateText="..." OnClientClick="return OpenPicker('../../CommonPage/ItemClsBatchSelected.aspx', { txtShow: 'txtClassList' });" /></td>
                        <td>品牌</td>
                        <td><asp:TextBox ID="txtBrandList" runat="server" ToolTip="品牌编码，以 | 分隔；空为全部" />
                            <asp:ImageButton ID="ImageButton1" runat="server" ImageUrl="data:," AlternateText="..." OnClientClick="return OpenPicker('../../CommonPage/BrandSelect.aspx', { txtShow: 'txtBrandList' });" /></td>
                    </tr>
                    <tr>
                        <td>配送数量默认参考值</td>
                        <td colspan="3">
                            <asp:RadioButtonList ID="rdoCheck" runat="server" RepeatDirection="Horizontal">
                                <asp:ListItem Text="存量指标" Value="0" />
                                <asp:ListItem Text="分店要货" Value="1" />
                                <asp:ListItem Text="销量" Value="2" />
                            </asp:RadioButtonList>
                            <asp:CheckBox ID="chkCheckSourceInventoryQty" runat="server" Text="只配送总部有库存的商品" />
                        </td>
                    </tr>
                </table>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
    <div id="DivSetup1" runat="server" visible="false">
        <asp:UpdatePanel ID="UpdatePanel2" runat="server" UpdateMode="Conditional">
            <ContentTemplate>
                <evm:GridViewEx ID="gvDetail" runat="server" OnBindData="gvDetail_Bind" OnCellEdit="gvDetail_CellEdit">
                    <Columns>
                        <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="序号" />
                        <evm:BoundFieldEx DataField="branch_no" ColName="branch_no" HeaderText="收货机构" />
                        <evm:BoundFieldEx DataField="item_no" ColName="item_no" HeaderText="货号" />
                        <evm:BoundFieldEx DataField="item_name" ColName="item_name" HeaderText="品名" />
                        <evm:BoundFieldEx DataField="item_barcode" ColName="item_barcode" HeaderText="条码" />
                        <evm:BoundFieldEx DataField="color_name" ColName="color_name" HeaderText="颜色" />
                        <evm:BoundFieldEx DataField="size_name" ColName="size_name" HeaderText="尺码" />
                        <evm:BoundFieldEx DataField="unit_no" ColName="unit_no" HeaderText="单位" />
                        <evm:EditCellField DataField="qty" ColName="qty" HeaderText="配送数量" GlobalFormat="Quantity" IsSum="true" />
                        <evm:BoundFieldEx DataField="valid_price" ColName="valid_price" HeaderText="配送价" GlobalFormat="Price" PriceGrant="PriceGrant4" />
                        <evm:BoundFieldEx DataField="sub_amt" ColName="sub_amt" HeaderText="金额" GlobalFormat="Amount" IsSum="true" />
                        <evm:BoundFieldEx DataField="sale_price" ColName="sale_price" HeaderText="零售价" GlobalFormat="Price" PriceGrant="SalePrice" />
                        <evm:BoundFieldEx DataField="tax" ColName="tax" HeaderText="税率" />
                        <evm:BoundFieldEx DataField="zbstock_qty" ColName="zbstock_qty" HeaderText="总部库存" GlobalFormat="Quantity" />
                    </Columns>
                </evm:GridViewEx>
                <evm:GridViewEx ID="gvOrderList" runat="server" Visible="false" OnBindData="gvOrderList_Bind" OnRowDataBound="gvOrderList_RowDataBound" AllowPaging="true" PageSize="20">
                    <Columns>
                        <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="序号" />
                        <evm:HyperLinkFieldEx DataTextField="SHEET_NO" ColName="SHEET_NO" HeaderText="单号" />
                        <evm:BoundFieldEx DataField="branch_no" ColName="branch_no" HeaderText="出货仓库" />
                        <evm:BoundFieldEx DataField="d_branch_no" ColName="d_branch_no" HeaderText="收货机构" />
                        <evm:BoundFieldEx DataField="d_branch_name" ColName="d_branch_name" HeaderText="收货机构名称" />
                        <evm:BoundFieldEx DataField="sheet_amt" ColName="sheet_amt" HeaderText="金额" GlobalFormat="Amount" IsSum="true" />
                        <evm:BoundFieldEx DataField="oper_date" ColName="oper_date" HeaderText="制单时间" GlobalFormat="DateTime" />
                        <evm:BoundFieldEx DataField="memo" ColName="memo" HeaderText="备注" />
                    </Columns>
                </evm:GridViewEx>
            </ContentTemplate>
        </asp:UpdatePanel>
    </div>
    <div>
        <asp:Button ID="btnPre" runat="server" Text="上一步" OnClick="btnPre_Click" Visible="false" />
        <asp:Button ID="btnNext" runat="server" Text="下一步" OnClick="btnNext_Click" />
        <asp:Button ID="btnNextEnd" runat="server" Text="生成直调出库单" OnClick="btnNextEnd_Click" Visible="false" />
        <asp:Button ID="btnDelect" runat="server" Text="删除" OnClick="btnDelect_Click" Visible="false" />
        <asp:Button ID="btnClose" runat="server" Text="关闭" OnClick="btnClose_Click" Visible="false" />
    </div>
</asp:Content>
