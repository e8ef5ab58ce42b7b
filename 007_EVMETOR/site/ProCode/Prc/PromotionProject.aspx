<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Prc_PromotionProject" MasterPageFile="~/MasterPage.master" Title="促销方案" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<%@ Register Src="~/Controls/UCTime.ascx" TagName="UCTime" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        // The wizard for a new plan (btnInsert), as the list opens it for a plan (PromotionGuide.aspx); the list is queried
        // again once its window closes.
        function OpenPromotionGuide(menuId) {
            window.open('PromotionGuide.aspx?operType=1&menuId=' + encodeURIComponent(menuId) + '&Refreshid=<%= btnQuery.ClientID %>', 'promotionguide', 'width=1000,height=700,resizable=yes,scrollbars=yes');
            return false;
        }
        // A click on a row chooses its plan (copy, delete, approve, stop and postpone act on it).
        document.addEventListener('click', function (e) {
            var row = e.target.closest ? e.target.closest('tr') : null;
            var table = row ? row.closest('table') : null;
            if (!table || !/gvSheetQuery$/.test(table.id) || row.getElementsByTagName('td').length < 2) return;
            document.getElementById('<%= ctl00_hidSheet_No.ClientID %>').value = row.getElementsByTagName('td')[1].innerText.trim().replace(/-/g, '');
            var rows = table.getElementsByTagName('tr');
            for (var i = 0; i < rows.length; i++) rows[i].style.background = rows[i] == row ? '#cde' : '';
        });
        // Postpone the chosen plan: a copy with the new period, approved at once (DelayPromotion).
        function DelayPromotion() {
            var sheetNo = document.getElementById('<%= ctl00_hidSheet_No.ClientID %>').value;
            var v = function (id) { return document.getElementById(id).value; };
            var res = ProCode_Prc_PromotionProject.DelayPromotion(v('delayBeginDate'), v('delayEndDate'), v('delayBeginTime'), v('delayEndTime'), sheetNo);
            alert(res.value || (res.error && res.error.Message));
            document.getElementById('<%= btnQuery.ClientID %>').click();
        }
    </script>
    <div id="divQuery">
        <table>
            <tr>
                <td><asp:CheckBox ID="chkEndDate" runat="server" Text="按结束日期" /></td>
                <td><uc1:UCTime ID="txtOperDate" runat="server" /></td>
                <td>方案编号</td>
                <td><asp:TextBox ID="txtSheetNo" runat="server" /></td>
                <td>方案名称</td>
                <td><asp:TextBox ID="txtPlanName" runat="server" /></td>
            </tr>
            <tr>
                <td>操作员</td>
                <td><uc1:UCBaseCode ID="txtOperID" runat="server" UCBaseType="User" /></td>
                <td>门店</td>
                <td><uc1:UCBaseCode ID="txtBranch" runat="server" UCBaseType="Branch" /></td>
                <td>会员类型</td>
                <td><uc1:UCBaseCode ID="txtVipType" runat="server" UCBaseType="VipClass" /></td>
            </tr>
            <tr>
                <td colspan="4">
                    <asp:RadioButtonList ID="rblApproveFlag" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
                        <asp:ListItem Text="全部" Value="" />
                        <asp:ListItem Text="未审核" Value="0" Selected="True" />
                        <asp:ListItem Text="已审核" Value="1" />
                        <asp:ListItem Text="已终止" Value="2" />
                    </asp:RadioButtonList>
                    <asp:CheckBox ID="IsValidPeriod" runat="server" Text="促销期内" />
                </td>
                <td colspan="2">
                    <asp:Button ID="btnQuery" runat="server" ClientIDMode="Static" Text="查询" OnClick="btnQuery_Click" />
                </td>
            </tr>
        </table>
        <div>
            <asp:Button ID="btnInsert" runat="server" Text="新增" UseSubmitBehavior="false" />
            <asp:Button ID="btnCopy" runat="server" Text="复制" OnClick="btnCopy_Click" />
            <asp:Button ID="btnDelete" runat="server" Text="删除" OnClick="btnDelete_Click" OnClientClick="return confirm('确定删除选中的促销方案吗？');" />
            <asp:Button ID="btnApprove" runat="server" Text="审核" OnClick="btnApprove_Click" />
            <asp:Button ID="btnStop" runat="server" Text="终止" OnClick="btnStop_Click" />
            <asp:Button ID="btnPrint" runat="server" Text="打印" OnClick="btnPrint_Click" />
            <asp:Button ID="btnSet" runat="server" Text="列设置" OnClick="btnSet_Click" />
            <asp:TextBox ID="ctl00_hidSheet_No" runat="server" style="display:none" />
        </div>
        <div>
            延期：<input type="text" id="delayBeginDate" placeholder="yyyy-MM-dd" /> <input type="text" id="delayBeginTime" value="00:00:00" />
            至 <input type="text" id="delayEndDate" placeholder="yyyy-MM-dd" /> <input type="text" id="delayEndTime" value="23:59:59" />
            <input type="button" value="延期" onclick="DelayPromotion()" />
        </div>
    </div>
    <div id="div_RootHeader"></div>
    <div id="SheetDetailDiv">
        <evm:GridViewEx ID="gvSheetQuery" runat="server" OnBindData="gvSheetQuery_Bind" OnRowDataBound="gvSheetQuery_RowDataBound"
            AllowPaging="true" PageSize="20" AllowSorting="true">
            <Columns>
                <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="序号" />
                <evm:HyperLinkFieldEx DataTextField="plan_no" ColName="plan_no" HeaderText="方案编号" SortExpression="plan_no" />
                <evm:BoundFieldEx DataField="plan_name" ColName="plan_name" HeaderText="方案名称" SortExpression="plan_name" />
                <evm:BoundFieldEx DataField="rule_no" ColName="rule_no" HeaderText="促销规则" SortExpression="rule_no" />
                <evm:BoundFieldEx DataField="range_flag" ColName="range_flag" HeaderText="促销范围" />
                <evm:BoundFieldEx DataField="begin_date" ColName="begin_date" HeaderText="开始时间" GlobalFormat="DateTime" SortExpression="begin_date" />
                <evm:BoundFieldEx DataField="end_date" ColName="end_date" HeaderText="结束时间" GlobalFormat="DateTime" SortExpression="end_date" />
                <evm:BoundFieldEx DataField="vip_type" ColName="vip_type" HeaderText="会员类型" />
                <evm:BoundFieldEx DataField="branch_count" ColName="branch_count" HeaderText="门店数" />
                <evm:BoundFieldEx DataField="approve_name" ColName="approve_name" HeaderText="状态" SortExpression="approve_flag" />
                <evm:BoundFieldEx DataField="oper_name" ColName="oper_name" HeaderText="操作员" />
                <evm:BoundFieldEx DataField="oper_date" ColName="oper_date" HeaderText="操作日期" GlobalFormat="DateTime" SortExpression="oper_date" />
                <evm:BoundFieldEx DataField="confirm_man" ColName="confirm_man" HeaderText="审核人" />
                <evm:BoundFieldEx DataField="confirm_date" ColName="confirm_date" HeaderText="审核日期" GlobalFormat="DateTime" />
                <evm:BoundFieldEx DataField="plan_memo" ColName="plan_memo" HeaderText="备注" />
            </Columns>
        </evm:GridViewEx>
    </div>
</asp:Content>
