<%@ Page Title="MVerifyCoupon" Language="C#" MasterPageFile="~/phoneweb2/MStandard.master" AutoEventWireup="true" Inherits="EVMETOR.ESHOP5.Web.PhoneWeb2.Area.Vip.MVerifyCoupon" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="body" runat="server">
</asp:Content>
<asp:Content ID="Content3" ContentPlaceHolderID="scripts" runat="server">
</asp:Content>
