<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Adm_OperationDataCenter" MasterPageFile="~/MasterPage.master" Title="运营指挥中心" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
<asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
<div id="divQuery">
<div id="divAuTip" class="tip"><%= AuTip %></div>
<asp:TextBox ID="hidDescription" runat="server" style="display:none" /><asp:TextBox ID="hidModifyValue" runat="server" style="display:none" />
</div>
</ContentTemplate></asp:UpdatePanel>
<div class="buttons">
    <asp:Button ID="btnReturn" runat="server" Text="打开运营指挥中心" OnClick="btnReturn_Click" />
    <asp:Button ID="Button2" runat="server" Text="关闭" OnClientClick="window.top.close();return false;" />
</div>
</asp:Content>
