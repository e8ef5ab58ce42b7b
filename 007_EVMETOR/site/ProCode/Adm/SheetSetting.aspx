<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Adm_SheetSetting" MasterPageFile="~/ProCode/SettingPage.Master" Title="单据设置" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CPHSettingDetail" runat="server">
<asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
<div id="divQuery">
<table class="setting">
    <tr><td>单据自动保存</td><td><asp:RadioButton ID="rdoSheetAutoSaveY" runat="server" GroupName="rdoSheetAutoSave" Text="启用" Checked="true" /> <asp:RadioButton ID="rdoSheetAutoSaveN" runat="server" GroupName="rdoSheetAutoSave" Text="不启用" /></td></tr>
    <tr><td>单据审核后才能打印</td><td><asp:RadioButton ID="rdoSheetPrintY" runat="server" GroupName="rdoSheetPrint" Text="启用" /> <asp:RadioButton ID="rdoSheetPrintN" runat="server" GroupName="rdoSheetPrint" Text="不启用" Checked="true" /></td></tr>
    <tr><td>单据保存后提示审核</td><td><asp:RadioButton ID="rdoSheetApproveY" runat="server" GroupName="rdoSheetApprove" Text="启用" Checked="true" /> <asp:RadioButton ID="rdoSheetApproveN" runat="server" GroupName="rdoSheetApprove" Text="不启用" /></td></tr>
    <tr><td>单据模板(除模板1外)打印门店(仓库)名称</td><td><asp:RadioButton ID="rdoSheetTitleY" runat="server" GroupName="rdoSheetTitle" Text="启用" /> <asp:RadioButton ID="rdoSheetTitleN" runat="server" GroupName="rdoSheetTitle" Text="不启用" Checked="true" /></td></tr>
    <tr><td>开单界面显示金额数量合计</td><td><asp:RadioButton ID="rdoQtyAmtY" runat="server" GroupName="rdoQtyAmt" Text="启用" /> <asp:RadioButton ID="rdoQtyAmtN" runat="server" GroupName="rdoQtyAmt" Text="不启用" Checked="true" /></td></tr>
    <tr><td>单据自定义打印明细字体大小</td><td><asp:TextBox ID="txtFontSize" runat="server" /></td></tr>
    <tr><td>POS小票打印纸张</td><td><asp:RadioButton ID="rdoPOSPrintPage58" runat="server" GroupName="rdoPOSPrintPage" Text="58mm" Checked="true" AutoPostBack="true" OnCheckedChanged="rdoPOSPrintPage58_CheckedChanged" /> <asp:RadioButton ID="rdoPOSPrintPage80" runat="server" GroupName="rdoPOSPrintPage" Text="80mm" AutoPostBack="true" OnCheckedChanged="rdoPOSPrintPage80_CheckedChanged" /></td></tr>
    <tr><td>POS小票打印方式</td><td><asp:RadioButton ID="TDPOSPrintModeY" runat="server" GroupName="TDPOSPrintMode" Text="驱动打印" /> <asp:RadioButton ID="TDPOSPrintModeN" runat="server" GroupName="TDPOSPrintMode" Text="网络打印" Checked="true" /></td></tr>
    <tr><td>扫码枪录入成功后光标跳到下一格</td><td><asp:RadioButton ID="rdoEnterAsDownY" runat="server" GroupName="rdoEnterAsDown" Text="启用" /> <asp:RadioButton ID="rdoEnterAsDownN" runat="server" GroupName="rdoEnterAsDown" Text="不启用" Checked="true" /></td></tr>
</table>
<div class="buttons">
    <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
    <asp:Button ID="btnDefault" runat="server" Text="还原默认" OnClick="btnDefault_Click" />
    <asp:Button ID="Button2" runat="server" Text="关闭" OnClientClick="window.close();return false;" />
</div>
<asp:TextBox ID="hidDescription" runat="server" style="display:none" /><asp:TextBox ID="hidModifyValue" runat="server" style="display:none" />
</div>
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
