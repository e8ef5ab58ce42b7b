<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_STM_StockSetting" MasterPageFile="~/ProCode/SettingPage.Master" Title="库存设置" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CPHSettingDetail" runat="server">
<asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
<div id="divQuery">
<table class="setting">
    <tr><td>商品出库时，库存量不足时提示</td><td><asp:RadioButton ID="rdoStoreY" runat="server" GroupName="rdoStore" Text="启用" AutoPostBack="true" OnCheckedChanged="rdoStoreY_CheckedChanged" /> <asp:RadioButton ID="rdoStoreN" runat="server" GroupName="rdoStore" Text="不启用" AutoPostBack="true" OnCheckedChanged="rdoStoreN_CheckedChanged" /> <asp:RadioButton ID="rdoTips1" runat="server" GroupName="rdoTips" Text="提示并允许出库" Checked="true" AutoPostBack="true" OnCheckedChanged="rdoTips1_CheckedChanged" /> <asp:RadioButton ID="rdoTips2" runat="server" GroupName="rdoTips" Text="提示并不允许出库" AutoPostBack="true" OnCheckedChanged="rdoTips2_CheckedChanged" /> <asp:CheckBox ID="cbxTips" runat="server" Text="只对总部生效" /></td></tr>
    <tr><td>总部可以为下属门店做盘点，转仓</td><td><asp:RadioButton ID="rdoPDorZCbyHeadY" runat="server" GroupName="rdoPDorZCbyHead" Text="启用" /> <asp:RadioButton ID="rdoPDorZCbyHeadN" runat="server" GroupName="rdoPDorZCbyHead" Text="不启用" /></td></tr>
    <tr><td>允许分店查询其他分店库存</td><td><asp:RadioButton ID="rdoStockQueryY" runat="server" GroupName="rdoStockQuery" Text="启用" /> <asp:RadioButton ID="rdoStockQueryN" runat="server" GroupName="rdoStockQuery" Text="不启用" /></td></tr>
    <tr><td>横排报表横排列部分数量为0时显示空</td><td><asp:RadioButton ID="rodIsZeroShowEmptyY" runat="server" GroupName="rodIsZeroShowEmpty" Text="启用" /> <asp:RadioButton ID="rodIsZeroShowEmptyN" runat="server" GroupName="rodIsZeroShowEmpty" Text="不启用" /></td></tr>
    <tr><td>销售汇总和库存查询支持多类别多品牌查询</td><td><asp:RadioButton ID="rodMulSelY" runat="server" GroupName="rodMulSel" Text="启用" /> <asp:RadioButton ID="rodMulSelN" runat="server" GroupName="rodMulSel" Text="不启用" /></td></tr>
    <tr><td>库存尺码横排报表按简洁模式显示</td><td><asp:RadioButton ID="rodRptStockQueryBarcodeHorizontalY" runat="server" GroupName="rodRptStockQueryBarcodeHorizontal" Text="启用" /> <asp:RadioButton ID="rodRptStockQueryBarcodeHorizontalN" runat="server" GroupName="rodRptStockQueryBarcodeHorizontal" Text="不启用" /></td></tr>
    <tr><td>存货盘点单允许输负数</td><td><asp:RadioButton ID="rodCRSheetNegativeY" runat="server" GroupName="rodCRSheetNegative" Text="启用" /> <asp:RadioButton ID="rodCRSheetNegativeN" runat="server" GroupName="rodCRSheetNegative" Text="不启用" /></td></tr>
    <tr><td>存货盘点单允许重复录入款号和子码</td><td><asp:RadioButton ID="rodCRSheetRepeatY" runat="server" GroupName="rodCRSheetRepeat" Text="启用" /> <asp:RadioButton ID="rodCRSheetRepeatN" runat="server" GroupName="rodCRSheetRepeat" Text="不启用" /></td></tr>
    <tr><td>盘点差异单审核时从后端检索数据</td><td><asp:RadioButton ID="rodGetPDDetailsFromDBY" runat="server" GroupName="rodGetPDDetailsFromDB" Text="启用" /> <asp:RadioButton ID="rodGetPDDetailsFromDBN" runat="server" GroupName="rodGetPDDetailsFromDB" Text="不启用" /></td></tr>
    <tr><td>预盘单只允许引用一次</td><td><asp:RadioButton ID="rdoYPOneRefY" runat="server" GroupName="rdoYPOneRef" Text="启用" /> <asp:RadioButton ID="rdoYPOneRefN" runat="server" GroupName="rdoYPOneRef" Text="不启用" /> <asp:TextBox ID="hidDescription" runat="server" style="display:none" /> <asp:TextBox ID="hidModifyValue" runat="server" style="display:none" /></td></tr>
</table>
<div class="buttons">
    <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
    <asp:Button ID="btnDefault" runat="server" Text="还原默认" OnClick="btnDefault_Click" />
    <asp:Button ID="Button2" runat="server" Text="关闭" OnClientClick="window.close();return false;" />
</div>
</div>
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
