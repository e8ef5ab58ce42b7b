<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Pur_PurchaseGuide" MasterPageFile="~/MasterPage.master" Title="采购向导" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<%@ Register Src="~/Controls/UCCalendar.ascx" TagName="UCCalendar" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        function byId(id) { return document.getElementById(id); }
        // The rows ticked in the detail grids (1-based, comma separated) go to hidGiftNo for the delete and supplier buttons.
        function SelectRows() {
            var boxes = document.querySelectorAll('input.rowsel'), rows = [];
            for (var i = 0; i < boxes.length; i++) if (boxes[i].checked) rows.push(boxes[i].getAttribute('data-row'));
            byId('<%= hidGiftNo.ClientID %>').value = rows.join(',');
        }
        // The supplier picker answers with the chosen supplier: number and name, then the rows ticked get it.
        function ChooseSupplier() {
            var no = prompt('供应商编码', '');
            if (!no) return false;
            byId('<%= hidSelSupcustNo.ClientID %>').value = no;
            byId('<%= hidSelSupcustName.ClientID %>').value = '';
            byId('<%= hidBtnSelSupcustChange.ClientID %>').click();
            return false;
        }
        // Manual replenishment: the barcodes to add, separated by |.
        function ChooseItems() {
            var codes = prompt('商品条码（以 | 分隔）', '');
            if (!codes) return false;
            byId('<%= hidSelItembarcodes.ClientID %>').value = codes;
            byId('<%= hidBtnSelItembarcodes.ClientID %>').click();
            return false;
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
                <asp:TextBox ID="hidGiftNo" runat="server" />
                <asp:TextBox ID="hidSelSupcustNo" runat="server" />
                <asp:TextBox ID="hidSelSupcustName" runat="server" />
                <asp:Button ID="hidBtnSelSupcustChange" runat="server" OnClick="hidBtnSelSupcustChange_Click" />
                <asp:TextBox ID="hidSelItembarcodes" runat="server" />
                <asp:Button ID="hidBtnSelItembarcodes" runat="server" OnClick="hidBtnSelItembarcodes_Click" />
                <input type="hidden" id="isSelGoodsBySup" runat="server" />
                <input type="hidden" id="supId" runat="server" />
                <asp:HiddenField ID="hidInfo" runat="server" />
            </div>
            <h3><asp:Image ID="Image8" runat="server" ImageUrl="data:," AlternateText="" /> <asp:Label ID="lblHead" runat="server" Text="采购向导" /></h3>
            <div id="DivSetup" runat="server">
                <table>
                    <tr>
                        <td>收货日期</td>
                        <td><uc1:UCCalendar ID="txtBranchDate" runat="server" TwoDate="true" /></td>
                        <td>销售日期</td>
                        <td><uc1:UCCalendar ID="txtSaleDate" runat="server" TwoDate="true" /></td>
                    </tr>
                    <tr>
                        <td>门店</td>
                        <td colspan="3"><asp:TextBox ID="txtBranchList" runat="server" Width="360px" ToolTip="机构编码，以 | 分隔；空为全部" /></td>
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
                        <td>季节</td>
                        <td><asp:DropDownList ID="ddlSeason" runat="server" /></td>
                        <td>年份</td>
                        <td><asp:TextBox ID="txtYear" runat="server" /></td>
                    </tr>
                    <tr>
                        <td>供应商</td>
                        <td><uc1:UCBaseCode ID="txtSupNo" runat="server" UCBaseType="Supplier" /></td>
                        <td colspan="2"><asp:CheckBox ID="ckGoodsBySup" runat="server" Text="按供应商选商品" Visible="false" /></td>
                    </tr>
                    <tr>
                        <td>采购方式</td>
                        <td colspan="3">
                            <asp:RadioButtonList ID="rdoCheck" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="rdoCheck_SelectedIndexChanged">
                                <asp:ListItem Text="按库存存量指标采购" Value="按库存存量指标采购" Selected="True" />
                                <asp:ListItem Text="按分店要货量采购" Value="按分店要货量采购" />
                                <asp:ListItem Text="按销量采购" Value="按销量采购" />
                                <asp:ListItem Text="按批发订单采购" Value="按批发订单采购" />
                                <asp:ListItem Text="按补货分析采购" Value="按补货分析采购" />
                                <asp:ListItem Text="手工补货" Value="手工补货" />
                            </asp:RadioButtonList>
                        </td>
                    </tr>
                </table>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
    <div id="DivSetup1" runat="server" visible="false">
        <asp:UpdatePanel ID="UpdatePanel2" runat="server" UpdateMode="Conditional">
            <ContentTemplate>
                <div id="div_RootHeader"></div>
                <div id="SheetDetailDiv">
                    <evm:GridViewEx ID="gvDetail" runat="server" OnBindData="gvDetail_Bind" OnCellEdit="gvDetail_CellEdit">
                        <Columns>
                            <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="序号" />
                            <evm:TemplateFieldEx ColName="row_sel" HeaderText="选择">
                                <ItemTemplate><input type="checkbox" class="rowsel" data-row="<%# Container.DataItemIndex + 1 %>" onclick="SelectRows()" /></ItemTemplate>
                            </evm:TemplateFieldEx>
                            <evm:BoundFieldEx DataField="branch_no" ColName="branch_no" HeaderText="仓库" />
                            <evm:BoundFieldEx DataField="item_no" ColName="item_no" HeaderText="货号" />
                            <evm:BoundFieldEx DataField="item_name" ColName="item_name" HeaderText="品名" />
                            <evm:BoundFieldEx DataField="item_barcode" ColName="item_barcode" HeaderText="条码" />
                            <evm:BoundFieldEx DataField="color_name" ColName="color_name" HeaderText="颜色" />
                            <evm:BoundFieldEx DataField="size_name" ColName="size_name" HeaderText="尺码" />
                            <evm:BoundFieldEx DataField="unit_no" ColName="unit_no" HeaderText="单位" />
                            <evm:EditCellField DataField="main_supcusts" ColName="main_supcusts" HeaderText="供应商" />
                            <evm:BoundFieldEx DataField="main_supcust" ColName="main_supcust" HeaderText="供应商名称" />
                            <evm:BoundFieldEx DataField="purchase_spec" ColName="purchase_spec" HeaderText="采购规格" GlobalFormat="Quantity" />
                            <evm:BoundFieldEx DataField="real_qty" ColName="real_qty" HeaderText="参考数量" GlobalFormat="Quantity" />
                            <evm:BoundFieldEx DataField="stock_qty" ColName="stock_qty" HeaderText="仓库库存" GlobalFormat="Quantity" />
                            <evm:BoundFieldEx DataField="sale_qnty" ColName="sale_qnty" HeaderText="销量" GlobalFormat="Quantity" />
                            <evm:BoundFieldEx DataField="allstock_qty" ColName="allstock_qty" HeaderText="总库存" GlobalFormat="Quantity" />
                            <evm:EditCellField DataField="qty" ColName="qty" HeaderText="采购数量" GlobalFormat="Quantity" IsSum="true" />
                            <evm:EditCellField DataField="large_qty" ColName="large_qty" HeaderText="件数" GlobalFormat="Quantity" />
                            <evm:BoundFieldEx DataField="valid_price" ColName="valid_price" HeaderText="进价" GlobalFormat="Price" PriceGrant="InPrice" />
                            <evm:BoundFieldEx DataField="sale_price" ColName="sale_price" HeaderText="零售价" GlobalFormat="Price" PriceGrant="SalePrice" />
                            <evm:BoundFieldEx DataField="sub_amt" ColName="sub_amt" HeaderText="金额" GlobalFormat="Amount" IsSum="true" />
                        </Columns>
                    </evm:GridViewEx>
                    <evm:GridViewEx ID="gvRptAnalysis" runat="server" Visible="false" OnBindData="gvRptAnalysis_Bind" OnCellEdit="gvRptAnalysis_CellEdit" OnRowDataBound="gvRptAnalysis_RowDataBound">
                        <Columns>
                            <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="序号" />
                            <evm:TemplateFieldEx ColName="row_sel" HeaderText="选择">
                                <ItemTemplate><input type="checkbox" class="rowsel" data-row="<%# Container.DataItemIndex + 1 %>" onclick="SelectRows()" /></ItemTemplate>
                            </evm:TemplateFieldEx>
                            <evm:BoundFieldEx DataField="branch_no" ColName="branch_no" HeaderText="仓库" />
                            <evm:BoundFieldEx DataField="item_no" ColName="item_no" HeaderText="货号" />
                            <evm:BoundFieldEx DataField="item_name" ColName="item_name" HeaderText="品名" />
                            <evm:BoundFieldEx DataField="item_barcode" ColName="item_barcode" HeaderText="条码" />
                            <evm:EditCellField DataField="main_supcust" ColName="main_supcust" HeaderText="供应商" />
                            <evm:BoundFieldEx DataField="sup_name" ColName="sup_name" HeaderText="供应商名称" />
                            <evm:BoundFieldEx DataField="po_cycle" ColName="po_cycle" HeaderText="订货周期" GlobalFormat="Quantity" />
                            <evm:BoundFieldEx DataField="purchase_spec" ColName="purchase_spec" HeaderText="采购规格" GlobalFormat="Quantity" />
                            <evm:BoundFieldEx DataField="stock_qty" ColName="stock_qty" HeaderText="仓库库存" GlobalFormat="Quantity" />
                            <evm:BoundFieldEx DataField="sale_qnty" ColName="sale_qnty" HeaderText="销量" GlobalFormat="Quantity" />
                            <evm:EditCellField DataField="qty" ColName="qty" HeaderText="采购数量" GlobalFormat="Quantity" IsSum="true" />
                            <evm:EditCellField DataField="large_qty" ColName="large_qty" HeaderText="件数" GlobalFormat="Quantity" />
                            <evm:BoundFieldEx DataField="valid_price" ColName="valid_price" HeaderText="进价" GlobalFormat="Price" PriceGrant="InPrice" />
                            <evm:BoundFieldEx DataField="sub_amt" ColName="sub_amt" HeaderText="金额" GlobalFormat="Amount" IsSum="true" />
                        </Columns>
                    </evm:GridViewEx>
                    <evm:GridViewEx ID="gvOrderList" runat="server" Visible="false" OnBindData="gvOrderList_Bind" OnRowDataBound="gvOrderList_RowDataBound" AllowPaging="true" PageSize="20">
                        <Columns>
                            <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="序号" />
                            <evm:HyperLinkFieldEx DataTextField="SHEET_NO" ColName="SHEET_NO" HeaderText="单号" />
                            <evm:BoundFieldEx DataField="branch_no" ColName="branch_no" HeaderText="仓库" />
                            <evm:BoundFieldEx DataField="branch_name" ColName="branch_name" HeaderText="仓库名称" />
                            <evm:BoundFieldEx DataField="supcust_no" ColName="supcust_no" HeaderText="供应商" />
                            <evm:BoundFieldEx DataField="sup_name" ColName="sup_name" HeaderText="供应商名称" />
                            <evm:BoundFieldEx DataField="sheet_amt" ColName="sheet_amt" HeaderText="金额" GlobalFormat="Amount" IsSum="true" />
                            <evm:BoundFieldEx DataField="valid_date" ColName="valid_date" HeaderText="有效期" GlobalFormat="Date" />
                            <evm:BoundFieldEx DataField="oper_date" ColName="oper_date" HeaderText="制单时间" GlobalFormat="DateTime" />
                        </Columns>
                    </evm:GridViewEx>
                </div>
            </ContentTemplate>
        </asp:UpdatePanel>
    </div>
    <div>
        <asp:Button ID="btnPre" runat="server" Text="上一步" OnClick="btnPre_Click" Visible="false" />
        <asp:Button ID="btnNext" runat="server" Text="下一步" OnClick="btnNext_Click" />
        <asp:Button ID="btnNextEnd" runat="server" Text="生成订单" OnClick="btnNextEnd_Click" Visible="false" />
        <asp:Button ID="btnSupcust" runat="server" Text="改供应商" OnClientClick="return ChooseSupplier();" Visible="false" />
        <asp:Button ID="btnItem" runat="server" Text="选商品" OnClientClick="return ChooseItems();" Visible="false" />
        <asp:Button ID="btnDelect" runat="server" Text="删除" OnClick="btnDelect_Click" Visible="false" />
        <asp:Button ID="btnClose" runat="server" Text="关闭" OnClick="btnClose_Click" Visible="false" />
    </div>
</asp:Content>
