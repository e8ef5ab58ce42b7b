<%@ Page Language="C#" AutoEventWireup="true" Inherits="EVMETOR.ESHOP5.Web.ProCode_Wsm_Customer" MasterPageFile="~/MasterPage.master" Title="客户" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        // Modify, copy and delete act on the 客户 chosen in the list.
        function Chosen(hidId) {
            if (document.getElementById(hidId).value == '') {
                alert('请先选择客户！');
                return false;
            }
            return true;
        }
        function RunCheck(hidId) { return Chosen(hidId) && confirm('确定删除选中的客户吗？'); }
        function ModifyCheck(hidId) { return Chosen(hidId); }
        function CopyCheckC(hidId) { return Chosen(hidId); }
        // A click on a row of the list chooses its 客户; drawn again, the list keeps that choice only while the row is shown.
        document.addEventListener('click', function (e) {
            var row = e.target.closest ? e.target.closest('tr') : null;
            var table = row ? row.closest('table') : null;
            if (!table || !/gvOrderList$/.test(table.id) || row.getElementsByTagName('td').length < 2) return;
            document.getElementById('<%= hidItemN0.ClientID %>').value = row.getElementsByTagName('td')[1].innerText.trim();
            var rows = table.getElementsByTagName('tr');
            for (var i = 0; i < rows.length; i++) rows[i].style.background = rows[i] == row ? '#cde' : '';
        });
        document.addEventListener('DOMContentLoaded', function () { KeepShownChoice('<%= hidItemN0.ClientID %>'); });
        function Print() {
            window.open('<%= ResolveUrl("~/RdlcDoc/ReportShow.aspx") %>?ReportName=Customer&menuId='
                + encodeURIComponent('<%= HttpUtility.JavaScriptStringEncode(Request.QueryString["menuId"] ?? "") %>'), 'newwindow', 'resizable=yes,scrollbars=yes');
        }
        function Export(url) { window.location.href = '<%= ResolveUrl("~/") %>' + url; }
    </script>
    <div id="divQuery">
        <button id="btnInsert" runat="server" type="button" onserverclick="btnInsert_Click">新增</button>
        <button id="btnModify" runat="server" type="button" onserverclick="btnModify_Click">修改</button>
        <button id="btnCopy" runat="server" type="button" onserverclick="btnCopy_Click">复制新增</button>
        <button id="btnDelete" runat="server" type="button" onserverclick="btnDelete_Click">删除</button>
        <button id="btnPrint" runat="server" type="button" onserverclick="btnPrint_Click">打印</button>
        <button id="btnExport" runat="server" type="button" onserverclick="btnExport_Click">导出</button>
        <button id="btnSet" runat="server" type="button" onserverclick="btnSet_Click">列设置</button>
        <button id="btnReturn" runat="server" type="button" onclick="window.close();">返回</button>
        <asp:TextBox ID="txtItemNo" runat="server" Width="360px" Text="关键字可输入编码、名称、助记码进行查询"
            onfocus="if(this.value=='关键字可输入编码、名称、助记码进行查询'){this.value='';}" />
        <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
    </div>
    <table style="width: 100%">
        <tr>
            <td style="width: 220px; vertical-align: top">
                <asp:TreeView ID="TVItemType" runat="server" OnSelectedNodeChanged="TVItem_clsno_SelectedNodeChanged" />
            </td>
            <td style="vertical-align: top">
                <div id="div_RootHeader"></div>
                <div id="SheetDetailDiv">
                    <evm:GridViewEx ID="gvOrderList" runat="server" AllowPaging="true" PageSize="20" AllowSorting="true"
                        OnBindData="gvOrderList_Bind" OnRowDataBound="gvOrderList_RowDataBound">
                        <Columns>
                            <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="行号" />
                            <evm:HyperLinkFieldEx DataTextField="supcust_no" ColName="supcust_no" HeaderText="编码" SortExpression="supcust_no" />
                            <evm:BoundFieldEx DataField="sup_name" ColName="sup_name" HeaderText="名称" SortExpression="sup_name" />
                            <evm:BoundFieldEx DataField="sub_no" ColName="sub_no" HeaderText="助记码" />
                            <evm:BoundFieldEx DataField="supcust_clsname" ColName="supcust_clsname" HeaderText="区域" SortExpression="supcust_clsno" />
                            <evm:BoundFieldEx DataField="credit_amt" ColName="credit_amt" HeaderText="信用额度" />
                            <evm:BoundFieldEx DataField="discount" ColName="discount" HeaderText="合并率" />
                            <evm:BoundFieldEx DataField="sup_man" ColName="sup_man" HeaderText="联系人" />
                            <evm:BoundFieldEx DataField="sup_tel" ColName="sup_tel" HeaderText="电话" />
                            <evm:BoundFieldEx DataField="mobile" ColName="mobile" HeaderText="手机" />
                            <evm:BoundFieldEx DataField="sup_addr" ColName="sup_addr" HeaderText="地址" />
                            <evm:BoundFieldEx DataField="branch_name" ColName="branch_name" HeaderText="所属机构" />
                            <evm:BoundFieldEx DataField="memo" ColName="memo" HeaderText="备注" />
                        </Columns>
                    </evm:GridViewEx>
                </div>
            </td>
        </tr>
    </table>
    <asp:TextBox ID="hidItemN0" runat="server" style="display: none" />
    <asp:TextBox ID="hidParentCls" runat="server" style="display: none" />
    <asp:TextBox ID="hidPageIndex" runat="server" style="display: none" />
    <asp:Button ID="btnRefresh" runat="server" OnClick="btnRefresh_Click" style="display: none" />
</asp:Content>
