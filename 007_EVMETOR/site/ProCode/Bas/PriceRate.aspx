<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Bas_PriceRate" MasterPageFile="~/ProCode/SettingPage.Master" Title="价格比率设置" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CPHSettingDetail" runat="server">
<div id="divQuery">
<table class="setting">
    <tr><td>价格比率基准</td><td><asp:RadioButtonList ID="rdoPriceRateType" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="rdoType_SelectedIndexChanged"><asp:ListItem Value="0" Text="进价" /><asp:ListItem Value="1" Text="零售价" /></asp:RadioButtonList></td></tr>
    <tr><td>批发价 =</td><td id="tdWsmPrice" runat="server"></td><td><asp:TextBox ID="txtWsmPrice1" runat="server" /> <asp:TextBox ID="txtWsmPrice2" runat="server" /></td></tr>
    <tr><td>会员价 =</td><td id="tdVipPrice" runat="server"></td><td><asp:TextBox ID="txtVipPrice1" runat="server" /> <asp:TextBox ID="txtVipPrice2" runat="server" /></td></tr>
    <tr><td></td><td id="tdPriceRateType" runat="server"></td><td></td></tr>
    <tr><td>零售价 =</td><td id="tdSalePrice" runat="server"></td><td><asp:TextBox ID="txtSalePrice1" runat="server" /> <asp:TextBox ID="txtSalePrice2" runat="server" /></td></tr>
    <tr><td>配送价 =</td><td id="tdDcmPrice" runat="server"></td><td><asp:TextBox ID="txtDcmPrice1" runat="server" /> <asp:TextBox ID="txtDcmPrice2" runat="server" /></td></tr>
    <tr><td>最低零售价 =</td><td id="tdMinSalePrice" runat="server"></td><td><asp:TextBox ID="txtMinSalePrice1" runat="server" /> <asp:TextBox ID="txtMinSalePrice2" runat="server" /></td></tr>
    <tr><td>计算结果四舍五入成整数</td><td><asp:RadioButton ID="rdoResultRoundY" runat="server" GroupName="rdoResultRound" Text="启用" /> <asp:RadioButton ID="rdoResultRoundN" runat="server" GroupName="rdoResultRound" Text="不启用" /></td></tr>
</table>
<div class="buttons">
    <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
    <asp:Button ID="Button2" runat="server" Text="关闭" OnClientClick="window.close();return false;" />
</div>
</div>
</asp:Content>
