<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Bas_NewItemDefault" MasterPageFile="~/ProCode/SettingPage.Master" Title="新品默认值" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CPHSettingDetail" runat="server">
<div id="divQuery">
<table class="setting">
    <tr><td>类别</td><td><uc1:UCBaseCode ID="txtItemCls" runat="server" UCBaseType="ItemClass" /></td></tr>
    <tr><td>主供应商</td><td><uc1:UCBaseCode ID="txtSupNo" runat="server" UCBaseType="Supplier" /></td></tr>
    <tr><td>简称</td><td><asp:TextBox ID="txtSubName" runat="server" /></td></tr>
    <tr><td>助记码</td><td><asp:TextBox ID="txtHelpCode" runat="server" /></td></tr>
    <tr><td>单位</td><td><asp:DropDownList ID="ddlUnitNo" runat="server"></asp:DropDownList></td></tr>
    <tr><td>规格</td><td><asp:TextBox ID="txtItemSize" runat="server" /></td></tr>
    <tr><td>品牌</td><td><uc1:UCBaseCode ID="txtBranch" runat="server" UCBaseType="Brand" /></td></tr>
    <tr><td>商品类型</td><td><asp:DropDownList ID="ddlItemType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlItemType_SelectedIndexChanged"><asp:ListItem Value="0" Text="普通商品" /><asp:ListItem Value="1" Text="非库存商品" /><asp:ListItem Value="2" Text="组合商品" /><asp:ListItem Value="3" Text="成份商品" /></asp:DropDownList></td></tr>
    <tr><td>年份</td><td><asp:TextBox ID="txtYear" runat="server" /></td></tr>
    <tr><td>季节</td><td><asp:DropDownList ID="ddlSeason" runat="server" DataValueField="id" DataTextField="name"></asp:DropDownList></td></tr>
    <tr><td>进价</td><td><asp:TextBox ID="txtPrice" runat="server" /></td></tr>
    <tr><td>零售价</td><td><asp:TextBox ID="txtSalePrice" runat="server" /></td></tr>
    <tr><td>批发价</td><td><asp:TextBox ID="txtBasePrice" runat="server" /></td></tr>
    <tr><td>最低售价</td><td><asp:TextBox ID="txtSaleMinPrice" runat="server" /></td></tr>
    <tr><td>会员价</td><td><asp:TextBox ID="txtVipPrice" runat="server" /></td></tr>
    <tr><td>配送价</td><td><asp:TextBox ID="txtSchemePrice" runat="server" /></td></tr>
    <tr><td>进项税率</td><td><asp:TextBox ID="txtPurchaseTax" runat="server" /></td></tr>
    <tr><td>销项税率</td><td><asp:TextBox ID="txtSaleTax" runat="server" /></td></tr>
    <tr><td>经营方式</td><td><asp:DropDownList ID="ddlListDpfmType" runat="server"><asp:ListItem Value="0" Text="经销" /><asp:ListItem Value="1" Text="代销" /><asp:ListItem Value="2" Text="联营" /></asp:DropDownList></td></tr>
    <tr><td>零售退货率</td><td><asp:TextBox ID="txtRate" runat="server" /></td></tr>
    <tr><td>订货周期</td><td><asp:TextBox ID="txtPoCycle" runat="server" /></td></tr>
    <tr><td>管理库存</td><td><asp:RadioButtonList ID="rdoStock" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="1" Text="是" Selected="true" /><asp:ListItem Value="0" Text="否" /></asp:RadioButtonList></td></tr>
    <tr><td>自编码规则</td><td><asp:DropDownList ID="ddlSubCodeRule" runat="server"><asp:ListItem Value="0" Text="不自动生成" /><asp:ListItem Value="1" Text="按规则生成" /></asp:DropDownList></td></tr>
    <tr><td>前台议价</td><td><asp:RadioButtonList ID="rdoChangePrice" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="1" Text="是" Selected="true" /><asp:ListItem Value="0" Text="否" /></asp:RadioButtonList></td></tr>
    <tr><td>会员积分</td><td><asp:RadioButtonList ID="rdoPoint" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="1" Text="是" Selected="true" /><asp:ListItem Value="0" Text="否" /></asp:RadioButtonList></td></tr>
    <tr><td>门店变价</td><td><asp:RadioButtonList ID="rdoBranchPrice" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="1" Text="是" Selected="true" /><asp:ListItem Value="0" Text="否" /></asp:RadioButtonList></td></tr>
    <tr><td>允许打折</td><td><asp:RadioButtonList ID="rdoDiscount" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="1" Text="是" Selected="true" /><asp:ListItem Value="0" Text="否" /></asp:RadioButtonList></td></tr>
    <tr><td>采购状态</td><td><asp:RadioButtonList ID="rdoPurchase" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="1" Text="正常" Selected="true" /><asp:ListItem Value="0" Text="停购" /></asp:RadioButtonList></td></tr>
    <tr><td>前台赠送</td><td><asp:RadioButtonList ID="rdoPosgive" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="1" Text="是" Selected="true" /><asp:ListItem Value="0" Text="否" /></asp:RadioButtonList></td></tr>
    <tr><td>参与促销</td><td><asp:RadioButtonList ID="rdoPromoteflag" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="1" Text="是" Selected="true" /><asp:ListItem Value="0" Text="否" /></asp:RadioButtonList></td></tr>
    <tr><td>安全标准</td><td><asp:TextBox ID="txtSafeStandard" runat="server" /></td></tr>
    <tr><td>执行标准</td><td><asp:TextBox ID="txtExecStandard" runat="server" /></td></tr>
    <tr><td>等级</td><td><asp:TextBox ID="txtItemLevel" runat="server" /></td></tr>
    <tr><td>型号</td><td><asp:TextBox ID="txtItemModel" runat="server" /></td></tr>
</table>
<div class="buttons">
    <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnInsert_Click" />
    <asp:Button ID="btnDefault" runat="server" Text="还原默认" OnClick="btnDefault_Click" />
    <asp:Button ID="Button2" runat="server" Text="关闭" OnClientClick="window.close();return false;" />
</div>
</div>
</asp:Content>
