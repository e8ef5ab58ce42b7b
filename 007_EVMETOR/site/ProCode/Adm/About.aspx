<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Adm_About" Title="关于" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>关于</title>
</head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><td>数据库版本</td><td><asp:Label ID="lblVersion" runat="server" /></td></tr>
            <tr><td>POS版本</td><td><asp:Label ID="lblPOSVersion" runat="server" /></td></tr>
            <tr><td>授权单位</td><td><asp:Label ID="lblUser" runat="server" /></td></tr>
            <tr><td>授权点数</td><td><asp:Label ID="lblSiteNumber" runat="server" /></td></tr>
            <tr><td>加密锁号</td><td><asp:Label ID="lblDogNumber" runat="server" /></td></tr>
            <tr><td>注册日期</td><td><asp:Label ID="lblRegDate" runat="server" /></td></tr>
            <tr><td>代理商</td><td><asp:Label ID="lblCustom" runat="server" /></td></tr>
            <tr><td>区域</td><td><asp:Label ID="lblArea" runat="server" /></td></tr>
        </table>
    </form>
</body>
</html>
