<%@ Page Language="C#" AutoEventWireup="true" Inherits="CommonPage_BrandSelect" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title></title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <div>
                    <asp:TextBox ID="txtQuery" runat="server" Width="260px" />
                    <asp:Button ID="hidQuery" runat="server" Text="查询" OnClick="hidQuery_OnClick" />
                    <input type="button" value="确定" onclick="ReturnCheckedToParent('chkSelect')" />
                    <asp:TextBox ID="hidTypeNo" runat="server" style="display:none" />
                    <asp:HiddenField ID="hidMutilSelectFlag" runat="server" />
                    <asp:HiddenField ID="hidShowColorCol" runat="server" />
                </div>
                <evm:GridViewEx ID="gvList" runat="server" OnBindData="gvList_Bind" AllowPaging="true" PageSize="15">
                    <Columns>
                        <evm:TemplateFieldEx HeaderText="选择">
                            <ItemTemplate><input type="checkbox" name="chkSelect" value='<%# Eval("code_id") %>' /></ItemTemplate>
                        </evm:TemplateFieldEx>
                        <evm:TemplateFieldEx HeaderText="行号" ColFlag="1" />
                        <evm:BoundFieldEx DataField="code_id" HeaderText="编码" />
                        <evm:BoundFieldEx DataField="code_name" HeaderText="名称" />
                    </Columns>
                </evm:GridViewEx>
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
