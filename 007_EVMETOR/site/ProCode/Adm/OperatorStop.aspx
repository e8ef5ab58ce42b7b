<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Adm_OperatorStop" MasterPageFile="~/MasterPage.master" Title="在线操作员" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControlNew" TagPrefix="evm2" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        // Forcing off needs a connection chosen in the list: a click on a row puts its session and operator, tab
        // separated, into hidFlowId.
        function RunCheckDelectLog(hidId) {
            if (document.getElementById(hidId).value == '') {
                alert('请先选择要踢出的连接！');
                return false;
            }
            return confirm('确定踢出选中的连接吗？');
        }
        function Wait() { }
        document.addEventListener('click', function (e) {
            var row = e.target.closest ? e.target.closest('tr') : null;
            var table = row ? row.closest('table') : null;
            var cells = row ? row.getElementsByTagName('td') : [];
            if (!table || !/gvRpt$/.test(table.id) || cells.length < 3) return;
            document.getElementById('<%= hidFlowId.ClientID %>').value = cells[1].innerText.trim() + '\t' + cells[2].innerText.trim();
            var rows = table.getElementsByTagName('tr');
            for (var i = 0; i < rows.length; i++) rows[i].style.background = rows[i] == row ? '#cde' : '';
        });
    </script>
    <div id="divQuery">
        操作员 <uc1:UCBaseCode ID="txtOperId" runat="server" UCBaseType="User" />
        计算机 <asp:TextBox ID="txtComputer" runat="server" />
        <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
        <asp:Button ID="btnDelect" runat="server" Text="踢出" OnClick="btnDelect_Click" />
        <asp:TextBox ID="hidFlowId" runat="server" style="display:none" />
    </div>
    <evm2:GridViewEx ID="gvRpt" runat="server" OnBindData="gvRpt_Bind" AllowPaging="true" PageSize="20" AllowSorting="true">
        <Columns>
            <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="序号" />
            <evm:BoundFieldEx DataField="oper_guid" ColName="oper_guid" HeaderText="会话" />
            <evm:BoundFieldEx DataField="oper_id" ColName="oper_id" HeaderText="操作员" SortExpression="oper_id" />
            <evm:BoundFieldEx DataField="oper_name" ColName="oper_name" HeaderText="操作员名称" />
            <evm:BoundFieldEx DataField="branch_no" ColName="branch_no" HeaderText="机构" SortExpression="branch_no" />
            <evm:BoundFieldEx DataField="branch_name" ColName="branch_name" HeaderText="机构名称" />
            <evm:BoundFieldEx DataField="ip_addr" ColName="ip_addr" HeaderText="计算机" SortExpression="ip_addr" />
            <evm:BoundFieldEx DataField="login_time" ColName="login_time" HeaderText="登录时间" GlobalFormat="DateTime" SortExpression="login_time" />
        </Columns>
    </evm2:GridViewEx>
</asp:Content>
