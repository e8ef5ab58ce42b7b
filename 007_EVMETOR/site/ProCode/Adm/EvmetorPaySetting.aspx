<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Adm_EvmetorPaySetting" MasterPageFile="~/ProCode/SettingPage.Master" Title="扫码付设置" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CPHSettingDetail" runat="server">
<script type="text/javascript">
    // The merchant number is checked with the payment service before it is saved (CheckShopNo: "" check failed,
    // "ok" checked, else the merchant's name); a number once saved is not changed here (IsSaveShopNo).
    function CheckShopNo() {
        var box = document.getElementById('<%= txtShopno.ClientID %>');
        if (box.value.replace(/\s/g, '') == '') return true;
        var res = ProCode_Adm_EvmetorPaySetting.CheckShopNo(box.value).value;
        if (res == '') { var msg = '商户号校验失败！'; alert(msg); return false; }
        if (res != 'ok') document.getElementById('<%= txtPayName.ClientID %>').value = res;
        return true;
    }
    window.onload = function () {
        if (ProCode_Adm_EvmetorPaySetting.IsSaveShopNo().value) document.getElementById('<%= txtShopno.ClientID %>').readOnly = true;
    };
</script>
<asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
<div id="divQuery">
<table class="setting">
    <tr><td>扫码付商户号</td><td><asp:TextBox ID="txtShopno" runat="server" /></td></tr>
    <tr><td>扫码付商户名称</td><td><asp:TextBox ID="txtPayName" runat="server" /></td></tr>
</table>
<div class="buttons">
    <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" OnClientClick="return CheckShopNo();" />
    <asp:Button ID="btnDefault" runat="server" Text="还原默认" OnClick="btnDefault_Click" />
    <asp:Button ID="Button2" runat="server" Text="关闭" OnClientClick="window.close();return false;" />
</div>
<asp:TextBox ID="hidDescription" runat="server" style="display:none" /><asp:TextBox ID="hidModifyValue" runat="server" style="display:none" />
</div>
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
