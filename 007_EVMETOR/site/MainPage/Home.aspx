<%@ Page Language="C#" AutoEventWireup="true" Inherits="EVMETOR.ESHOP5.Web.MainPage.Home" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>首页</title>
</head>
<body style="font-family: sans-serif;">
    <form id="form1" runat="server">
        <div id="divHome" runat="server">
            <h2>欢迎使用</h2>
            <p>请从左侧菜单选择功能。</p>
        </div>
    </form>
</body>
</html>
