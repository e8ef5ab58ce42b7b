<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Vip_VipCardSetting" MasterPageFile="~/ProCode/SettingPage.Master" Title="会员卡设置" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CPHSettingDetail" runat="server">
<div id="divQuery">
<table class="setting">
    <tr><td>会员卡类型</td><td><asp:DropDownList ID="ddlCardType" runat="server"><asp:ListItem Value="NONE" Text="无" /><asp:ListItem Value="IC" Text="IC卡" /><asp:ListItem Value="ID" Text="ID卡" /><asp:ListItem Value="CZ" Text="磁条卡" /></asp:DropDownList></td></tr>
    <tr><td>IC卡类型</td><td><asp:DropDownList ID="ddlIcType" runat="server"><asp:ListItem Value="NONE" Text="无" /><asp:ListItem Value="M1" Text="M1卡" /><asp:ListItem Value="4442" Text="4442卡" /></asp:DropDownList></td></tr>
    <tr><td>读卡器类型</td><td><asp:DropDownList ID="ddlIcwType" runat="server"><asp:ListItem Value="NONE" Text="无" /><asp:ListItem Value="COM" Text="串口" /><asp:ListItem Value="USB" Text="USB" /></asp:DropDownList></td></tr>
    <tr><td>读卡器端口</td><td><asp:DropDownList ID="ddlConc" runat="server"><asp:ListItem Value="NONE" Text="无" /><asp:ListItem Value="COM1" Text="COM1" /><asp:ListItem Value="COM2" Text="COM2" /><asp:ListItem Value="COM3" Text="COM3" /><asp:ListItem Value="COM4" Text="COM4" /></asp:DropDownList></td></tr>
    <tr><td>波特率</td><td><asp:TextBox ID="txtL" runat="server" /></td></tr>
    <tr><td>卡号前缀</td><td><asp:TextBox ID="txtCardNoPreText" runat="server" /></td></tr>
    <tr><td>卡号后缀</td><td><asp:TextBox ID="txtCardNoAfterText" runat="server" /></td></tr>
    <tr><td>卡密码（6位）</td><td><asp:TextBox ID="txtM1CardPwd" runat="server" TextMode="Password" /></td></tr>
</table>
<div class="buttons">
    <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
    <asp:Button ID="btnDefault" runat="server" Text="还原默认" OnClick="btnDefault_Click" />
</div>
</div>
</asp:Content>
