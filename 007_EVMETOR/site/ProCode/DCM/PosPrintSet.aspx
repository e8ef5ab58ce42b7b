<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_DCM_PosPrintSet" MasterPageFile="~/ProCode/SettingPage.Master" Title="POS打印设置" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CPHSettingDetail" runat="server">
<div id="divQuery">
<table class="setting">
    <tr><td>打印方式</td><td><asp:RadioButton ID="radWindowsPrinter" runat="server" GroupName="radPrinter" Text="Windows打印机" Checked="true" /> <asp:RadioButton ID="radComPrinter" runat="server" GroupName="radPrinter" Text="端口打印" /></td></tr>
    <tr><td>打印端口</td><td><asp:DropDownList ID="ddlCom" runat="server">
        <asp:ListItem Value="NONE" Text="无" />
        <asp:ListItem Value="COM1" Text="COM1" />
        <asp:ListItem Value="COM2" Text="COM2" />
        <asp:ListItem Value="COM3" Text="COM3" />
        <asp:ListItem Value="COM4" Text="COM4" />
        <asp:ListItem Value="LPT1" Text="LPT1" />
        <asp:ListItem Value="LPT2" Text="LPT2" />
    </asp:DropDownList></td></tr>
    <tr><td>切纸指令</td><td><asp:TextBox ID="txtCutOrder" runat="server" /></td></tr>
</table>
<div class="buttons">
    <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
</div>
</div>
</asp:Content>
