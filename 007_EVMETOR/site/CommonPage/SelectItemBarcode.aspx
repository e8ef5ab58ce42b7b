<%@ Page Language="C#" AutoEventWireup="true" Inherits="CommonPage_SelectItemBarcode" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>选择条码</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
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
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
