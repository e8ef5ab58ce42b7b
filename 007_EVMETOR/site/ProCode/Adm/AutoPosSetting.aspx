<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Adm_AutoPosSetting" MasterPageFile="~/ProCode/SettingPage.Master" Title="小票设置" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CPHSettingDetail" runat="server">
<div id="divQuery">
<table class="setting">
    <tr><td>小票标题</td><td><asp:TextBox ID="txtpos_prn_title" runat="server" /></td></tr>
    <tr><td>附加信息1</td><td><asp:TextBox ID="txtpos_prn_title1" runat="server" /></td></tr>
    <tr><td>票尾信息1</td><td><asp:TextBox ID="txtpos_prn_footer" runat="server" /></td></tr>
    <tr><td>票尾信息2</td><td><asp:TextBox ID="txtpos_prn_footer2" runat="server" /></td></tr>
    <tr><td>票尾信息3</td><td><asp:TextBox ID="txtpos_prn_footer3" runat="server" /></td></tr>
    <tr><td>票尾信息4</td><td><asp:TextBox ID="txtpos_prn_footer4" runat="server" /></td></tr>
    <tr><td>票尾信息5</td><td><asp:TextBox ID="txtpos_prn_footer5" runat="server" /></td></tr>
    <tr><td>票尾信息6</td><td><asp:TextBox ID="txtpos_prn_footer6" runat="server" /></td></tr>
</table>
<div class="buttons">
    <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
    <asp:Button ID="btnDefault" runat="server" Text="还原默认" OnClick="btnDefault_Click" />
</div>
</div>
</asp:Content>
