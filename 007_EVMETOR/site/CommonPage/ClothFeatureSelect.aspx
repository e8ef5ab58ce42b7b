<%@ Page Language="C#" AutoEventWireup="true" Inherits="CommonPage_ClothFeatureSelect" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>面料/里料选择</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
        <h3><%= pagetitle %></h3>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <div>
                    <asp:TextBox ID="txtQuery" runat="server" Text="关键字可输入编码、名称进行查询" Width="260px"
                        onfocus="if(this.value==this.defaultValue){this.value='';this.style.color='black';}" />
                    <asp:Button ID="hidQuery" runat="server" Text="查询" OnClick="hidQuery_OnClick" />
                    <asp:Button ID="btnSelectAll" runat="server" Text="全选" OnClick="btnSelectAllEvent" />
                    <input type="hidden" id="txtDatatype" runat="server" />
                    <asp:TextBox ID="hidPreItem" runat="server" style="display:none" />
                    <asp:HiddenField ID="hidMutilSelectFlag" runat="server" />
                    <asp:HiddenField ID="hidSelectAllFlag" runat="server" />
                    <asp:HiddenField ID="hidShowColorCol" runat="server" />
                    <asp:HiddenField ID="hidReturnRowData" runat="server" />
                    <asp:HiddenField ID="hidCallback" runat="server" />
                    <asp:HiddenField ID="hidCallbackArgs" runat="server" />
                    <asp:HiddenField ID="hidRowCount" runat="server" />
                </div>
                <div id="SheetDetailDiv">
                    <evm:GridViewEx ID="gvItemList" runat="server" OnBindData="gvItemList_Bind" OnCellEdit="gvItemList_CellEdit"
                        OnRowDataBound="gvItemList_OnRowDataBound" AllowPaging="true" PageSize="12">
                        <Columns>
                            <evm:TemplateFieldEx HeaderText="选择">
                                <ItemTemplate><input type="checkbox" name="chkSelect" value='<%# Eval("feature_no") %>' /></ItemTemplate>
                            </evm:TemplateFieldEx>
                            <evm:TemplateFieldEx HeaderText="行号" ColFlag="1" />
                            <evm:BoundFieldEx DataField="feature_no" HeaderText="编码" />
                            <evm:BoundFieldEx DataField="feature_name" HeaderText="名称" />
                            <evm:BoundFieldEx DataField="memo" HeaderText="备注" />
                        </Columns>
                    </evm:GridViewEx>
                </div>
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
