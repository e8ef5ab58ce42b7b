<%@ Page Language="C#" AutoEventWireup="true" Inherits="EVMETOR.ESHOP5.Web.WebPages.Do" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>微信登录</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
