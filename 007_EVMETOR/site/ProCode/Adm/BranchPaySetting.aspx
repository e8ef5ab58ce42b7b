<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Adm_BranchPaySetting" MasterPageFile="~/ProCode/SettingPage.Master" Title="门店支付设置" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CPHSettingDetail" runat="server">
<script type="text/javascript">
    // The Alipay version picks which set of Alipay fields is shown (1.0: partner ID and MD5 key; 2.0: app ID and keys).
    function setZfb1() { document.getElementById('divZfb1').style.display = ''; document.getElementById('divZfb2').style.display = 'none'; }
    function setZfb2() { document.getElementById('divZfb1').style.display = 'none'; document.getElementById('divZfb2').style.display = ''; }
    // A scan-to-pay shop number is checked with the payment service before it is saved (CheckShopNo: "" check failed,
    // "ok" checked, else the merchant's name); a number once saved is not changed here (IsSaveShopNo).
    function CheckShopNo() {
        var box = document.getElementById('<%= txtShopno.ClientID %>');
        if (box.value.replace(/\s/g, '') == '' || box.readOnly) return true;
        var res = ProCode_Adm_BranchPaySetting.CheckShopNo(box.value).value;
        if (res == '') { var msg = '商户号校验失败！'; alert(msg); return false; }
        if (res != 'ok') document.getElementById('<%= txtPayName.ClientID %>').value = res;
        return true;
    }
    window.onload = function () {
        if (ProCode_Adm_BranchPaySetting.IsSaveShopNo().value) document.getElementById('<%= txtShopno.ClientID %>').readOnly = true;
    };
</script>
<div id="divQuery">
<table class="setting">
    <tr><td>扫码付门店商户号</td><td><asp:TextBox ID="txtShopno" runat="server" /></td></tr>
    <tr><td>扫码付商户名称</td><td><asp:TextBox ID="txtPayName" runat="server" /></td></tr>
    <tr><td>支付宝版本</td><td><asp:RadioButton ID="rdoZfb1" runat="server" GroupName="rdoZfb" Text="1.0" Checked="true" onclick="setZfb1()" /> <asp:RadioButton ID="rdoZfb2" runat="server" GroupName="rdoZfb" Text="2.0" onclick="setZfb2()" /></td></tr>
    <tr><td colspan="2"><div id="divZfb1">
        合作者身份ID <asp:TextBox ID="txtPartnerID" runat="server" />
        交易安全校验码 <asp:TextBox ID="txtMD5KEY" runat="server" />
    </div><div id="divZfb2">
        开发者ID <asp:TextBox ID="txtAppID" runat="server" />
        <asp:CheckBox ID="UseAliPayAuthorization" runat="server" Text="使用支付宝授权" />
        商户私钥 <asp:TextBox ID="txtPrivateKey" runat="server" TextMode="MultiLine" />
        支付宝公钥 <asp:TextBox ID="txtPublicKey" runat="server" TextMode="MultiLine" />
        优惠模式 <asp:DropDownList ID="ddlDisMode" runat="server"><asp:ListItem Value="1" Text="模式1" /><asp:ListItem Value="2" Text="模式2" /><asp:ListItem Value="3" Text="模式3" /></asp:DropDownList>
    </div></td></tr>
    <tr><td>微信公众号</td><td><asp:TextBox ID="txtWGZH" runat="server" /></td></tr>
    <tr><td>微信商户号</td><td><asp:TextBox ID="txtWSHH" runat="server" /></td></tr>
    <tr><td>微信子商户号</td><td><asp:TextBox ID="txtWZSHH" runat="server" /></td></tr>
    <tr><td>微信支付API密钥</td><td><asp:TextBox ID="txtWAPI" runat="server" /></td></tr>
    <tr><td>微信支付服务器地址</td><td><asp:TextBox ID="txtWAddr" runat="server" /></td></tr>
</table>
<div class="buttons">
    <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" OnClientClick="return CheckShopNo();" />
</div>
</div>
</asp:Content>
