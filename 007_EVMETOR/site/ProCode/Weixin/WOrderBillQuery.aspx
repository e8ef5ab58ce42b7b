<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Weixin_WOrderBillQuery" MasterPageFile="~/MasterPage.master" Title="微信订单" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<%@ Register Src="~/Controls/UCOperDate.ascx" TagName="UCOperDate" TagPrefix="uc1" %>
<%@ Register Src="~/Controls/UCBranchNo.ascx" TagName="UCBranchNo" TagPrefix="uc1" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MPContent" runat="server">
    <script type="text/javascript">
        // The exported workbook is downloaded from the export folder.
        function Export(path) { window.location.href = '<%= ResolveUrl("~/") %>' + path; }
        // A chosen order's number goes to hidSheetNo; the cancel button asks for the reason in pnlInsert.
        function SelectOrder(sheetNo) { document.getElementById('<%= hidSheetNo.ClientID %>').value = sheetNo; }
        function ShowCancel() { document.getElementById('<%= pnlInsert.ClientID %>').style.display = ''; }
    </script>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <div class="toolbar">
                <button id="btnQuery" runat="server" type="button" onserverclick="btnQuery_Click">查询</button>
                <button id="btnDelete" runat="server" type="button" onclick="ShowCancel();">取消订单</button>
                <button id="btnPrint" runat="server" type="button" onserverclick="btnPrint_Click">打印</button>
                <button id="btnFilter" runat="server" type="button" onserverclick="btnFilter_Click">过滤</button>
                <button id="btnExport" runat="server" type="button" onserverclick="btnExport_Click">导出</button>
                <button id="btnSet" runat="server" type="button" onserverclick="btnSet_Click">列设置</button>
                <button id="btnReturn" runat="server" type="button" onserverclick="btnReturn_Click">关闭</button>
                <asp:TextBox ID="txtFiltrateOther" runat="server" style="display:none" />
                <asp:Button ID="btnfil" runat="server" OnClick="btnfil_Click" style="display:none" />
            </div>
            <div id="divQuery">
                <table>
                    <tr>
                        <td>下单日期</td>
                        <td><uc1:UCOperDate ID="txtOperDate" runat="server" TwoDate="true" /></td>
                        <td>订单号</td>
                        <td><asp:TextBox ID="txtOrderNo" runat="server" /></td>
                        <td>门店</td>
                        <td><uc1:UCBranchNo ID="txtBranchNo" runat="server" /></td>
                    </tr>
                    <tr>
                        <td>下单人</td>
                        <td><asp:TextBox ID="txtOrderMan" runat="server" /></td>
                        <td>电话</td>
                        <td><asp:TextBox ID="txtTel" runat="server" /></td>
                        <td>区域</td>
                        <td><uc1:UCBaseCode ID="txtBranchArea" runat="server" UCBaseType="BranchArea" /></td>
                    </tr>
                    <tr>
                        <td>付款状态</td>
                        <td>
                            <asp:DropDownList ID="ddlPayType" runat="server">
                                <asp:ListItem Text="全部" Value="" />
                                <asp:ListItem Text="未付款" Value="0" />
                                <asp:ListItem Text="已付款" Value="1" />
                            </asp:DropDownList>
                        </td>
                        <td>商品</td>
                        <td><uc1:UCBaseCode ID="txtItemNo" runat="server" UCBaseType="ItemWholeSale" /></td>
                        <td>状态</td>
                        <td>
                            <asp:RadioButtonList ID="rdoStatus" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
                                <asp:ListItem Text="全部" Value="-1" Selected="True" />
                                <asp:ListItem Text="未处理" Value="0" />
                                <asp:ListItem Text="已处理" Value="1" />
                                <asp:ListItem Text="已取消" Value="2" />
                                <asp:ListItem Text="已完成" Value="3" />
                            </asp:RadioButtonList>
                        </td>
                    </tr>
                </table>
                <asp:HiddenField ID="hidMenuId" runat="server" />
            </div>
            <div id="SheetDetailDiv">
                <evm:GridViewEx ID="gvOrder" runat="server" OnBindData="gvOrder_Bind" OnRowDataBound="gvOrder_RowDataBound" AllowPaging="true" PageSize="20" AllowSorting="true">
                    <Columns>
                        <evm:TemplateFieldEx HeaderText="选择">
                            <ItemTemplate><input type="radio" name="rdoOrder" value='<%# Eval("sheet_no") %>' onclick="SelectOrder(this.value);" /></ItemTemplate>
                        </evm:TemplateFieldEx>
                        <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="序号" />
                        <evm:HyperLinkFieldEx DataTextField="sheet_no" ColName="sheet_no" HeaderText="订单号" SortExpression="sheet_no" />
                        <evm:BoundFieldEx DataField="oper_date" ColName="oper_date" HeaderText="下单时间" GlobalFormat="DateTime" SortExpression="oper_date" />
                        <evm:BoundFieldEx DataField="branch_no" ColName="branch_no" HeaderText="门店" SortExpression="branch_no" />
                        <evm:BoundFieldEx DataField="branch_name" ColName="branch_name" HeaderText="门店名称" />
                        <evm:BoundFieldEx DataField="card_id" ColName="card_id" HeaderText="会员" />
                        <evm:BoundFieldEx DataField="orderman" ColName="orderman" HeaderText="下单人" />
                        <evm:BoundFieldEx DataField="ordertel" ColName="ordertel" HeaderText="电话" />
                        <evm:BoundFieldEx DataField="send_address" ColName="send_address" HeaderText="送货地址" />
                        <evm:BoundFieldEx DataField="status_name" ColName="status_name" HeaderText="状态" SortExpression="order_status" />
                        <evm:BoundFieldEx DataField="pay_name" ColName="pay_name" HeaderText="付款状态" />
                        <evm:BoundFieldEx DataField="total_qty" ColName="total_qty" HeaderText="数量" GlobalFormat="Quantity" IsSum="true" />
                        <evm:BoundFieldEx DataField="sheet_amt" ColName="sheet_amt" HeaderText="金额" GlobalFormat="Amount" IsSum="true" SortExpression="sheet_amt" />
                        <evm:BoundFieldEx DataField="modify_oper" ColName="modify_oper" HeaderText="处理人" />
                        <evm:BoundFieldEx DataField="modify_date" ColName="modify_date" HeaderText="处理时间" GlobalFormat="DateTime" />
                        <evm:BoundFieldEx DataField="memo" ColName="memo" HeaderText="备注" />
                    </Columns>
                </evm:GridViewEx>
            </div>
            <asp:TextBox ID="hidFlowID" runat="server" style="display:none" />
            <asp:TextBox ID="hidSheetNo" runat="server" style="display:none" />
            <asp:Panel ID="pnlInsert" runat="server" style="display:none">
                <asp:Label ID="lblClsTitle" runat="server" Text="取消订单" />
                取消原因 <asp:TextBox ID="txtMemo" runat="server" Width="300" />
                <asp:Button ID="btnConfirm" runat="server" Text="确定" OnClick="btnDelete_Click" />
            </asp:Panel>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
