<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Adm_JalviNoPayApply" MasterPageFile="~/ProCode/SettingPage.Master" Title="支付申请" %>
<%@ Register Assembly="EVMETOR.ESHOP5.Web" Namespace="System.Web.UI.HtmlControls" TagPrefix="h" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CPHSettingDetail" runat="server">
<asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
<div id="divQuery">
<table class="setting">
    <tr><td>加密锁号</td><td><asp:TextBox ID="txtno" runat="server" /></td></tr>
    <tr><td>产品</td><td><asp:TextBox ID="txtproduct" runat="server" /></td></tr>
    <tr><td>客户编号</td><td><asp:TextBox ID="txtcustno" runat="server" /></td></tr>
    <tr><td>商户名称</td><td><asp:TextBox ID="txtshopname" runat="server" /></td></tr>
    <tr><td>申请类型</td><td><asp:TextBox ID="txttype" runat="server" /></td></tr>
    <tr><td>申请流水号</td><td><asp:TextBox ID="txtserialno" runat="server" /></td></tr>
</table>
<div class="buttons">
    <asp:Button ID="btnQuery" runat="server" Text="支付设置" OnClick="btnQuery_Click" />
    <asp:Button ID="btnSave" runat="server" Text="提交申请" OnClick="btnSave_Click" />
    <asp:Button ID="btnDefault" runat="server" Text="还原默认" OnClick="btnDefault_Click" />
    <asp:Button ID="Button2" runat="server" Text="关闭" OnClientClick="window.close();return false;" />
</div>
<asp:TextBox ID="hidDescription" runat="server" style="display:none" /><asp:TextBox ID="hidModifyValue" runat="server" style="display:none" />
</div>
</ContentTemplate></asp:UpdatePanel>
<h:HtmlIframe ID="returnShow" runat="server" style="width:100%;height:420px;border:0" />
</asp:Content>
