<%@ Page Language="C#" AutoEventWireup="true" Inherits="EVMETOR.ESHOP5.Web.WebPages.Do" %>
<%-- At the site root: the address that the WeChat registration gives as the scan-login return (RedirectUri, site root +
     "Do.aspx"), and the folder under which the page posts to api/Login/Login. --%>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>微信登录</title>
</head>
<body>
    <form id="form1" runat="server">
    <%-- RightModule's "back to the login" script, for a user who comes without an operator, needs a ScriptManager on
         Mono --%>
    <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
    </form>
</body>
</html>
