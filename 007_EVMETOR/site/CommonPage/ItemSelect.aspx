<%@ Page Language="C#" AutoEventWireup="true" Inherits="CommonPage_ItemSubcodeSelect" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>选择商品</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <div>
                    <asp:DropDownList ID="ddlTreeSelect" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlTreeSelect_SelectedIndexChanged" />
                    <asp:TextBox ID="txtQuery" runat="server" Width="300px" />
                    <asp:Button ID="hidQuery" runat="server" Text="查询" OnClick="hidQuery_OnClick" />
                    <asp:CheckBox ID="cbOutItem" runat="server" Text="非供应商品" AutoPostBack="true" OnCheckedChanged="cbOutItem_CheckedChanged" />
                    <asp:Button ID="btnInsert" runat="server" Text="新增商品" />
                    <asp:Button ID="btnSelectAll" runat="server" Text="全选" OnClick="btnSelectAllEvent" />
                </div>
                <table>
                    <tr>
                        <td style="vertical-align: top; width: 200px;">
                            <asp:TreeView ID="TVItemType" runat="server" PopulateNodesFromClient="false"
                                OnSelectedNodeChanged="TVItemType_SelectedNodeChanged" OnTreeNodePopulate="TVItemType_OnTreeNodePopulate" />
                        </td>
                        <td style="vertical-align: top;">
                            <div id="div_RootHeader"></div>
                            <div id="SheetDetailDiv">
                                <evm:GridViewEx ID="gvItemList" runat="server" AllowPaging="true" PageSize="12" AllowSorting="true"
                                    OnBindData="gvItemList_Bind" OnCellEdit="gvItemList_CellEdit" OnRowDataBound="gvItemList_OnRowDataBound">
                                    <Columns>
                                        <evm:TemplateFieldEx ColName="chk_select">
                                            <ItemTemplate><input type="checkbox" name="chkItem" value='<%# Eval("item_no") %>' /></ItemTemplate>
                                        </evm:TemplateFieldEx>
                                        <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="序号" />
                                        <evm:BoundFieldEx DataField="item_no" ColName="item_no" HeaderText="款号" SortExpression="item_no" />
                                        <evm:BoundFieldEx DataField="item_subno" ColName="item_subno" HeaderText="副码" SortExpression="item_subno" />
                                        <evm:BoundFieldEx DataField="item_name" ColName="item_name" HeaderText="品名" SortExpression="item_name" />
                                        <evm:BoundFieldEx DataField="item_size" ColName="item_size" HeaderText="尺码" />
                                        <evm:BoundFieldEx DataField="price" ColName="price" HeaderText="进价" GlobalFormat="Price" PriceGrant="PriceGrant2" />
                                        <evm:BoundFieldEx DataField="sale_price" ColName="sale_price" HeaderText="售价" GlobalFormat="Price" PriceGrant="PriceGrant4" />
                                        <evm:BoundFieldEx DataField="item_barcode" ColName="item_barcode" HeaderText="条码" />
                                        <evm:BoundFieldEx DataField="stock_qty" ColName="stock_qty" HeaderText="库存" GlobalFormat="Quantity" />
                                    </Columns>
                                </evm:GridViewEx>
                            </div>
                        </td>
                    </tr>
                </table>
                <asp:HiddenField ID="hidMutilSelectFlag" runat="server" />
                <asp:HiddenField ID="hidSelectAllFlag" runat="server" />
                <asp:HiddenField ID="hidShowColorCol" runat="server" />
                <asp:HiddenField ID="hidReturnRowData" runat="server" />
                <asp:HiddenField ID="hidCallback" runat="server" />
                <asp:HiddenField ID="hidCallbackArgs" runat="server" />
                <asp:HiddenField ID="hidRowCount" runat="server" />
                <asp:TextBox ID="hidPreItem" runat="server" style="display: none;" />
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
