<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Adm_MobileAdm2" MasterPageFile="~/MasterPage.master" Title="移动网站与APP" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
<div id="divQuery">
<table class="setting">
    <tr><td>移动网站地址</td><td><asp:TextBox ID="txtWWW" runat="server" Width="400" /> <asp:Button ID="btnDownload" runat="server" Text="生成二维码" OnClick="btnDownload_Click" /></td></tr>
    <tr><td></td><td><asp:Image ID="imgMobile" runat="server" AlternateText="移动网站二维码" /><br /><asp:Label ID="lbShow" runat="server" Text="用手机扫描二维码打开移动网站（右键另存可下载二维码）" /></td></tr>
    <tr><td>APP</td><td><asp:Button ID="btnApp" runat="server" Text="激活APP" OnClick="btnApp_Click" /> <asp:Label ID="lblAppMessage" runat="server" /></td></tr>
    <tr><td></td><td><asp:Image ID="imgApp" runat="server" AlternateText="APP下载二维码" /><br /><asp:Label ID="lbShow2" runat="server" Text="用手机扫描二维码下载APP" /></td></tr>
</table>
</div>
</asp:Content>
