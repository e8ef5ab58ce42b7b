<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Adm_CompanyInfo" MasterPageFile="~/ProCode/SettingPage.Master" Title="公司信息" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CPHSettingDetail" runat="server">
<script type="text/javascript">
    // A logo is uploaded in CompanyLogoUpFile.aspx (uptype 1: login page, 2: main page), shown in a frame of this page.
    function openUpload(type) {
        document.getElementById('frmUpload').src = 'CompanyLogoUpFile.aspx?uptype=' + type + '&menuId=E201';
        document.getElementById('divUpload').style.display = '';
    }
    // The upload page calls parent.close() and then parent.refreshimg(type, path for this page, path within the site).
    function close() {
        document.getElementById('divUpload').style.display = 'none';
    }
    function refreshimg(type, relativePath, absolutePath) {
        document.getElementById('imgUpPic' + type).src = relativePath;
        ProCode_Adm_CompanyInfo.SaveLogoPath(type, absolutePath);
    }
    // Byte length of a text: a Chinese character counts two.
    String.prototype.lenB = function () { return this.replace(/[^\x00-\xff]/g, '**').length; };
</script>
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<div id="divQuery">
<table class="setting">
    <tr><td>机构编码</td><td><asp:TextBox ID="txtBranchNO" runat="server" ReadOnly="true" /></td></tr>
    <tr><td>公司名称</td><td><asp:TextBox ID="txtName" runat="server" /></td></tr>
    <tr><td>联系人</td><td><asp:TextBox ID="txtContactName" runat="server" /></td></tr>
    <tr><td>电话</td><td><asp:TextBox ID="txtTel" runat="server" /></td></tr>
    <tr><td>传真</td><td><asp:TextBox ID="txtFax" runat="server" /></td></tr>
    <tr><td>电子邮件</td><td><asp:TextBox ID="txtMail" runat="server" /></td></tr>
    <tr><td>邮编</td><td><asp:TextBox ID="txtPostcode" runat="server" /></td></tr>
    <tr><td>地址</td><td><asp:TextBox ID="txtAddress" runat="server" /></td></tr>
    <tr><td>开户行</td><td><asp:TextBox ID="txtBank" runat="server" /></td></tr>
    <tr><td>户名</td><td><asp:TextBox ID="txtAcctName" runat="server" /></td></tr>
    <tr><td>账号</td><td><asp:TextBox ID="txtAccountNO" runat="server" /></td></tr>
    <tr><td>税务登记号</td><td><asp:TextBox ID="txtTaxID" runat="server" /></td></tr>
    <tr><td>登录界面Logo</td><td><img id="imgUpPic1" src="" alt="登录界面Logo" /> <input type="button" id="btnUpload1" runat="server" value="上传" onclick="openUpload(1)" /> <asp:Button ID="btnLoginLogoDel" runat="server" Text="还原" OnClick="btnLoginLogoDel_Click" /></td></tr>
    <tr><td>主界面Logo</td><td><img id="imgUpPic2" src="" alt="主界面Logo" /> <input type="button" id="btnUpload2" runat="server" value="上传" onclick="openUpload(2)" /> <asp:Button ID="btnMainLogoDel" runat="server" Text="还原" OnClick="btnMainLogoDel_Click" /></td></tr>
</table>
<div class="buttons">
    <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
    <asp:Button ID="btnDefault" runat="server" Text="还原默认" Visible="false" />
    <asp:Button ID="Button2" runat="server" Text="关闭" OnClientClick="window.top.close();return false;" />
</div>
</div>
</ContentTemplate></asp:UpdatePanel>
<div id="divUpload" style="display:none"><iframe id="frmUpload" src="about:blank" style="width:420px;height:160px;border:1px solid #9ab"></iframe></div>
</asp:Content>
