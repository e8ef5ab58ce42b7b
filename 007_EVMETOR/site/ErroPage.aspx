<%@ Page Language="C#" AutoEventWireup="true" Inherits="EVMETOR.ESHOP5.Web.ErroPage" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>系统错误</title>
    <style>
        body { font-family: sans-serif; margin: 24px; }
        th { text-align: left; vertical-align: top; padding-right: 12px; white-space: nowrap; }
        textarea { width: 100%; height: 300px; }
    </style>
</head>
<body>
    <form id="form1" runat="server">
    <%-- Mono's ScriptManager.RegisterStartupScript drops the script on a page without a ScriptManager (.NET falls
         back to ClientScript): RightModule's "back to the login" script needs one here. --%>
    <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
    <h2>系统错误</h2>
    <table>
        <tr><th>错误</th><td><asp:Literal ID="ltlErrorSummary" runat="server" /></td></tr>
        <tr><th>页面</th><td><asp:Literal ID="ltlPage" runat="server" /></td></tr>
        <tr><th>堆栈</th><td><asp:TextBox ID="ltlStack" runat="server" TextMode="MultiLine" ReadOnly="true" /></td></tr>
    </table>
    <p><a href="<%= ResolveUrl("~/Login.aspx") %>" target="_top">返回登录</a></p>
    </form>
</body>
</html>
