<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Adm_DIInformationQuery" MasterPageFile="~/RptMasterPage.master" Title="直调入库查询" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<%@ Register Src="~/Controls/UCBranchNo.ascx" TagName="UCBranchNo" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <table>
        <tr>
            <td>单号</td>
            <td><asp:TextBox ID="txtSheetNo" runat="server" /></td>
            <td>调出仓库</td>
            <td><uc1:UCBranchNo ID="txtBranchOut" runat="server" /></td>
            <td>入库状态</td>
            <td>
                <asp:DropDownList ID="ddlStatus" runat="server">
                    <asp:ListItem Text="全部" Value="" Selected="True" />
                    <asp:ListItem Text="未入库" Value="0" />
                    <asp:ListItem Text="已入库" Value="1" />
                    <asp:ListItem Text="已终止" Value="5" />
                </asp:DropDownList>
            </td>
        </tr>
    </table>
    <div id="SheetDetailDiv">
        <evm:GridViewEx ID="gvRpt" runat="server" OnBindData="gvRpt_Bind" AllowPaging="true" PageSize="20" AllowSorting="true">
            <Columns>
                <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="序号" />
                <evm:BoundFieldEx DataField="sheet_no" ColName="sheet_no" HeaderText="直调出库单" SortExpression="sheet_no" />
                <evm:BoundFieldEx DataField="out_branch_no" ColName="out_branch_no" HeaderText="调出仓库" SortExpression="out_branch_no" />
                <evm:BoundFieldEx DataField="out_branch_name" ColName="out_branch_name" HeaderText="调出仓库名称" />
                <evm:BoundFieldEx DataField="d_branch_no" ColName="d_branch_no" HeaderText="调入机构" />
                <evm:BoundFieldEx DataField="d_branch_name" ColName="d_branch_name" HeaderText="调入机构名称" />
                <evm:BoundFieldEx DataField="oper_date" ColName="oper_date" HeaderText="制单时间" GlobalFormat="DateTime" SortExpression="oper_date" />
                <evm:BoundFieldEx DataField="work_date" ColName="work_date" HeaderText="审核时间" GlobalFormat="DateTime" />
                <evm:BoundFieldEx DataField="real_qty" ColName="real_qty" HeaderText="数量" GlobalFormat="Quantity" IsSum="true" />
                <evm:BoundFieldEx DataField="sheet_amt" ColName="sheet_amt" HeaderText="金额" GlobalFormat="Amount" IsSum="true" />
                <evm:BoundFieldEx DataField="status_name" ColName="status_name" HeaderText="入库状态" SortExpression="order_status" />
                <evm:BoundFieldEx DataField="di_sheet_no" ColName="di_sheet_no" HeaderText="直调入库单" />
                <evm:BoundFieldEx DataField="memo" ColName="memo" HeaderText="备注" />
            </Columns>
        </evm:GridViewEx>
    </div>
</asp:Content>
