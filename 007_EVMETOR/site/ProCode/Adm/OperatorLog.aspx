<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Adm_OperatorLog" MasterPageFile="~/MasterPage.master" Title="操作日志" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<%@ Register Src="~/Controls/UCTime.ascx" TagName="UCTime" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        // Delete needs a row chosen in the list (a click on a row puts its flow_id into hidFlowId).
        function RunCheckDelectLog(hidId) {
            if (document.getElementById(hidId).value == '') {
                alert('请先选择要删除的日志！');
                return false;
            }
            return confirm('确定删除选中的日志吗？');
        }
        document.addEventListener('click', function (e) {
            var row = e.target.closest ? e.target.closest('tr') : null;
            var table = row ? row.closest('table') : null;
            if (!table || !/gvRpt$/.test(table.id) || row.getElementsByTagName('td').length < 2) return;
            document.getElementById('<%= hidFlowId.ClientID %>').value = row.getElementsByTagName('td')[1].innerText.trim();
            var rows = table.getElementsByTagName('tr');
            for (var i = 0; i < rows.length; i++) rows[i].style.background = rows[i] == row ? '#cde' : '';
        });
    </script>
    <div id="divQuery">
        <table>
            <tr>
                <td>操作员</td>
                <td><uc1:UCBaseCode ID="txtOperId" runat="server" UCBaseType="User" /></td>
                <td>机构</td>
                <td><uc1:UCBaseCode ID="txtBranch" runat="server" UCBaseType="Branch" /></td>
                <td>操作时间</td>
                <td><uc1:UCTime ID="ucDate" runat="server" /></td>
            </tr>
            <tr>
                <td>关键字</td>
                <td><asp:TextBox ID="txtTranNo" runat="server" /></td>
                <td>内容</td>
                <td><asp:TextBox ID="txtMemo" runat="server" /></td>
                <td colspan="2">
                    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
                    <asp:Button ID="btnDelect" runat="server" Text="删除" OnClick="btnDelect_Click" />
                    <asp:Button ID="btnPrint" runat="server" Text="打印" OnClick="btnPrint_Click" />
                    <asp:Button ID="btnSet" runat="server" Text="列设置" OnClick="btnSet_Click" />
                    <asp:TextBox ID="hidFlowId" runat="server" style="display:none" />
                </td>
            </tr>
        </table>
    </div>
    <div id="div_RootHeader"></div>
    <evm:GridViewEx ID="gvRpt" runat="server" OnBindData="gvRpt_Bind" AllowPaging="true" PageSize="20" AllowSorting="true">
        <Columns>
            <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="序号" />
            <evm:BoundFieldEx DataField="flow_id" ColName="flow_id" HeaderText="流水号" SortExpression="flow_id" />
            <evm:BoundFieldEx DataField="oper_id" ColName="oper_id" HeaderText="操作员" SortExpression="oper_id" />
            <evm:BoundFieldEx DataField="oper_name" ColName="oper_name" HeaderText="操作员名称" />
            <evm:BoundFieldEx DataField="branch_no" ColName="branch_no" HeaderText="机构" SortExpression="branch_no" />
            <evm:BoundFieldEx DataField="branch_name" ColName="branch_name" HeaderText="机构名称" />
            <evm:BoundFieldEx DataField="oper_date" ColName="oper_date" HeaderText="操作时间" GlobalFormat="DateTime" SortExpression="oper_date" />
            <evm:BoundFieldEx DataField="oper_module" ColName="oper_module" HeaderText="模块" SortExpression="oper_module" />
            <evm:BoundFieldEx DataField="oper_type" ColName="oper_type" HeaderText="操作类型" />
            <evm:BoundFieldEx DataField="oper_value" ColName="oper_value" HeaderText="操作对象" SortExpression="oper_value" />
            <evm:BoundFieldEx DataField="oper_memo" ColName="oper_memo" HeaderText="内容" />
            <evm:BoundFieldEx DataField="table_name" ColName="table_name" HeaderText="表名" />
        </Columns>
    </evm:GridViewEx>
</asp:Content>
