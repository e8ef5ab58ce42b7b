<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Adm_OperationCenter" MasterPageFile="~/ProCode/SettingPage.Master" Title="运营指挥中心设置" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CPHSettingDetail" runat="server">
<script type="text/javascript">
    // A logo is uploaded in OperationLogoUpFile.aspx (uptype 1: login page, 2: main page), shown in a frame of this page;
    // it saves the logo and then calls parent.close() and parent.refreshimg(type, path).
    function openUpload(type) {
        document.getElementById('frmUpload').src = 'OperationLogoUpFile.aspx?uptype=' + type + '&menuId=E402';
        document.getElementById('divUpload').style.display = '';
    }
    function close() {
        document.getElementById('divUpload').style.display = 'none';
    }
    function refreshimg(type, path) {
        document.getElementById('imgUpPic' + type).src = path;
    }
</script>
<asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
<div id="divQuery">
<div id="divAuTip" class="tip"><%= AuTip %></div>
<table class="setting">
    <tr><td>指挥中心名称</td><td><asp:TextBox ID="txtName" runat="server" /></td></tr>
    <tr><td>指挥中心访问地址</td><td><asp:TextBox ID="txtIP" runat="server" /></td></tr>
    <tr><td>地域显示区域</td><td><asp:DropDownList ID="ddlMap" runat="server">
        <asp:ListItem Value="china" Text="中国" />
        <asp:ListItem Value="beijing" Text="北京" />
        <asp:ListItem Value="shanghai" Text="上海" />
        <asp:ListItem Value="guangdong" Text="广东" />
        <asp:ListItem Value="zhejiang" Text="浙江" />
        <asp:ListItem Value="jiangsu" Text="江苏" />
    </asp:DropDownList></td></tr>
    <tr><td>地图显示门店客单数与销售额</td><td><asp:RadioButton ID="rdoShowMapDataY" runat="server" GroupName="rdoShowMapData" Text="启用" /> <asp:RadioButton ID="rdoShowMapDataN" runat="server" GroupName="rdoShowMapData" Text="不启用" Checked="true" /></td></tr>
    <tr><td>登录页Logo</td><td><img id="imgUpPic1" src="" alt="登录页Logo" /> <input type="button" id="btnUpload1" runat="server" value="上传" onclick="openUpload(1)" /> <asp:Button ID="btnLoginLogoDel" runat="server" Text="还原" OnClick="btnLoginLogoDel_Click" /></td></tr>
    <tr><td>主页Logo</td><td><img id="imgUpPic2" src="" alt="主页Logo" /> <input type="button" id="btnUpload2" runat="server" value="上传" onclick="openUpload(2)" /> <asp:Button ID="btnMainLogoDel" runat="server" Text="还原" OnClick="btnMainLogoDel_Click" /></td></tr>
</table>
<div class="buttons">
    <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
    <asp:Button ID="Button2" runat="server" Text="关闭" OnClientClick="window.top.close();return false;" />
</div>
<asp:TextBox ID="hidDescription" runat="server" style="display:none" /><asp:TextBox ID="hidModifyValue" runat="server" style="display:none" />
</div>
</ContentTemplate></asp:UpdatePanel>
<div id="divUpload" style="display:none"><iframe id="frmUpload" src="about:blank" style="width:420px;height:160px;border:1px solid #9ab"></iframe></div>
</asp:Content>
