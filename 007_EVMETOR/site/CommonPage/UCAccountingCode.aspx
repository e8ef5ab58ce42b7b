<%@ Page Language="C#" AutoEventWireup="true" Inherits="CommonPage_UCAccountingCode" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>账务代码选择</title>
</head>
<body>
    <form id="form1" runat="server">
        <div>
            编码/名称 <asp:TextBox ID="hidPreItem" runat="server" Width="200px" />
            <asp:Button ID="hidQuery" runat="server" Text="查询" OnClick="hidQuery_OnClick" />
            <asp:HiddenField ID="hidCallback" runat="server" />
            <asp:HiddenField ID="hidCallbackArgs" runat="server" />
            <asp:HiddenField ID="hidMutilSelectFlag" runat="server" />
            <asp:HiddenField ID="hidShowColorCol" runat="server" />
        </div>
        <evm:GridViewEx ID="gvItemList" runat="server" OnBindData="gvItemList_Bind" OnRowDataBound="gvItemList_RowDataBound"
            AllowPaging="true" PageSize="15">
            <Columns>
                <evm:TemplateFieldEx HeaderText="选择">
                    <ItemTemplate><input type="checkbox" name="chkSelect" value='<%# Eval("pay_way") %>' /></ItemTemplate>
                </evm:TemplateFieldEx>
                <evm:TemplateFieldEx HeaderText="行号" ColFlag="1" />
                <evm:BoundFieldEx DataField="pay_way" HeaderText="编码" />
                <evm:BoundFieldEx DataField="pay_name" HeaderText="名称" />
                <evm:BoundFieldEx DataField="pay_flag" HeaderText="类别" />
            </Columns>
        </evm:GridViewEx>
    </form>
</body>
</html>
