<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Dcm_DYGuide" MasterPageFile="~/MasterPage.master" Title="要货向导" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControlNew" TagPrefix="evmn" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<%@ Register Src="~/Controls/UCCalendar.ascx" TagName="UCCalendar" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        function byId(id) { return document.getElementById(id); }
        // The rows ticked in the detail: their 1-based numbers (for the delete) and item numbers (only they become the requisition).
        function SelectRows() {
            var boxes = document.querySelectorAll('input.rowsel'), rows = [], items = [];
            for (var i = 0; i < boxes.length; i++) {
                if (!boxes[i].checked) continue;
                rows.push(boxes[i].getAttribute('data-row'));
                items.push(boxes[i].getAttribute('data-item'));
            }
            byId('<%= hidSelectIndexStr.ClientID %>').value = rows.join(',');
            byId('<%= hidSelectItemNOStr.ClientID %>').value = items.join(',');
        }
        function checkDetete() {
            if (byId('<%= hidSelectIndexStr.ClientID %>').value == '') { alert('请先选择要删除的商品！'); return false; }
            return confirm('确定删除选中的商品吗？');
        }
    </script>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <div style="display:none">
                <asp:TextBox ID="txtlevel" runat="server" Text="1" />
                <asp:TextBox ID="hidSHEET_NO" runat="server" />
                <asp:TextBox ID="hidSelectedRowId" runat="server" />
                <asp:TextBox ID="hidItemBarcode" runat="server" />
                <asp:TextBox ID="hidSelectIndexStr" runat="server" />
                <asp:TextBox ID="hidSelectItemNOStr" runat="server" />
            </div>
            <h3><asp:Label ID="lblHead" runat="server" Text="要货向导" /></h3>
            <div id="DivSetup" runat="server">
                <table>
                    <tr>
                        <td>销售日期</td>
                        <td><uc1:UCCalendar ID="txtSaleDate" runat="server" TwoDate="true" /></td>
                        <td>发货机构</td>
                        <td><uc1:UCBaseCode ID="txtBranchNO" runat="server" UCBaseType="Branch" /></td>
                    </tr>
                    <tr>
                        <td>类别</td>
                        <td><asp:TextBox ID="txtClassList" runat="server" ToolTip="类别编码，以 | 分隔；空为全部" />
                            <input type="button" value="..." onclick="OpenPicker('../../CommonPage/ItemClsBatchSelected.aspx', { txtShow: 'txtClassList' })" /></td>
                        <td>品牌</td>
                        <td><asp:TextBox ID="txtBrandList" runat="server" ToolTip="品牌编码，以 | 分隔；空为全部" />
                            <input type="button" value="..." onclick="OpenPicker('../../CommonPage/BrandSelect.aspx', { txtShow: 'txtBrandList' })" /></td>
                    </tr>
                    <tr>
                        <td>供应商</td>
                        <td><uc1:UCBaseCode ID="txtSupNo" runat="server" UCBaseType="Supplier" /></td>
                        <td>要货数量参考</td>
                        <td>
                            <asp:RadioButtonList ID="rdoCheck" runat="server" RepeatDirection="Horizontal">
                                <asp:ListItem Text="按库存存量指标要货" Value="按库存存量指标要货" Selected="True" />
                                <asp:ListItem Text="按销量要货" Value="按销量要货" />
                            </asp:RadioButtonList>
                        </td>
                    </tr>
                </table>
            </div>
            <div id="DivSetup1" runat="server" visible="false">
                <evmn:GridViewEx ID="gvDetail" runat="server" OnBindData="gvDetail_Bind" OnCellEdit="gvDetail_CellEdit">
                    <Columns>
                        <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="序号" />
                        <evm:TemplateFieldEx ColName="row_sel" HeaderText="选择">
                            <ItemTemplate><input type="checkbox" class="rowsel" data-row="<%# Container.DataItemIndex + 1 %>" data-item="<%# Eval("item_no") %>" onclick="SelectRows()" /></ItemTemplate>
                        </evm:TemplateFieldEx>
                        <evm:BoundFieldEx DataField="branch_no" ColName="branch_no" HeaderText="要货仓库" />
                        <evm:BoundFieldEx DataField="item_no" ColName="item_no" HeaderText="货号" />
                        <evm:BoundFieldEx DataField="item_name" ColName="item_name" HeaderText="品名" />
                        <evm:BoundFieldEx DataField="item_barcode" ColName="item_barcode" HeaderText="条码" />
                        <evm:BoundFieldEx DataField="color_name" ColName="color_name" HeaderText="颜色" />
                        <evm:BoundFieldEx DataField="size_name" ColName="size_name" HeaderText="尺码" />
                        <evm:BoundFieldEx DataField="unit_no" ColName="unit_no" HeaderText="单位" />
                        <evm:BoundFieldEx DataField="main_supcust" ColName="main_supcust" HeaderText="供应商" />
                        <evm:BoundFieldEx DataField="item_spec" ColName="item_spec" HeaderText="规格" GlobalFormat="Quantity" />
                        <evm:EditCellField DataField="real_qty" ColName="real_qty" HeaderText="要货数量" GlobalFormat="Quantity" IsSum="true" AutoPostBack="false" />
                        <evm:BoundFieldEx DataField="valid_price" ColName="valid_price" HeaderText="配送价" GlobalFormat="Price" PriceGrant="PriceGrant4" />
                        <evm:BoundFieldEx DataField="sub_amt" ColName="sub_amt" HeaderText="金额" GlobalFormat="Amount" IsSum="true" />
                        <evm:BoundFieldEx DataField="zbstock_qty" ColName="zbstock_qty" HeaderText="发货机构库存" GlobalFormat="Quantity" />
                    </Columns>
                </evmn:GridViewEx>
                <evmn:GridViewEx ID="gvOrderList" runat="server" Visible="false" OnBindData="gvOrderList_Bind" OnRowDataBound="gvOrderList_RowDataBound" AllowPaging="true" PageSize="20">
                    <Columns>
                        <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="序号" />
                        <evm:HyperLinkFieldEx DataTextField="SHEET_NO" ColName="SHEET_NO" HeaderText="单号" />
                        <evm:BoundFieldEx DataField="branch_no" ColName="branch_no" HeaderText="要货机构" />
                        <evm:BoundFieldEx DataField="d_branch_no" ColName="d_branch_no" HeaderText="发货机构" />
                        <evm:BoundFieldEx DataField="d_branch_name" ColName="d_branch_name" HeaderText="发货机构名称" />
                        <evm:BoundFieldEx DataField="sheet_amt" ColName="sheet_amt" HeaderText="金额" GlobalFormat="Amount" IsSum="true" />
                        <evm:BoundFieldEx DataField="valid_date" ColName="valid_date" HeaderText="有效期" GlobalFormat="Date" />
                        <evm:BoundFieldEx DataField="oper_date" ColName="oper_date" HeaderText="制单时间" GlobalFormat="DateTime" />
                    </Columns>
                </evmn:GridViewEx>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
    <div>
        <asp:Button ID="btnPre" runat="server" Text="上一步" OnClick="btnPre_Click" Visible="false" />
        <asp:Button ID="btnNext" runat="server" Text="下一步" OnClick="btnNext_Click" />
        <asp:Button ID="btnNextEnd" runat="server" Text="生成要货单" OnClick="btnNextEnd_Click" Visible="false" />
        <asp:Button ID="btnDelect" runat="server" Text="删除" OnClick="btnDelect_Click" Visible="false" />
        <asp:Button ID="btnClose" runat="server" Text="关闭" OnClick="btnClose_Click" Visible="false" />
    </div>
</asp:Content>
