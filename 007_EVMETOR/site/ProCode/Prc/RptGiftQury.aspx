<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Prc_RptGiftQury" MasterPageFile="~/RptMasterPage.master" Title="礼券查询" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<%@ Register Src="~/Controls/UCTime.ascx" TagName="UCTime" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <table>
        <tr>
            <td>发券日期</td>
            <td><uc1:UCTime ID="txtOperDate" runat="server" /></td>
            <td>发券人</td>
            <td><uc1:UCBaseCode ID="txtOperMan" runat="server" UCBaseType="User" /></td>
        </tr>
        <tr>
            <td>券号</td>
            <td><asp:TextBox ID="txtGiftNo" runat="server" /></td>
            <td>状态</td>
            <td>
                <asp:RadioButtonList ID="rblStatus" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
                    <asp:ListItem Text="全部" Value="" Selected="True" />
                    <asp:ListItem Text="未使用" Value="0" />
                    <asp:ListItem Text="已使用" Value="1" />
                    <asp:ListItem Text="作废" Value="2" />
                </asp:RadioButtonList>
            </td>
        </tr>
    </table>
    <div id="SheetDetailDiv">
        <evm:GridViewEx ID="gvRpt" runat="server" OnBindData="gvRpt_Bind" AllowPaging="true" PageSize="20" AllowSorting="true">
            <Columns>
                <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="序号" />
                <evm:BoundFieldEx DataField="giftcert_no" ColName="giftcert_no" HeaderText="券号" SortExpression="giftcert_no" />
                <evm:BoundFieldEx DataField="cert_code" ColName="cert_code" HeaderText="券套" SortExpression="cert_code" />
                <evm:BoundFieldEx DataField="cert_memo" ColName="cert_memo" HeaderText="券套说明" />
                <evm:BoundFieldEx DataField="gift_money" ColName="gift_money" HeaderText="面额" GlobalFormat="Amount" IsSum="true" SortExpression="gift_money" />
                <evm:BoundFieldEx DataField="card_id" ColName="card_id" HeaderText="会员" SortExpression="card_id" />
                <evm:BoundFieldEx DataField="vip_name" ColName="vip_name" HeaderText="会员姓名" />
                <evm:BoundFieldEx DataField="status_name" ColName="status_name" HeaderText="状态" SortExpression="status" />
                <evm:BoundFieldEx DataField="begin_date" ColName="begin_date" HeaderText="开始日期" GlobalFormat="Date" />
                <evm:BoundFieldEx DataField="end_date" ColName="end_date" HeaderText="结束日期" GlobalFormat="Date" />
                <evm:BoundFieldEx DataField="send_branch" ColName="send_branch" HeaderText="发券门店" />
                <evm:BoundFieldEx DataField="send_branch_name" ColName="send_branch_name" HeaderText="发券门店名称" />
                <evm:BoundFieldEx DataField="oper_id" ColName="oper_id" HeaderText="发券人" SortExpression="oper_id" />
                <evm:BoundFieldEx DataField="oper_name" ColName="oper_name" HeaderText="发券人名称" />
                <evm:BoundFieldEx DataField="oper_date" ColName="oper_date" HeaderText="发券时间" GlobalFormat="DateTime" SortExpression="oper_date" />
                <evm:BoundFieldEx DataField="use_branch" ColName="use_branch" HeaderText="使用门店" />
                <evm:BoundFieldEx DataField="pay_date" ColName="pay_date" HeaderText="使用时间" GlobalFormat="DateTime" />
                <evm:BoundFieldEx DataField="flow_no" ColName="flow_no" HeaderText="销售单号" />
            </Columns>
        </evm:GridViewEx>
    </div>
</asp:Content>
