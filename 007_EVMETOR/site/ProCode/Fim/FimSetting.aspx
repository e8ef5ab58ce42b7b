<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Fim_FimSetting" MasterPageFile="~/ProCode/SettingPage.Master" Title="结算设置" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CPHSettingDetail" runat="server">
<div id="divQuery">
<table class="setting">
    <tr><td>付款日期默认为业务发生后N天</td><td><asp:TextBox ID="txtPayDate" runat="server" /></td></tr>
    <tr><td>采购收货、采购退货审核后提示付款</td><td><asp:RadioButton ID="rdoAtuoPayY" runat="server" GroupName="rdoAtuoPay" Text="启用" /> <asp:RadioButton ID="rdoAtuoPayN" runat="server" GroupName="rdoAtuoPay" Text="不启用" /></td></tr>
    <tr><td>批发销售、批发退货审核后提示付款</td><td><asp:RadioButton ID="rdozidongSupY" runat="server" GroupName="rdozidongSup" Text="启用" /> <asp:RadioButton ID="rdozidongSupN" runat="server" GroupName="rdozidongSup" Text="不启用" /></td></tr>
    <tr><td>总部可为下属门店所做客户结算单进行审核</td><td><asp:RadioButton ID="rdoApproveForLowerLevelY" runat="server" GroupName="rdoApproveForLowerLevel" Text="启用" /> <asp:RadioButton ID="rdoApproveForLowerLevelN" runat="server" GroupName="rdoApproveForLowerLevel" Text="不启用" /></td></tr>
    <tr><td>供应商结算先对账后结算模式</td><td><asp:RadioButton ID="rdoDPY" runat="server" GroupName="rdoDP" Text="启用" /> <asp:RadioButton ID="rdoDPN" runat="server" GroupName="rdoDP" Text="不启用" /></td></tr>
    <tr><td>允许修改付款时间</td><td><asp:RadioButton ID="rdoEditPayTimeY" runat="server" GroupName="rdoEditPayTime" Text="启用" /> <asp:RadioButton ID="rdoEditPayTimeN" runat="server" GroupName="rdoEditPayTime" Text="不启用" /></td></tr>
</table>
<div class="buttons">
    <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
    <asp:Button ID="btnDefault" runat="server" Text="还原默认" OnClick="btnDefault_Click" />
</div>
</div>
</asp:Content>
