<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Adm_OneCardSetting" MasterPageFile="~/ProCode/SettingPage.Master" Title="一卡通设置" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CPHSettingDetail" runat="server">
<div id="divQuery">
<table class="setting">
    <tr><td>一卡通编号</td><td><asp:TextBox ID="txtICId" runat="server" /></td></tr>
    <tr><td>一卡通用户</td><td><asp:TextBox ID="txtICUser" runat="server" /></td></tr>
    <tr><td>一卡通密码</td><td><asp:TextBox ID="txtICPwd" runat="server" TextMode="Password" /></td></tr>
    <tr><td>一卡通状态</td><td><asp:DropDownList ID="txtICStatus" runat="server"><asp:ListItem Value="1" Text="启用" /><asp:ListItem Value="0" Text="停用" /></asp:DropDownList></td></tr>
</table>
<div class="buttons">
    <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
    <asp:Button ID="btnDefault" runat="server" Text="还原默认" OnClick="btnDefault_Click" />
</div>
</div>
</asp:Content>
