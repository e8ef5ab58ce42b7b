<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Adm_InitialSetting" MasterPageFile="~/MasterPage.master" Title="POS安装设置" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
<div id="divQuery">
<table class="setting">
    <tr><td>安装程序</td><td><asp:DropDownList ID="ddlToolType" runat="server"><asp:ListItem Value="POS" Text="POS.net" /></asp:DropDownList></td></tr>
    <tr><td>数据库IP</td><td><asp:TextBox ID="txtDBIP" runat="server" /></td></tr>
    <tr><td>数据库端口号</td><td><asp:TextBox ID="txtDBPort" runat="server" /></td></tr>
    <tr><td>数据库名称</td><td><asp:TextBox ID="txtDBName" runat="server" /></td></tr>
    <tr><td>网址</td><td><asp:TextBox ID="txtDBWWW" runat="server" /></td></tr>
</table>
<div class="buttons">
    <asp:Button ID="btnSave" runat="server" Text="生成安装包" OnClick="btnSave_Click" />
    <asp:Button ID="btnUpdate" runat="server" Text="更新" OnClick="btnUpdate_Click" />
    <asp:Button ID="btnDefault" runat="server" Text="还原默认" OnClick="btnDefault_Click" />
    <asp:Button ID="btnClose" runat="server" Text="关闭" OnClientClick="window.top.close();return false;" />
</div>
</div>
</asp:Content>
