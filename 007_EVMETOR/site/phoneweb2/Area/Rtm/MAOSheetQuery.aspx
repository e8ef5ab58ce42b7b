<%@ Page Title="MAOSheetQuery" Language="C#" MasterPageFile="~/phoneweb2/Area/MSheetQueryPage.master" AutoEventWireup="true" Inherits="EVMETOR.ESHOP5.Web.PhoneWeb2.Area.Rtm.MAOSheetQuery" %>
<asp:Content ID="Content1" ContentPlaceHolderID="search" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="detail" runat="server">
</asp:Content>
<asp:Content ID="Content3" ContentPlaceHolderID="scripts" runat="server">
</asp:Content>
