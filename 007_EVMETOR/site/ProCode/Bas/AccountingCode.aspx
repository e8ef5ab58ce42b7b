<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Bas_AccountingCode" MasterPageFile="~/MasterPage.master" Title="收支代码" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        // The edit form (divForm) of a new or changed code.
        function OpenFrom() { document.getElementById('divForm').style.display = 'block'; }
        function CloseFrom() { document.getElementById('divForm').style.display = 'none'; }
        // Modify and delete act on the code chosen in the list.
        function RunCheck(hidId) {
            if (document.getElementById(hidId).value == '') {
                alert('请先选择账务代码！');
                return false;
            }
            return true;
        }
        function SaveCheck() {
            if (document.getElementById('<%= txtPayName.ClientID %>').value.replace(/\s/g, '') == '') {
                alert('请输入账务代码名称！');
                return false;
            }
            return true;
        }
        // A click on a row of the list chooses its code (modify and delete act on it).
        document.addEventListener('click', function (e) {
            var row = e.target.closest ? e.target.closest('tr') : null;
            var table = row ? row.closest('table') : null;
            if (!table || !/gvItemFabric$/.test(table.id) || row.getElementsByTagName('td').length < 2) return;
            document.getElementById('<%= hidClsNo.ClientID %>').value = row.getElementsByTagName('td')[1].innerText.trim();
            var rows = table.getElementsByTagName('tr');
            for (var i = 0; i < rows.length; i++) rows[i].style.background = rows[i] == row ? '#cde' : '';
        });
        function Print() {
            window.open('<%= ResolveUrl("~/RdlcDoc/ReportShow.aspx") %>?ReportName=AccountingCode&menuId='
                + encodeURIComponent('<%= HttpUtility.JavaScriptStringEncode(Request.QueryString["menuId"] ?? "") %>'), 'newwindow', 'resizable=yes,scrollbars=yes');
        }
    </script>
    <div id="divQuery">
        <asp:Button ID="btnInsert" runat="server" Text="新增" OnClick="btnInsert_Click" />
        <asp:Button ID="btnModify" runat="server" Text="修改" OnClick="btnModify_Click" />
        <asp:Button ID="btnDelete" runat="server" Text="删除" OnClick="btnDelete_Click" />
        <asp:Button ID="btnPrint" runat="server" Text="打印" OnClick="btnPrint_Click" />
        <asp:Button ID="btnSet" runat="server" Text="列设置" OnClick="btnSet_Click" />
        <asp:Button ID="btnRefresh" runat="server" OnClick="btnRefresh_Click" style="display: none" />
    </div>
    <table style="width: 100%">
        <tr>
            <td style="width: 200px; vertical-align: top">
                <asp:TreeView ID="TVItemType" runat="server" OnSelectedNodeChanged="TVItemType_SelectedNodeChanged" />
            </td>
            <td style="vertical-align: top">
                <div id="div_RootHeader"></div>
                <div id="SheetDetailDiv">
                    <evm:GridViewEx ID="gvItemFabric" runat="server" AllowPaging="true" PageSize="20" AllowSorting="true"
                        OnBindData="gvItemFabric_Bind" OnRowDataBound="gvItemFabric_RowDataBound">
                        <Columns>
                            <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="行号" />
                            <evm:HyperLinkFieldEx DataTextField="pay_way" ColName="pay_way" HeaderText="编码" SortExpression="pay_way" />
                            <evm:BoundFieldEx DataField="pay_name" ColName="pay_name" HeaderText="名称" SortExpression="pay_name" />
                            <evm:BoundFieldEx DataField="rate" ColName="rate" HeaderText="汇率" GlobalFormat="Rate" />
                            <evm:BoundFieldEx DataField="jf_flag_name" ColName="jf_flag_name" HeaderText="是否积分" />
                            <evm:BoundFieldEx DataField="acc_flag" ColName="acc_flag" HeaderText="状态" />
                            <evm:BoundFieldEx DataField="open_drawer_flag" ColName="open_drawer_flag" HeaderText="开钱箱" />
                            <evm:BoundFieldEx DataField="pay_memo" ColName="pay_memo" HeaderText="备注" />
                        </Columns>
                    </evm:GridViewEx>
                </div>
            </td>
        </tr>
    </table>
    <asp:TextBox ID="hidClsNo" runat="server" style="display: none" />
    <asp:HiddenField ID="hidPayType" runat="server" />
    <div id="divForm" style="display: none">
        <table>
            <tr><td>代码类型</td><td><asp:Label ID="lbItemCls" runat="server" /></td></tr>
            <tr><td>编码</td><td><asp:TextBox ID="txtPayWay" runat="server" /></td></tr>
            <tr><td>名称</td><td><asp:TextBox ID="txtPayName" runat="server" /></td></tr>
            <tr><td>汇率</td><td><asp:TextBox ID="txt_rate" runat="server" Text="1.00" /></td></tr>
            <tr id="trJf" runat="server">
                <td><asp:CheckBox ID="cbxJf_flag" runat="server" Text="积分" Checked="true" /></td>
                <td id="tdAcc_flag" runat="server"><asp:CheckBox ID="cbxAcc_Flag" runat="server" Text="启用" Checked="true" /></td>
            </tr>
            <tr id="trOpenDrawerFlag" runat="server">
                <td colspan="2"><asp:CheckBox ID="cbxOpenDrawerFlag" runat="server" Text="开钱箱" /></td>
            </tr>
            <tr><td>备注</td><td><asp:TextBox ID="txtMemo" runat="server" /></td></tr>
            <tr>
                <td colspan="2">
                    <asp:CheckBox ID="chkInsert" runat="server" Text="连续新增" />
                    <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
                    <asp:Button ID="btnBack" runat="server" Text="返回" OnClick="btnBack_Click" />
                </td>
            </tr>
        </table>
    </div>
</asp:Content>
