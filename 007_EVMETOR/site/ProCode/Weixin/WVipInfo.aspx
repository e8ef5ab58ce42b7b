<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Weixin_WVipInfo" MasterPageFile="~/MasterPage.master" Title="微信会员" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        // The checked registrations' card numbers, comma separated, go to hidSheetNo.
        function SelectVip() {
            var boxes = document.getElementsByName('chkVip'), nos = [];
            for (var i = 0; i < boxes.length; i++) { if (boxes[i].checked) nos.push(boxes[i].value); }
            document.getElementById('<%= hidSheetNo.ClientID %>').value = nos.join(',');
        }
    </script>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <div class="toolbar">
                <button id="btnQuery" runat="server" type="button" onserverclick="btnQuery_Click">查询</button>
                <button id="btnApprove" runat="server" type="button" onserverclick="btnApprove_Click">审核</button>
                <button id="btnDelete" runat="server" type="button" onserverclick="btnDelete_Click">删除</button>
                <button id="btnPrint" runat="server" type="button" onserverclick="btnPrint_Click">打印</button>
                <button id="btnSet" runat="server" type="button" onserverclick="btnSet_Click">列设置</button>
                <button id="btnReturn" runat="server" type="button" onserverclick="btnReturn_Click">关闭</button>
            </div>
            <div id="divQuery">
                <table id="mainTB" runat="server">
                    <tr>
                        <td>卡号</td>
                        <td><asp:TextBox ID="txtCardNo" runat="server" /></td>
                        <td>手机</td>
                        <td><asp:TextBox ID="txtMobileNo" runat="server" /></td>
                        <td>姓名</td>
                        <td><asp:TextBox ID="txtVipName" runat="server" /></td>
                    </tr>
                    <tr>
                        <td>审核状态</td>
                        <td colspan="3">
                            <asp:RadioButtonList ID="rblApprove" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
                                <asp:ListItem Text="全部" Value="-1" />
                                <asp:ListItem Text="未审核" Value="0" Selected="True" />
                                <asp:ListItem Text="已审核" Value="1" />
                            </asp:RadioButtonList>
                        </td>
                        <td>会员类型</td>
                        <td><asp:TextBox ID="txtCardType" runat="server" /></td>
                    </tr>
                </table>
                <asp:HiddenField ID="hidMenuId" runat="server" />
            </div>
            <div id="SheetDetailDiv">
                <evm:GridViewEx ID="gvOrder" runat="server" OnBindData="gvOrder_Bind" OnRowDataBound="gvOrder_RowDataBound" AllowPaging="true" PageSize="20" AllowSorting="true">
                    <Columns>
                        <evm:TemplateFieldEx HeaderText="选择">
                            <ItemTemplate><input type="checkbox" name="chkVip" value='<%# Eval("card_id") %>' onclick="SelectVip();" /></ItemTemplate>
                        </evm:TemplateFieldEx>
                        <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="序号" />
                        <evm:BoundFieldEx DataField="card_id" ColName="card_id" HeaderText="卡号" SortExpression="card_id" />
                        <evm:BoundFieldEx DataField="vip_name" ColName="vip_name" HeaderText="姓名" SortExpression="vip_name" />
                        <evm:BoundFieldEx DataField="vip_sex" ColName="vip_sex" HeaderText="性别" />
                        <evm:BoundFieldEx DataField="mobile" ColName="mobile" HeaderText="手机" />
                        <evm:BoundFieldEx DataField="birthday" ColName="birthday" HeaderText="生日" GlobalFormat="Date" />
                        <evm:BoundFieldEx DataField="oper_date" ColName="oper_date" HeaderText="注册时间" GlobalFormat="DateTime" SortExpression="oper_date" />
                        <evm:BoundFieldEx DataField="deal_name" ColName="deal_name" HeaderText="审核状态" SortExpression="deal_flag" />
                        <evm:BoundFieldEx DataField="card_type" ColName="card_type" HeaderText="会员类型" />
                        <evm:BoundFieldEx DataField="deal_oper" ColName="deal_oper" HeaderText="审核人" />
                        <evm:BoundFieldEx DataField="deal_date" ColName="deal_date" HeaderText="审核时间" GlobalFormat="DateTime" />
                    </Columns>
                </evm:GridViewEx>
            </div>
            <asp:TextBox ID="hidFlowID" runat="server" style="display:none" />
            <asp:TextBox ID="hidSheetNo" runat="server" style="display:none" />
            <asp:TextBox ID="hidVipeName" runat="server" style="display:none" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
