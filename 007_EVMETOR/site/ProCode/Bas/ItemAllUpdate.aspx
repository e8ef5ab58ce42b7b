<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Bas_ItemAllUpdate" MasterPageFile="~/ProCode/SettingPage.Master" Title="商品批量修改" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CPHSettingDetail" runat="server">
    <script type="text/javascript">
        // The save button asks before the items that match the conditions are changed.
        function checkItemsave() { return confirm('确定按所选条件批量修改商品吗？'); }
    </script>
    <div id="divQuery">
        <table class="setting">
            <tr><th colspan="4">商品条件</th></tr>
            <tr>
                <td class="TdName">门店</td><td class="TdValue"><uc1:UCBaseCode ID="txtBranchNO" runat="server" UCBaseType="Branch" /></td>
                <td class="TdName">类别</td><td class="TdValue"><uc1:UCBaseCode ID="txtItemCls" runat="server" UCBaseType="ItemClass" /></td>
            </tr>
            <tr>
                <td class="TdName">供应商</td><td class="TdValue"><uc1:UCBaseCode ID="txtSupNo" runat="server" UCBaseType="Supplier" /></td>
                <td class="TdName">品牌</td><td class="TdValue"><uc1:UCBaseCode ID="txtBrand" runat="server" UCBaseType="Brand" /></td>
            </tr>
            <tr>
                <td class="TdName">年份</td><td class="TdValue"><asp:TextBox ID="txtYear" runat="server" /></td>
                <td class="TdName">季节</td><td class="TdValue"><asp:DropDownList ID="ddlSeason" runat="server" DataTextField="name" DataValueField="id" /></td>
            </tr>
            <tr>
                <td class="TdName">价格特性</td><td class="TdValue"><asp:DropDownList ID="ddlPriceProperty" runat="server" DataTextField="name" DataValueField="id" /></td>
                <td class="TdName">零售价小于或等于</td><td class="TdValue"><asp:TextBox ID="txtSalePrice" runat="server" /></td>
            </tr>
        </table>
        <asp:Table ID="phMoreCondition" runat="server" CssClass="setting" />
        <table class="setting">
            <tr><th colspan="2">修改内容</th></tr>
            <tr><td><asp:CheckBox ID="rd0" runat="server" Text="品牌" /></td><td><uc1:UCBaseCode ID="txtNewBrand" runat="server" UCBaseType="Brand" /></td></tr>
            <tr><td><asp:CheckBox ID="rd1" runat="server" Text="商品状态" /></td>
                <td><asp:DropDownList ID="ddlItemStatusFlag" runat="server">
                    <asp:ListItem Text="正常" Value="0" /><asp:ListItem Text="停售" Value="1" /><asp:ListItem Text="淘汰" Value="2" /><asp:ListItem Text="停购" Value="3" />
                </asp:DropDownList></td></tr>
            <tr><td><asp:CheckBox ID="rd8" runat="server" Text="类别" /></td><td><uc1:UCBaseCode ID="txtNewCls" runat="server" UCBaseType="ItemClass" /></td></tr>
            <tr><td><asp:CheckBox ID="rd10" runat="server" Text="主供应商" /></td><td><uc1:UCBaseCode ID="txtNewSup" runat="server" UCBaseType="Supplier" /></td></tr>
            <tr><td><asp:CheckBox ID="rd12" runat="server" Text="进项税" /></td><td><asp:TextBox ID="txtPurchaseTax" runat="server" /></td></tr>
            <tr><td><asp:CheckBox ID="rd13" runat="server" Text="销项税" /></td><td><asp:TextBox ID="txtSaleTax" runat="server" /></td></tr>
            <tr><td><asp:CheckBox ID="rd2" runat="server" Text="分店变价" /></td>
                <td><asp:RadioButton ID="rdoBranchPriceInputY" runat="server" GroupName="rdoBranchPrice" Text="启用" Checked="true" /> <asp:RadioButton ID="rdoBranchPriceInputN" runat="server" GroupName="rdoBranchPrice" Text="不启用" /></td></tr>
            <tr><td><asp:CheckBox ID="rd3" runat="server" Text="前台议价" /></td>
                <td><asp:RadioButton ID="rdoChangePriceInputY" runat="server" GroupName="rdoChangePrice" Text="启用" Checked="true" /> <asp:RadioButton ID="rdoChangePriceInputN" runat="server" GroupName="rdoChangePrice" Text="不启用" /></td></tr>
            <tr><td><asp:CheckBox ID="rd4" runat="server" Text="前台打折" /></td>
                <td><asp:RadioButton ID="rdoCPriceInputY" runat="server" GroupName="rdoCPrice" Text="启用" Checked="true" /> <asp:RadioButton ID="rdoCPriceInputN" runat="server" GroupName="rdoCPrice" Text="不启用" /></td></tr>
            <tr><td><asp:CheckBox ID="rd5" runat="server" Text="前台赠送" /></td>
                <td><asp:RadioButton ID="rdoPresentItemInputY" runat="server" GroupName="rdoPresentItem" Text="启用" Checked="true" /> <asp:RadioButton ID="rdoPresentItemInputN" runat="server" GroupName="rdoPresentItem" Text="不启用" /></td></tr>
            <tr><td><asp:CheckBox ID="rd6" runat="server" Text="前台积分" /></td>
                <td><asp:RadioButton ID="rdoPointInputY" runat="server" GroupName="rdoPoint" Text="启用" Checked="true" /> <asp:RadioButton ID="rdoPointInputN" runat="server" GroupName="rdoPoint" Text="不启用" /></td></tr>
            <tr><td><asp:CheckBox ID="rd7" runat="server" Text="管理库存" /></td>
                <td><asp:RadioButton ID="rdoStockInputY" runat="server" GroupName="rdoStock" Text="启用" Checked="true" /> <asp:RadioButton ID="rdoStockInputN" runat="server" GroupName="rdoStock" Text="不启用" /></td></tr>
            <tr><td><asp:CheckBox ID="rd9" runat="server" Text="到期预警提醒（天）" /></td>
                <td>一级 <asp:TextBox ID="txtFirst_remind" runat="server" Width="50px" /> 二级 <asp:TextBox ID="txtSecond_remind" runat="server" Width="50px" /> 三级 <asp:TextBox ID="txtThird_remind" runat="server" Width="50px" /></td></tr>
            <tr><td><asp:CheckBox ID="rd11" runat="server" Text="联营扣率" /></td><td><asp:TextBox ID="txtSupcustRate" runat="server" /></td></tr>
            <tr><td><asp:CheckBox ID="rd14" runat="server" Text="日清商品" /></td>
                <td><asp:RadioButton ID="rdoDayClearY" runat="server" GroupName="rdoDayClear" Text="是" Checked="true" /> <asp:RadioButton ID="rdoDayClearN" runat="server" GroupName="rdoDayClear" Text="否" /></td></tr>
            <tr><td><asp:CheckBox ID="rd15" runat="server" Text="计价方式" /></td>
                <td><asp:DropDownList ID="ddlMeasureFlag" runat="server"><asp:ListItem Text="普通" Value="0" /><asp:ListItem Text="称重" Value="1" /></asp:DropDownList></td></tr>
            <tr><td><asp:CheckBox ID="rd16" runat="server" Text="前台促销" /></td>
                <td><asp:RadioButton ID="rdoPromoteflagY" runat="server" GroupName="rdoPromoteflag" Text="启用" Checked="true" /> <asp:RadioButton ID="rdoPromoteflagN" runat="server" GroupName="rdoPromoteflag" Text="不启用" />
                    最低售价 <asp:TextBox ID="txtSalePriceMin" runat="server" Width="80px" /></td></tr>
            <tr><td><asp:CheckBox ID="rdChangePrice" runat="server" Text="商品改价" /></td>
                <td><asp:DropDownList ID="ddlPrice" runat="server">
                        <asp:ListItem Text="会员价" Value="vip_price" /><asp:ListItem Text="批发价" Value="base_price" /><asp:ListItem Text="零售价" Value="sale_price" /><asp:ListItem Text="进价" Value="price" />
                    </asp:DropDownList> =
                    <asp:DropDownList ID="ddlPriceMulVal" runat="server">
                        <asp:ListItem Text="零售价" Value="sale_price" /><asp:ListItem Text="进价" Value="price" /><asp:ListItem Text="批发价" Value="base_price" /><asp:ListItem Text="会员价" Value="vip_price" />
                    </asp:DropDownList> ×
                    <asp:TextBox ID="txtDiscount" runat="server" Width="60px" />
                    <asp:DropDownList ID="ddlSSWR" runat="server">
                        <asp:ListItem Text="保留两位小数" Value="2" /><asp:ListItem Text="四舍五入到角" Value="1" /><asp:ListItem Text="四舍五入到元" Value="0" />
                    </asp:DropDownList></td></tr>
            <tr><td><asp:CheckBox ID="rdRateType" runat="server" Text="提成" /></td>
                <td><asp:DropDownList ID="ddlListDpfmType" runat="server"><asp:ListItem Text="按比例" Value="0" /><asp:ListItem Text="按金额" Value="1" /></asp:DropDownList>
                    <asp:TextBox ID="txtRate" runat="server" Width="80px" /></td></tr>
        </table>
        <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
        <asp:Label ID="note" runat="server" />
    </div>
</asp:Content>
