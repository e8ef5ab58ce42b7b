<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Adm_OtherPaySetting" MasterPageFile="~/ProCode/SettingPage.Master" Title="翼支付设置" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CPHSettingDetail" runat="server">
<div id="divQuery">
<table class="setting">
    <tr><td>翼支付交易KEY</td><td><asp:TextBox ID="txtKEY" runat="server" /></td></tr>
    <tr><td>翼支付MD5KEY</td><td><asp:TextBox ID="txtMD5KEY" runat="server" /></td></tr>
    <tr><td>翼支付商户号</td><td><asp:TextBox ID="txtYZFSHH" runat="server" /></td></tr>
    <tr><td>翼支付打印</td><td><asp:CheckBox ID="cbxISYZFPrint" runat="server" Text="打印" /> 打印次数 <asp:TextBox ID="txtYZFPrintNum" runat="server" /></td></tr>
</table>
<div class="buttons">
    <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
    <asp:Button ID="btnDefault" runat="server" Text="还原默认" OnClick="btnDefault_Click" />
</div>
</div>
</asp:Content>
