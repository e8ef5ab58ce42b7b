<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Adm_PrivacySetting" MasterPageFile="~/ProCode/SettingPage.Master" Title="隐私设置" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CPHSettingDetail" runat="server">
<div id="divQuery">
<table class="setting">
    <tr><td>会员姓名、手机号显示方式</td><td><asp:RadioButton ID="rdoHiddenY" runat="server" GroupName="rdoNameOrPhone" Text="隐藏（点击可显示）" Checked="true" /> <asp:RadioButton ID="rdoHiddenN" runat="server" GroupName="rdoNameOrPhone" Text="隐藏（点击不可显示）" /> <asp:RadioButton ID="rdoShow" runat="server" GroupName="rdoNameOrPhone" Text="显示" /></td></tr>
    <tr><td>前台打印会员手机号隐藏6位</td><td><asp:RadioButton ID="rdotelsixHiddenY" runat="server" GroupName="rdotelsixHidden" Text="启用" /> <asp:RadioButton ID="rdotelsixHiddenN" runat="server" GroupName="rdotelsixHidden" Text="不启用" Checked="true" /></td></tr>
</table>
<div class="buttons">
    <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
</div>
</div>
</asp:Content>
