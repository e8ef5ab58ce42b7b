<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Amd_PublicNotice" MasterPageFile="~/MasterPage.master" Title="公告" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        // The notices checked in the list: HFlowID holds the last one (to view), HFlowID2 all of them (to delete).
        var arrItemList = [];
        document.addEventListener('change', function (e) {
            if (e.target.name != 'chkNotice') return;
            var id = e.target.value, at = arrItemList.indexOf(id);
            if (e.target.checked && at < 0) arrItemList.push(id);
            if (!e.target.checked && at >= 0) arrItemList.splice(at, 1);
            document.getElementById('<%= HFlowID.ClientID %>').value = arrItemList.length ? arrItemList[arrItemList.length - 1] : '';
            document.getElementById('<%= HFlowID2.ClientID %>').value = arrItemList.join(',');
        });
        function RunCheck(id) { if (document.getElementById(id).value == '') { alert('请先选择一条公告！'); return false; } return true; }
        function RunCheckDel(id) { if (document.getElementById(id).value == '') { alert('请至少选择一笔，才可以删除！'); return false; } return confirm('确定删除选中的公告吗？'); }
    </script>
    <div id="divQuery">
        <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
        <asp:Button ID="btnInsert" runat="server" Text="新增" OnClick="btnInsert_Click" />
        <asp:Button ID="btnModify" runat="server" Text="查看" OnClick="btnModify_Click" />
        <asp:Button ID="btnDelete" runat="server" Text="删除" OnClick="btnDelete_Click" />
        <asp:Button ID="btnSet" runat="server" Text="列设置" OnClick="btnSet_Click" />
        <asp:Button ID="btnRefresh" runat="server" Text="刷新" OnClick="btnRefresh_Click" />
        <asp:HiddenField ID="HFlowID" runat="server" />
        <asp:HiddenField ID="HFlowID2" runat="server" />
        <asp:TextBox ID="hidTypeId" runat="server" style="display:none" />
    </div>
    <div id="div_RootHeader"></div>
    <div id="gvdiv">
        <evm:GridViewEx ID="gvJalvonor" runat="server" OnBindData="gvJalvonor_Bind" AllowPaging="true" PageSize="20" AllowSorting="true">
            <Columns>
                <evm:TemplateFieldEx HeaderText="选择">
                    <ItemTemplate><input type="checkbox" name="chkNotice" value='<%# Eval("flow_id") %>' /></ItemTemplate>
                </evm:TemplateFieldEx>
                <evm:BoundFieldEx DataField="flow_id" ColName="flow_id" HeaderText="编号" SortExpression="flow_id" />
                <evm:BoundFieldEx DataField="jalvonor_subject" ColName="jalvonor_subject" HeaderText="标题" />
                <evm:BoundFieldEx DataField="oper_id" ColName="oper_id" HeaderText="发布人" SortExpression="oper_id" />
                <evm:BoundFieldEx DataField="oper_name" ColName="oper_name" HeaderText="发布人名称" />
                <evm:BoundFieldEx DataField="from_name" ColName="from_name" HeaderText="发布机构" />
                <evm:BoundFieldEx DataField="oper_date" ColName="oper_date" HeaderText="发布时间" GlobalFormat="DateTime" SortExpression="oper_date" />
                <evm:BoundFieldEx DataField="jalvonor_branch" ColName="jalvonor_branch" HeaderText="收件机构" SortExpression="jalvonor_branch" />
                <evm:BoundFieldEx DataField="branch_name" ColName="branch_name" HeaderText="收件机构名称" />
                <evm:BoundFieldEx DataField="read_state" ColName="read_state" HeaderText="状态" SortExpression="read_flag" />
                <evm:BoundFieldEx DataField="read_date" ColName="read_date" HeaderText="阅读时间" GlobalFormat="DateTime" />
            </Columns>
        </evm:GridViewEx>
    </div>
</asp:Content>
