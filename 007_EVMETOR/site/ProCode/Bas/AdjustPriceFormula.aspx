<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Bas_AdjustPriceFormula" MasterPageFile="~/MasterPage.master" Title="调价公式" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
</asp:Content>
