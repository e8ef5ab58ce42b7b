<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Adm_CompanyLogoUpFile" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>上传Logo</title>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
        <asp:TextBox ID="hidUpType" runat="server" style="display:none" />
        <asp:FileUpload ID="FileUpload1" runat="server" />
        <input type="submit" id="btnUpload" runat="server" value="上传" onserverclick="btnUpload_ServerClick" />
        <asp:Button ID="btnClose" runat="server" Text="关闭" OnClientClick="parent.close();return false;" />
    </form>
</body>
</html>
