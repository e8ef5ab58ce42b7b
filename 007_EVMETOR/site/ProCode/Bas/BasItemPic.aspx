<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Bas_BasItemPic" MasterPageFile="~/MasterPage.master" Title="商品图片" %>
<%@ Register Src="~/Controls/UCPictureUpload.ascx" TagName="UCPictureUpload" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <uc1:UCPictureUpload ID="upLoadImg" runat="server" PageName="Pic" />
</asp:Content>
