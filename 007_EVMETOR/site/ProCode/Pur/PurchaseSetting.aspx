<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Pur_PurchaseSetting" MasterPageFile="~/ProCode/SettingPage.Master" Title="采购设置" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CPHSettingDetail" runat="server">
<div id="divQuery">
<table class="setting">
    <tr><td>自动生成供应商编码（编码位数/顺序号步长/前缀）</td><td><asp:RadioButton ID="rdoSupNoY" runat="server" GroupName="rdoSupNo" Text="启用" AutoPostBack="true" OnCheckedChanged="rdoSupNoY_CheckedChanged" /> <asp:RadioButton ID="rdoSupNoN" runat="server" GroupName="rdoSupNo" Text="不启用" AutoPostBack="true" OnCheckedChanged="rdoSupNoN_CheckedChanged" /> <asp:TextBox ID="txtSubNo" runat="server" /> <asp:TextBox ID="txtSubNum" runat="server" /> <asp:DropDownList ID="ddlPris" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPris_SelectedIndexChanged"><asp:ListItem Value="0" Text="固定编码" /><asp:ListItem Value="1" Text="区域编码" /></asp:DropDownList> <div id="divSub1" runat="server"><asp:TextBox ID="txtPreNum1" runat="server" /></div> <div id="divSub2" runat="server"><asp:TextBox ID="txtPreNum2" runat="server" /></div></td></tr>
    <tr><td>供应商名称不能重复</td><td><asp:RadioButton ID="rdoSupplierNameY" runat="server" GroupName="rdoSupplierName" Text="启用" /> <asp:RadioButton ID="rdoSupplierNameN" runat="server" GroupName="rdoSupplierName" Text="不启用" /></td></tr>
    <tr><td>采购订单有效天数</td><td><asp:TextBox ID="txtSheetDate" runat="server" /></td></tr>
    <tr><td>采购单据优先按供应商选择商品</td><td><asp:RadioButton ID="rdoGetItemsFirstBySupplyY" runat="server" GroupName="rdoGetItemsFirstBySupply" Text="启用" /> <asp:RadioButton ID="rdoGetItemsFirstBySupplyN" runat="server" GroupName="rdoGetItemsFirstBySupply" Text="不启用" /></td></tr>
    <tr><td>按主供应商选择商品</td><td><asp:RadioButton ID="rdoMainSupperY" runat="server" GroupName="rdoMainSupper" Text="启用" /> <asp:RadioButton ID="rdoMainSupperN" runat="server" GroupName="rdoMainSupper" Text="不启用" /></td></tr>
    <tr><td>采购建档天数内的商品</td><td><asp:TextBox ID="txtBuildDays" runat="server" /></td></tr>
    <tr><td>按采购订单收货</td><td><asp:RadioButton ID="rdoSheetPurY" runat="server" GroupName="rdoSheetPur" Text="启用" /> <asp:RadioButton ID="rdoSheetPurN" runat="server" GroupName="rdoSheetPur" Text="不启用" /></td></tr>
    <tr><td>采购订单只允许入库一次</td><td><asp:RadioButton ID="rdoInOnlyOneY" runat="server" GroupName="rdoInOnlyOne" Text="启用" /> <asp:RadioButton ID="rdoInOnlyOneN" runat="server" GroupName="rdoInOnlyOne" Text="不启用" /></td></tr>
    <tr><td>按单收货实际入库数量不能大于订单数量</td><td><asp:RadioButton ID="rdoInSheetY" runat="server" GroupName="rdoInSheet" Text="启用" /> <asp:RadioButton ID="rdoInSheetN" runat="server" GroupName="rdoInSheet" Text="不启用" /></td></tr>
    <tr><td>收货数量超过订单数量时不允许入库</td><td><asp:RadioButton ID="rdoInStockByOrderY" runat="server" GroupName="rdoInStockByOrder" Text="启用" /> <asp:RadioButton ID="rdoInStockByOrderN" runat="server" GroupName="rdoInStockByOrder" Text="不启用" /></td></tr>
    <tr><td>按供应商选单</td><td><asp:RadioButton ID="rdoSelOrderBySupY" runat="server" GroupName="rdoSelOrderBySup" Text="启用" /> <asp:RadioButton ID="rdoSelOrderBySupN" runat="server" GroupName="rdoSelOrderBySup" Text="不启用" /></td></tr>
    <tr><td>按采购收货单退货</td><td><asp:RadioButton ID="rdoSheetExitY" runat="server" GroupName="rdoSheetExit" Text="启用" /> <asp:RadioButton ID="rdoSheetExitN" runat="server" GroupName="rdoSheetExit" Text="不启用" /></td></tr>
    <tr><td>按单退货时不能多次引用原始单据</td><td><asp:RadioButton ID="rdoSheetReturnY" runat="server" GroupName="rdoSheetReturn" Text="启用" /> <asp:RadioButton ID="rdoSheetReturnN" runat="server" GroupName="rdoSheetReturn" Text="不启用" /></td></tr>
    <tr><td>按单退货实际退货数量不能大于通知单数量</td><td><asp:RadioButton ID="rdoRoQtyLimitY" runat="server" GroupName="rdoRoQtyLimit" Text="启用" /> <asp:RadioButton ID="rdoRoQtyLimitN" runat="server" GroupName="rdoRoQtyLimit" Text="不启用" /></td></tr>
    <tr><td>退货价低于成本价时提示</td><td><asp:RadioButton ID="rdoPrice1Y" runat="server" GroupName="rdoPrice1" Text="启用" /> <asp:RadioButton ID="rdoPrice1N" runat="server" GroupName="rdoPrice1" Text="不启用" /></td></tr>
    <tr><td>进价高于成本价时提示</td><td><asp:RadioButton ID="rdoPrice2Y" runat="server" GroupName="rdoPrice2" Text="启用" /> <asp:RadioButton ID="rdoPrice2N" runat="server" GroupName="rdoPrice2" Text="不启用" /></td></tr>
    <tr><td>采购订单、收货单单价高于成本价时不允许做单</td><td><asp:RadioButton ID="rdoPurCostSaveY" runat="server" GroupName="rdoPurCostSave" Text="启用" /> <asp:RadioButton ID="rdoPurCostSaveN" runat="server" GroupName="rdoPurCostSave" Text="不启用" /></td></tr>
    <tr><td>进价高于商品档案进价时提示</td><td><asp:RadioButton ID="rdoItemPriceY" runat="server" GroupName="rdoItemPrice" Text="启用" /> <asp:RadioButton ID="rdoItemPriceN" runat="server" GroupName="rdoItemPrice" Text="不启用" /></td></tr>
    <tr><td>采购订单、收货单单价高于商品档案进价时不允许做单</td><td><asp:RadioButton ID="rdoPurInpSaveY" runat="server" GroupName="rdoPurInpSave" Text="启用" /> <asp:RadioButton ID="rdoPurInpSaveN" runat="server" GroupName="rdoPurInpSave" Text="不启用" /></td></tr>
    <tr><td>收货单按数量与总价自动计算单价</td><td><asp:RadioButton ID="rdoNum1Y" runat="server" GroupName="rdoNum1" Text="启用" /> <asp:RadioButton ID="rdoNum1N" runat="server" GroupName="rdoNum1" Text="不启用" /></td></tr>
    <tr><td>采购收货允许0进价商品入库</td><td><asp:RadioButton ID="rdoInPrice0Y" runat="server" GroupName="rdoInPrice0" Text="启用" /> <asp:RadioButton ID="rdoInPrice0N" runat="server" GroupName="rdoInPrice0" Text="不启用" /></td></tr>
    <tr><td>收货审核后更新商品档案进价</td><td><asp:RadioButton ID="rdoPrice0Y" runat="server" GroupName="rdoPrice0" Text="启用" /> <asp:RadioButton ID="rdoPrice0N" runat="server" GroupName="rdoPrice0" Text="不启用" /></td></tr>
    <tr><td>收货审核后，自动更新商品主供应商</td><td><asp:RadioButton ID="rdozidongSupY" runat="server" GroupName="rdozidongSup" Text="启用" /> <asp:RadioButton ID="rdozidongSupN" runat="server" GroupName="rdozidongSup" Text="不启用" /></td></tr>
    <tr><td>总部可直接为门店采购收货退货</td><td><asp:RadioButton ID="rdoPurInOutY" runat="server" GroupName="rdoPurInOut" Text="启用" /> <asp:RadioButton ID="rdoPurInOutN" runat="server" GroupName="rdoPurInOut" Text="不启用" /></td></tr>
    <tr><td>审核后自动生成单据</td><td><asp:RadioButton ID="rdoGenSheetY" runat="server" GroupName="rdoGenSheet" Text="启用" /> <asp:RadioButton ID="rdoGenSheetN" runat="server" GroupName="rdoGenSheet" Text="不启用" /></td></tr>
    <tr><td>采购单据录入税率</td><td><asp:RadioButton ID="rdoPurTaxInputY" runat="server" GroupName="rdoPurTaxInput" Text="启用" /> <asp:RadioButton ID="rdoPurTaxInputN" runat="server" GroupName="rdoPurTaxInput" Text="不启用" /></td></tr>
</table>
<div class="buttons">
    <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
    <asp:Button ID="btnDefault" runat="server" Text="还原默认" OnClick="btnDefault_Click" />
    <asp:Button ID="Button2" runat="server" Text="关闭" OnClientClick="window.close();return false;" />
</div>
</div>
</asp:Content>
