<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Bas_ItemAllUpdateOther" MasterPageFile="~/MasterPage.master" Title="商品批量修改（其他）" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        // The items chosen on the batch-update item list (UpdateItemList.aspx) come in the address as items=no1,no2,...
        window.addEventListener('load', function () {
            var box = document.getElementById('<%= hidItem_No.ClientID %>');
            var m = /[?&]items=([^&]*)/.exec(window.location.search);
            if (box.value == '' && m) { box.value = decodeURIComponent(m[1].replace(/\+/g, ' ')); }
            document.getElementById('spanItems').innerText = box.value;
        });
        function checkItemsave() {
            if (document.getElementById('<%= hidItem_No.ClientID %>').value == '') { alert('没有选择需要修改信息的商品！'); return false; }
            return confirm('确定批量修改所选的商品吗？');
        }
    </script>
    <div id="divQuery">
        <div>商品：<span id="spanItems"></span></div>
        <table class="setting">
            <tr><td>门店</td><td><uc1:UCBaseCode ID="txtBranchNO" runat="server" UCBaseType="Branch" /></td></tr>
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
                <td><asp:Panel ID="Panel1" runat="server"><asp:RadioButton ID="rdoBranchPriceInputY" runat="server" GroupName="rdoBranchPrice" Text="启用" Checked="true" /> <asp:RadioButton ID="rdoBranchPriceInputN" runat="server" GroupName="rdoBranchPrice" Text="不启用" /></asp:Panel></td></tr>
            <tr><td><asp:CheckBox ID="rd3" runat="server" Text="前台议价" /></td>
                <td><asp:Panel ID="Panel2" runat="server"><asp:RadioButton ID="rdoChangePriceInputY" runat="server" GroupName="rdoChangePrice" Text="启用" Checked="true" /> <asp:RadioButton ID="rdoChangePriceInputN" runat="server" GroupName="rdoChangePrice" Text="不启用" /></asp:Panel></td></tr>
            <tr><td><asp:CheckBox ID="rd4" runat="server" Text="前台打折" /></td>
                <td><asp:Panel ID="Panel3" runat="server"><asp:RadioButton ID="rdoCPriceInputY" runat="server" GroupName="rdoCPrice" Text="启用" Checked="true" /> <asp:RadioButton ID="rdoCPriceInputN" runat="server" GroupName="rdoCPrice" Text="不启用" /></asp:Panel></td></tr>
            <tr><td><asp:CheckBox ID="rd5" runat="server" Text="前台赠送" /></td>
                <td><asp:Panel ID="Panel4" runat="server"><asp:RadioButton ID="rdoPresentItemInputY" runat="server" GroupName="rdoPresentItem" Text="启用" Checked="true" /> <asp:RadioButton ID="rdoPresentItemInputN" runat="server" GroupName="rdoPresentItem" Text="不启用" /></asp:Panel></td></tr>
            <tr><td><asp:CheckBox ID="rd6" runat="server" Text="前台积分" /></td>
                <td><asp:Panel ID="Panel5" runat="server"><asp:RadioButton ID="rdoPointInputY" runat="server" GroupName="rdoPoint" Text="启用" Checked="true" /> <asp:RadioButton ID="rdoPointInputN" runat="server" GroupName="rdoPoint" Text="不启用" /></asp:Panel></td></tr>
            <tr><td><asp:CheckBox ID="chkPromoteflag" runat="server" Text="是否促销" /></td>
                <td><asp:Panel ID="Panel7" runat="server"><asp:RadioButton ID="rdoPromoteflagY" runat="server" GroupName="rdoPromoteflag" Text="启用" Checked="true" /> <asp:RadioButton ID="rdoPromoteflagN" runat="server" GroupName="rdoPromoteflag" Text="不启用" /></asp:Panel></td></tr>
            <tr><td><asp:CheckBox ID="rdChangePrice" runat="server" Text="商品改价" /></td>
                <td><asp:DropDownList ID="ddlPrice" runat="server">
                        <asp:ListItem Text="会员价" Value="vip_price" /><asp:ListItem Text="批发价" Value="base_price" /><asp:ListItem Text="零售价" Value="sale_price" /><asp:ListItem Text="进价" Value="price" />
                    </asp:DropDownList> =
                    <asp:DropDownList ID="ddlPriceMulVal" runat="server">
                        <asp:ListItem Text="零售价" Value="sale_price" /><asp:ListItem Text="进价" Value="price" /><asp:ListItem Text="批发价" Value="base_price" /><asp:ListItem Text="会员价" Value="vip_price" />
                    </asp:DropDownList> ×
                    <asp:TextBox ID="txtDiscount" runat="server" Width="60px" />
                    保留小数位 <asp:DropDownList ID="ddlPricePoint" runat="server"><asp:ListItem Text="2" Value="2" /><asp:ListItem Text="1" Value="1" /><asp:ListItem Text="0" Value="0" /></asp:DropDownList></td></tr>
            <tr><td><asp:CheckBox ID="rd7" runat="server" Text="管理库存" /></td>
                <td><asp:Panel ID="Panel6" runat="server"><asp:RadioButton ID="rdoStockInputY" runat="server" GroupName="rdoStock" Text="启用" Checked="true" /> <asp:RadioButton ID="rdoStockInputN" runat="server" GroupName="rdoStock" Text="不启用" /></asp:Panel></td></tr>
            <tr><td><asp:CheckBox ID="rd11" runat="server" Text="联营扣率" /></td><td><asp:TextBox ID="txtSupcustRate" runat="server" /></td></tr>
            <tr><td><asp:CheckBox ID="rdRateType" runat="server" Text="提成" /></td>
                <td><asp:DropDownList ID="ddlListDpfmType" runat="server"><asp:ListItem Text="按比例" Value="0" /><asp:ListItem Text="按金额" Value="1" /></asp:DropDownList>
                    <asp:TextBox ID="txtRate" runat="server" Width="80px" /></td></tr>
            <tr><td><asp:CheckBox ID="rd9" runat="server" Text="到期预警提醒（天）" /></td>
                <td>一级 <asp:TextBox ID="txtFirst_remind" runat="server" Width="50px" /> 二级 <asp:TextBox ID="txtSecond_remind" runat="server" Width="50px" /> 三级 <asp:TextBox ID="txtThird_remind" runat="server" Width="50px" /></td></tr>
        </table>
        <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
        <asp:Button ID="Button2" runat="server" Text="关闭" OnClientClick="window.close();return false;" />
        <asp:TextBox ID="hidItem_No" runat="server" style="display: none" />
    </div>
</asp:Content>
