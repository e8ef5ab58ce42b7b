<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Adm_macApproval" MasterPageFile="~/MasterPage.master" Title="电脑审批" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        // A click on a computer's row chooses it (its identifier is in the row's check box) and lists its users.
        document.addEventListener('click', function (e) {
            var row = e.target.closest ? e.target.closest('tr') : null;
            var table = row ? row.closest('table') : null;
            if (!table || !/gvMac$/.test(table.id) || e.target.tagName == 'INPUT') return;
            var box = row.querySelector('input[type=checkbox]');
            if (!box) return;
            document.getElementById('<%= hidSelectedMac.ClientID %>').value = box.value;
            document.getElementById('<%= btnGvUserBind.ClientID %>').click();
        });
        // The users to add, comma separated, go to hidUsers.
        function SetUsers() {
            var users = document.getElementById('txtUsers').value;
            if (document.getElementById('<%= hidSelectedMac.ClientID %>').value == '' || users == '') { alert('请先选择计算机并输入操作员！'); return false; }
            document.getElementById('<%= hidUsers.ClientID %>').value = users;
            return true;
        }
    </script>
    <div id="divQuery">
        <asp:TextBox ID="txtKeyword" runat="server" Width="280" placeholder="关键字可输入计算机名、计算机标识进行查询" />
        <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
        <asp:Button ID="btnPass" runat="server" Text="审核" OnClick="btnPass_Click" />
        <asp:Button ID="btnStop" runat="server" Text="停用" OnClick="btnStop_Click" />
        <asp:Button ID="btnDel" runat="server" Text="删除" OnClick="btnDel_Click" OnClientClick="return confirm('确定删除选中的计算机吗？');" />
        <asp:Button ID="btnSave" runat="server" Text="保存备注" OnClick="btnSave_Click" />
        <asp:HiddenField ID="hidSelectedMac" runat="server" />
        <asp:HiddenField ID="hidUsers" runat="server" />
        <asp:Button ID="btnGvUserBind" runat="server" OnClick="btnGvUserBind_Click" style="display:none" />
    </div>
    <evm:GridViewEx ID="gvMac" runat="server" OnBindData="gvMac_Bind" OnRowDataBound="gvMac_RowDataBound" OnCellEdit="gvMac_CellEdit" IsEidt="true" AllowPaging="true" PageSize="20" AllowSorting="true">
        <Columns>
            <evm:TemplateFieldEx HeaderText="选择">
                <ItemTemplate><input type="checkbox" id="chkMacGrant" runat="server" value='<%# Eval("mac_addr") %>' /></ItemTemplate>
            </evm:TemplateFieldEx>
            <evm:BoundFieldEx DataField="mac_name" ColName="mac_name" HeaderText="计算机名" ReadOnly="true" SortExpression="mac_name" />
            <evm:BoundFieldEx DataField="mac_addr" ColName="mac_addr" HeaderText="计算机标识" ReadOnly="true" SortExpression="mac_addr" />
            <evm:BoundFieldEx DataField="approve_state" ColName="approve_state" HeaderText="状态" ReadOnly="true" />
            <evm:EditClickReadonlyCellField DataField="branch_no" ColName="branch_no" HeaderText="机构" />
            <evm:BoundFieldEx DataField="branch_name" ColName="branch_name" HeaderText="机构名称" ReadOnly="true" />
            <evm:EditCellField DataField="remark" ColName="remark" HeaderText="备注" ByteCount="100" />
        </Columns>
    </evm:GridViewEx>
    <h4>可登录的操作员</h4>
    <div>
        操作员编码（逗号分隔）<input type="text" id="txtUsers" />
        <asp:Button ID="btnAddUser" runat="server" Text="添加" OnClick="btnAddUser_Click" OnClientClick="return SetUsers();" />
        <asp:Button ID="btnRemove" runat="server" Text="移除" OnClick="btnRemove_Click" />
    </div>
    <evm:GridViewEx ID="gvUsers" runat="server" OnBindData="gvUsers_Bind" AllowPaging="true" PageSize="20">
        <Columns>
            <evm:TemplateFieldEx HeaderText="选择">
                <ItemTemplate><input type="checkbox" id="chkUser" runat="server" value='<%# Eval("oper_id") %>' /></ItemTemplate>
            </evm:TemplateFieldEx>
            <evm:BoundFieldEx DataField="oper_id" ColName="oper_id" HeaderText="操作员" />
            <evm:BoundFieldEx DataField="oper_name" ColName="oper_name" HeaderText="操作员名称" />
        </Columns>
    </evm:GridViewEx>
</asp:Content>
