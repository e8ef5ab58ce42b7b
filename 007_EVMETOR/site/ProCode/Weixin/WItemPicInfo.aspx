<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Weixin_WItemPicInfo" %>
<%@ Register Src="~/Controls/UCPictureUpload.ascx" TagName="UCPictureUpload" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>微商城商品图片</title>
    <script type="text/javascript">
        // The big picture (1) and the small picture (2) are two tabs; a tab click only switches them.
        function TabShowDiv(divId, btnId) {
            document.getElementById('divBlock1').style.display = divId == 'divBlock1' ? '' : 'none';
            document.getElementById('divBlock2').style.display = divId == 'divBlock2' ? '' : 'none';
        }
        function ShowIsDiv(index, btnId) {
            TabShowDiv('divBlock' + index, btnId);
            return false;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <asp:Button ID="btn1bigpic" runat="server" Text="大图" />
                <asp:Button ID="btn1smallpic" runat="server" Text="小图" />
            </ContentTemplate>
        </asp:UpdatePanel>
        <asp:Panel ID="pnlData" runat="server">
            <div id="divBlock1">
                <uc1:UCPictureUpload ID="bigImg" runat="server" PageName="WInfoInput" ImageIndex="1" SaveImgPath="Weixin" />
            </div>
            <div id="divBlock2" style="display:none">
                <uc1:UCPictureUpload ID="smallImg" runat="server" PageName="WInfoInput" ImageIndex="2" SaveImgPath="Weixin" />
            </div>
            <asp:Button ID="btnConfirm" runat="server" Text="保存" OnClick="btnConfirm_Click" />
            <asp:Button ID="btnCancel" runat="server" Text="关闭" OnClientClick="window.close(); return false;" />
        </asp:Panel>
    </form>
</body>
</html>
