<%@ Page Title="MRptVipIntegralRecord" Language="C#" MasterPageFile="~/phoneweb2/Area/Echart/Mechart.master" AutoEventWireup="true" Inherits="EVMETOR.ESHOP5.Web.PhoneWeb2.Area.Echart.MRptVipIntegralRecord" %>
<asp:Content ID="Content1" ContentPlaceHolderID="style" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="query" runat="server">
</asp:Content>
<asp:Content ID="Content3" ContentPlaceHolderID="body" runat="server">
</asp:Content>
<asp:Content ID="Content4" ContentPlaceHolderID="scripts" runat="server">
</asp:Content>
