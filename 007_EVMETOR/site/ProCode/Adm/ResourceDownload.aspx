<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Adm_ResourceDownload" MasterPageFile="~/MasterPage.master" Title="资源下载" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
<asp:HiddenField ID="HidTradeVersion" runat="server" />
<div id="divQuery">
<p>站点地址：<asp:Label ID="lblWWW" runat="server" /></p>
<table class="setting">
    <tr><th>资源</th><th>版本/日期</th><th>大小</th><th></th></tr>
    <tr><td><asp:Label ID="lblSoftWareName" runat="server" Text="POS.net 安装程序" /></td><td><asp:Label ID="lbtime" runat="server" /></td><td><asp:Label ID="lbsize" runat="server" /></td><td><asp:Button ID="btnDownload" runat="server" Text="下载" OnClick="btnDownload_Click" /></td></tr>
    <tr><td><asp:Label ID="Label3" runat="server" Text=".NET Framework 4.0" /></td><td><asp:Label ID="lbTime2" runat="server" /></td><td><asp:Label ID="lbSize2" runat="server" /></td><td><asp:Button ID="btnDownload2" runat="server" Text="下载" OnClick="btnDownload2_Click" /></td></tr>
</table>
<p><asp:Label ID="Label6" runat="server" Text="POS.net 运行需要 .NET Framework 4.0。" /></p>
<p><asp:Label ID="Label7" runat="server" Text="下载后在收银机上运行安装。" /></p>
</div>
</asp:Content>
