<%@ Control Language="C#" AutoEventWireup="true" Inherits="Controls_UCPictureUpload" %>
<asp:Image ID="img_UpPic" runat="server" AlternateText="图片" style="cursor:pointer" />
<div id="divDetail" runat="server" style="display:none;position:absolute;z-index:10">
    <asp:Image ID="img_UpPic1" runat="server" style="cursor:pointer" />
</div>
<asp:FileUpload ID="fud_UpPic" runat="server" />
<asp:Button ID="btnUpPic" runat="server" Text="上传" OnClick="btnUpLogoPic_Click" />
<asp:Button ID="btnDelPic" runat="server" Text="删除" OnClick="btnlogo_Click" />
