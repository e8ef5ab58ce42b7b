<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Rpt_AddTarget" MasterPageFile="~/MasterPage.master" Title="销售目标" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<%@ Register Src="~/Controls/UCBranchNo.ascx" TagName="UCBranchNo" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        // The year or month picked or typed in txtYearMonth is what the save reads (hidYearMonth).
        function setYearMonthText() {
            document.getElementById('<%= hidYearMonth.ClientID %>').value = document.getElementById('<%= txtYearMonth.ClientID %>').value;
        }
        if (typeof WdatePicker == 'undefined') { var WdatePicker = function () { }; }
    </script>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <asp:HiddenField ID="HAction" runat="server" />
            <asp:HiddenField ID="Hyearmonth" runat="server" />
            <asp:HiddenField ID="Hcodeid" runat="server" />
            <asp:HiddenField ID="Htimetype" runat="server" />
            <asp:HiddenField ID="Hplantype" runat="server" />
            <asp:HiddenField ID="Htargettype" runat="server" />
            <table>
                <tr id="trBranch" runat="server">
                    <td><asp:Label ID="lblBranchNO" runat="server" Text="分店" /></td>
                    <td><uc1:UCBranchNo ID="txtBranchNO" runat="server" /></td>
                </tr>
                <tr id="trWarehouse" runat="server">
                    <td><asp:Label ID="lblWarehouse" runat="server" Text="仓库" /></td>
                    <td><uc1:UCBranchNo ID="txtWarehouse" runat="server" /></td>
                </tr>
                <tr id="trCls" runat="server">
                    <td><asp:Label ID="Label1" runat="server" Text="类别" /></td>
                    <td><uc1:UCBaseCode ID="txtCls" runat="server" UCBaseType="ItemClass" /></td>
                </tr>
                <tr id="trBrand" runat="server">
                    <td><asp:Label ID="Label2" runat="server" Text="品牌" /></td>
                    <td><uc1:UCBaseCode ID="txtBrand" runat="server" UCBaseType="Brand" /></td>
                </tr>
                <tr id="trSaleMan" runat="server">
                    <td><asp:Label ID="Label3" runat="server" Text="营业员" /></td>
                    <td><uc1:UCBaseCode ID="txtSaleMan" runat="server" UCBaseType="SaleMan" /></td>
                </tr>
                <tr id="trOperator" runat="server">
                    <td><asp:Label ID="Label4" runat="server" Text="业务员" /></td>
                    <td><uc1:UCBaseCode ID="txtOperator" runat="server" UCBaseType="User" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="Label5" runat="server" Text="期间" /></td>
                    <td>
                        <asp:RadioButton ID="radYear" runat="server" GroupName="timetype" Text="年" AutoPostBack="true" OnCheckedChanged="radYear_CheckedChanged" />
                        <asp:RadioButton ID="radMonth" runat="server" GroupName="timetype" Text="月" AutoPostBack="true" OnCheckedChanged="radYear_CheckedChanged" />
                    </td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblYearMonth" runat="server" Text="年/月" /></td>
                    <td><asp:TextBox ID="txtYearMonth" runat="server" onchange="setYearMonthText()" /><asp:HiddenField ID="hidYearMonth" runat="server" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblAim" runat="server" Text="销售目标" /></td>
                    <td><asp:TextBox ID="txtSaleAmt" runat="server" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="Label6" runat="server" Text="毛利目标" /></td>
                    <td><asp:TextBox ID="txtProfitAmt" runat="server" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lbMemo" runat="server" Text="备注" /></td>
                    <td><asp:TextBox ID="txtMemo" runat="server" TextMode="MultiLine" /></td>
                </tr>
            </table>
            <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
            <asp:Button ID="btnCancel" runat="server" Text="取消" OnClick="btnCancel_Click" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
