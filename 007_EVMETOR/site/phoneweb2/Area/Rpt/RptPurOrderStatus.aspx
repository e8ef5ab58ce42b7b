<%@ Page Title="RptPurOrderStatus" Language="C#" MasterPageFile="~/phoneweb2/Area/Rpt/MRpt.master" AutoEventWireup="true" Inherits="EVMETOR.ESHOP5.Web.PhoneWeb2.Area.Rpt.RptPurOrderStatus" %>
<asp:Content ID="Content1" ContentPlaceHolderID="style" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="body" runat="server">
</asp:Content>
<asp:Content ID="Content3" ContentPlaceHolderID="query" runat="server">
</asp:Content>
<asp:Content ID="Content4" ContentPlaceHolderID="scripts" runat="server">
</asp:Content>
