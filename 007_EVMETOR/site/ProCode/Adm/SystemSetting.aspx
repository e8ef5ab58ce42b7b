<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Adm_SystemSetting" MasterPageFile="~/ProCode/SettingPage.Master" Title="系统设置" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CPHSettingDetail" runat="server">
<script type="text/javascript">
    // The Alipay version picks which set of Alipay fields is shown (1.0: partner ID and MD5 key; 2.0: app ID and keys).
    function setZfb1() { document.getElementById('divZfb1').style.display = ''; document.getElementById('divZfb2').style.display = 'none'; }
    function setZfb2() { document.getElementById('divZfb1').style.display = 'none'; document.getElementById('divZfb2').style.display = ''; }
    // With Alipay authorization the private and public keys come from the authorization and are not typed in.
    function zfbCheckBox() {
        var on = document.getElementById('<%= UseAliPayAuthorization.ClientID %>').checked;
        document.getElementById('<%= txtPrivateKey.ClientID %>').disabled = on;
        document.getElementById('<%= txtPublicKey.ClientID %>').disabled = on;
    }
</script>
<div id="divQuery">
<table class="setting">
    <tr><td>启用品牌一级六位编码</td><td><asp:RadioButton ID="rdoBrandNoY" runat="server" GroupName="rdoBrandNo" Text="启用" /> <asp:RadioButton ID="rdoBrandNoN" runat="server" GroupName="rdoBrandNo" Text="不启用" Checked="true" /></td></tr>
    <tr><td>打开在线服务</td><td><asp:RadioButton ID="rdoEvmetorOnlineY" runat="server" GroupName="rdoEvmetorOnline" Text="启用" Checked="true" /> <asp:RadioButton ID="rdoEvmetorOnlineN" runat="server" GroupName="rdoEvmetorOnline" Text="不启用" /></td></tr>
    <tr><td>用户强制登录</td><td><asp:RadioButton ID="rdoForceLoginY" runat="server" GroupName="rdoForceLogin" Text="启用" /> <asp:RadioButton ID="rdoForceLoginN" runat="server" GroupName="rdoForceLogin" Text="不启用" Checked="true" /></td></tr>
    <tr><td>超级管理员不显示消息提醒</td><td><asp:RadioButton ID="rdoAdmNoJalvonorY" runat="server" GroupName="rdoAdmNoJalvonor" Text="启用" /> <asp:RadioButton ID="rdoAdmNoJalvonorN" runat="server" GroupName="rdoAdmNoJalvonor" Text="不启用" Checked="true" /></td></tr>
    <tr><td>启用价格权限/数据权限</td><td><asp:RadioButton ID="rdoGrantY" runat="server" GroupName="rdoGrant" Text="启用" /> <asp:RadioButton ID="rdoGrantN" runat="server" GroupName="rdoGrant" Text="不启用" Checked="true" /></td></tr>
    <tr><td>月结提醒</td><td><asp:RadioButton ID="rdoMonthSettleY" runat="server" GroupName="rdoMonthSettle" Text="启用" /> <asp:RadioButton ID="rdoMonthSettleN" runat="server" GroupName="rdoMonthSettle" Text="不启用" Checked="true" /></td></tr>
    <tr><td>单据查询默认日期跨度(天)</td><td><asp:TextBox ID="txtSheetDate" runat="server" /></td></tr>
    <tr><td>报表查询默认日期跨度(天)</td><td><asp:TextBox ID="txtReportDate" runat="server" /></td></tr>
    <tr><td>单据扫码时，截取后位数</td><td><asp:TextBox ID="txtSplitCount" runat="server" /></td></tr>
    <tr><td>到期采购订单提前提醒天数</td><td><asp:TextBox ID="txtOverdueDate" runat="server" /></td></tr>
    <tr><td>促销到期提前提醒天数</td><td><asp:TextBox ID="txtPlanOverdueDate" runat="server" /></td></tr>
    <tr><td>客户应收账款到期提前提醒天数</td><td><asp:TextBox ID="txtCstOverdueDate" runat="server" /></td></tr>
    <tr><td>供应商应付账款到期提前提醒天数</td><td><asp:TextBox ID="txtSupOverdueDate" runat="server" /></td></tr>
    <tr><td>加盟商应收账款到期提前提醒天数</td><td><asp:TextBox ID="txtJMOverdueDate" runat="server" /></td></tr>
    <tr><td>打印自动列宽</td><td><asp:RadioButton ID="rdoPrintAutoWidthY" runat="server" GroupName="rdoPrintAutoWidth" Text="启用" Checked="true" /> <asp:RadioButton ID="rdoPrintAutoWidthN" runat="server" GroupName="rdoPrintAutoWidth" Text="不启用" /></td></tr>
    <tr><td>导入时按商品名称精确匹配</td><td><asp:RadioButton ID="rdoItemExactMatchY" runat="server" GroupName="rdoItemExactMatch" Text="启用" /> <asp:RadioButton ID="rdoItemExactMatchN" runat="server" GroupName="rdoItemExactMatch" Text="不启用" Checked="true" /></td></tr>
    <tr><td>单据管理显示商品图片</td><td><asp:RadioButton ID="rdoReportShowImgY" runat="server" GroupName="rdoReportShowImg" Text="启用" /> <asp:RadioButton ID="rdoReportShowImgN" runat="server" GroupName="rdoReportShowImg" Text="不启用" Checked="true" /></td></tr>
    <tr><td>订货会显示商品图片</td><td><asp:RadioButton ID="rdoOrderShowImgY" runat="server" GroupName="rdoOrderShowImg" Text="启用" /> <asp:RadioButton ID="rdoOrderShowImgN" runat="server" GroupName="rdoOrderShowImg" Text="不启用" Checked="true" /></td></tr>
    <tr><td>移动端订货显示PC端单据</td><td><asp:RadioButton ID="rdoYDGJShowPCOrderY" runat="server" GroupName="rdoYDGJShowPCOrder" Text="启用" /> <asp:RadioButton ID="rdoYDGJShowPCOrderN" runat="server" GroupName="rdoYDGJShowPCOrder" Text="不启用" Checked="true" /></td></tr>
    <tr><td>商品选择窗口行数</td><td><asp:TextBox ID="txtPageSize" runat="server" /></td></tr>
    <tr><td>商品选择窗口：货号</td><td><asp:CheckBox ID="cbxShowItemNo" runat="server" Text="显示" /> 宽度 <asp:TextBox ID="txtWidthItemNo" runat="server" /></td></tr>
    <tr><td>商品选择窗口：自编码</td><td><asp:CheckBox ID="cbxShowItemSubNo" runat="server" Text="显示" /> 宽度 <asp:TextBox ID="txtWidthItemSubNo" runat="server" /></td></tr>
    <tr><td>商品选择窗口：名称</td><td><asp:CheckBox ID="cbxShowItemName" runat="server" Text="显示" /> 宽度 <asp:TextBox ID="txtWidthItemName" runat="server" /></td></tr>
    <tr><td>商品选择窗口：尺码</td><td><asp:CheckBox ID="cbxShowItemSize" runat="server" Text="显示" /> 宽度 <asp:TextBox ID="txtWidthItemSize" runat="server" /></td></tr>
    <tr><td>工具初始化密码强制校验</td><td><asp:TextBox ID="ToolPasswordCheck" runat="server" /></td></tr>
    <tr><td>支付宝版本</td><td><asp:RadioButton ID="rdoZfb1" runat="server" GroupName="rdoZfb" Text="1.0" Checked="true" AutoPostBack="true" OnCheckedChanged="rdoZfb1_CheckedChanged" /> <asp:RadioButton ID="rdoZfb2" runat="server" GroupName="rdoZfb" Text="2.0" AutoPostBack="true" OnCheckedChanged="rdoZfb1_CheckedChanged" /> <input type="button" id="btnSetBranch" runat="server" value="门店独立支付设置" onclick="window.open('BranchPaySetting.aspx?menuId=E203')" /></td></tr>
    <tr><td colspan="2"><div id="divZfb1">
        合作者身份ID <asp:TextBox ID="txtPartnerID" runat="server" />
        交易安全校验码 <asp:TextBox ID="txtMD5KEY" runat="server" />
    </div><div id="divZfb2">
        开发者ID <asp:TextBox ID="txtAppID" runat="server" />
        <asp:CheckBox ID="UseAliPayAuthorization" runat="server" Text="使用支付宝授权" onclick="zfbCheckBox()" />
        商户私钥 <asp:TextBox ID="txtPrivateKey" runat="server" TextMode="MultiLine" />
        支付宝公钥 <asp:TextBox ID="txtPublicKey" runat="server" TextMode="MultiLine" />
        优惠模式 <asp:DropDownList ID="ddlDisMode" runat="server"><asp:ListItem Value="1" Text="模式1" /><asp:ListItem Value="2" Text="模式2" /><asp:ListItem Value="3" Text="模式3" /></asp:DropDownList>
    </div></td></tr>
    <tr><td>微信公众号</td><td><asp:TextBox ID="txtWGZH" runat="server" /></td></tr>
    <tr><td>微信商户号</td><td><asp:TextBox ID="txtWSHH" runat="server" /></td></tr>
    <tr><td>微信子商户号</td><td><asp:TextBox ID="txtWZSHH" runat="server" /></td></tr>
    <tr><td>子公众号/小程序AppId</td><td><asp:TextBox ID="txtSubAppId" runat="server" /></td></tr>
    <tr><td>微信支付API密钥</td><td><asp:TextBox ID="txtWAPI" runat="server" /></td></tr>
    <tr><td>微信支付服务器地址</td><td><asp:TextBox ID="txtWAddr" runat="server" /></td></tr>
    <tr><td>系统月结时间(日)</td><td><asp:TextBox ID="txtDay" runat="server" /></td></tr>
    <tr id="trWeekType" runat="server"><td>周结周期</td><td><asp:DropDownList ID="ddlWeekType" runat="server"><asp:ListItem Value="1" Text="周一至周日" /><asp:ListItem Value="2" Text="周日至周六" /></asp:DropDownList></td></tr>
    <tr><td>日期格式</td><td><asp:DropDownList ID="ddlDateFormt" runat="server" /></td></tr>
    <tr><td>金额格式</td><td><asp:DropDownList ID="ddlMoneyFormt" runat="server" /></td></tr>
    <tr><td>数量格式</td><td><asp:DropDownList ID="ddlNumFormt" runat="server" /></td></tr>
    <tr><td>价格格式</td><td><asp:DropDownList ID="ddlPriceFormt" runat="server" /></td></tr>
    <tr><td>比率格式</td><td><asp:DropDownList ID="ddlRateFormt" runat="server" /></td></tr>
</table>
<div class="buttons">
    <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
    <asp:Button ID="btnDefault" runat="server" Text="还原默认" OnClick="btnDefault_Click" />
    <asp:Button ID="Button2" runat="server" Text="关闭" OnClientClick="window.close();return false;" />
</div>
</div>
</asp:Content>
