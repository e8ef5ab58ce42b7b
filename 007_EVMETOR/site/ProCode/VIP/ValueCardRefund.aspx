<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_VIP_ValueCardRefund" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>储值卡反充值</title>
    <script type="text/javascript">
        // Name and phone show in full or with characters hidden; a click on one box shows the other.
        function showhidden_name(showId, hideId) {
            document.getElementById(showId).style.display = '';
            document.getElementById(hideId).style.display = 'none';
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <table>
                    <tr>
                        <td>会员ID</td>
                        <td><asp:TextBox ID="cardid" runat="server" /></td>
                        <td>
                            <asp:Button ID="btnQ" runat="server" Text="查询" OnClick="btnQ_Click" />
                            <asp:Button ID="btnZero" runat="server" OnClick="btnZero_Click" style="display:none" />
                        </td>
                    </tr>
                </table>
                <table>
                    <tr>
                        <td>卡号</td><td><asp:TextBox ID="card_id" runat="server" ReadOnly="true" /></td>
                        <td>卡面号</td><td><asp:TextBox ID="card_no" runat="server" ReadOnly="true" /></td>
                        <td>卡类别</td><td><asp:TextBox ID="card_type" runat="server" ReadOnly="true" /><input id="txtvip_type" runat="server" type="hidden" /></td>
                    </tr>
                    <tr>
                        <td>姓名</td>
                        <td>
                            <span id="vip_name_show"><asp:TextBox ID="vip_name" runat="server" ReadOnly="true" /></span>
                            <span id="vip_name_hiddenshow" style="display:none"><asp:TextBox ID="vip_name_hidden" runat="server" ReadOnly="true" /></span>
                        </td>
                        <td>电话</td>
                        <td>
                            <span id="vip_tel_show"><asp:TextBox ID="vip_tel" runat="server" ReadOnly="true" /></span>
                            <span id="vip_tel_hiddenshow" style="display:none"><asp:TextBox ID="vip_tel_hidden" runat="server" ReadOnly="true" /></span>
                        </td>
                        <td>手机</td>
                        <td>
                            <span id="mobile_show"><asp:TextBox ID="mobile" runat="server" ReadOnly="true" /></span>
                            <span id="mobile_hiddenshow" style="display:none"><asp:TextBox ID="mobile_hidden" runat="server" ReadOnly="true" /></span>
                        </td>
                    </tr>
                    <tr>
                        <td>卡状态</td><td><asp:TextBox ID="card_status" runat="server" ReadOnly="true" /></td>
                        <td>限用次数</td><td><asp:TextBox ID="use_num" runat="server" ReadOnly="true" /></td>
                        <td>卡内余额</td><td><asp:TextBox ID="residual_amt" runat="server" ReadOnly="true" /></td>
                    </tr>
                    <tr>
                        <td>累计积分</td><td><asp:TextBox ID="now_acc_num" runat="server" ReadOnly="true" /></td>
                        <td></td><td></td><td></td><td></td>
                    </tr>
                </table>
                <table>
                    <tr>
                        <td>反充金额</td>
                        <td><asp:TextBox ID="recharge_amt" runat="server" /></td>
                        <td>实退金额</td>
                        <td><asp:TextBox ID="pay_amt" runat="server" /></td>
                        <td>付款方式</td>
                        <td><asp:DropDownList ID="ddlPayType" runat="server" /></td>
                    </tr>
                    <tr>
                        <td>营业员</td>
                        <td><uc1:UCBaseCode ID="txtSaleman" runat="server" UCBaseType="Sales" /></td>
                        <td>备注</td>
                        <td colspan="3"><asp:TextBox ID="txtMemo" runat="server" Width="300px" /></td>
                    </tr>
                </table>
                <div>
                    <asp:Button ID="btnAdd" runat="server" Text="反充值" OnClick="btnAdd_Click" />
                    <asp:TextBox ID="hidFlowId" runat="server" style="display:none" />
                    <asp:TextBox ID="hidZfbPayAmt" runat="server" style="display:none" />
                    <asp:TextBox ID="hidPrintModel" runat="server" style="display:none" />
                    <asp:Button ID="hidPayBack" runat="server" OnClick="hidPayBack_Click" style="display:none" />
                    <asp:Button ID="btnPosCardPrint" runat="server" OnClick="btnPosCardPrint_Click" style="display:none" />
                </div>
                <div id="div_RootHeader"></div>
                <div id="divList">
                    <%-- The top-ups of the card that can be reversed; the code reads the chosen row's cells by position. --%>
                    <evm:GridViewEx ID="gvList" runat="server" OnBindData="gvList_Bind" AllowPaging="true" PageSize="20">
                        <Columns>
                            <evm:TemplateFieldEx ColName="chk" HeaderText="选择"><ItemTemplate><asp:CheckBox ID="chkSel" runat="server" /></ItemTemplate></evm:TemplateFieldEx>
                            <evm:TemplateFieldEx ColName="row_no" ColFlag="1" HeaderText="序号" />
                            <evm:BoundFieldEx DataField="flow_no" ColName="flow_no" HeaderText="充值单号" />
                            <evm:BoundFieldEx DataField="oper_date" ColName="oper_date" HeaderText="充值时间" GlobalFormat="DateTime" />
                            <evm:BoundFieldEx DataField="save_amt" ColName="save_amt" HeaderText="充值金额" GlobalFormat="Amount" />
                            <evm:BoundFieldEx DataField="send_amt" ColName="send_amt" HeaderText="赠送金额" GlobalFormat="Amount" />
                            <evm:BoundFieldEx DataField="pay_amt" ColName="pay_amt" HeaderText="实收金额" GlobalFormat="Amount" />
                            <evm:BoundFieldEx DataField="pay_name" ColName="pay_name" HeaderText="付款方式" />
                            <evm:BoundFieldEx DataField="trade_no" ColName="trade_no" HeaderText="移动支付交易号" />
                            <evm:BoundFieldEx DataField="branch_no" ColName="branch_no" HeaderText="充值机构" />
                            <evm:BoundFieldEx DataField="spec_flag" ColName="spec_flag" HeaderText="专项" />
                            <evm:BoundFieldEx DataField="able_amt" ColName="able_amt" HeaderText="可反冲金额" GlobalFormat="Amount" />
                            <evm:BoundFieldEx DataField="memo" ColName="memo" HeaderText="备注" />
                            <evm:BoundFieldEx DataField="check_flag" ColName="check_flag" HeaderText="专项类型" />
                            <evm:BoundFieldEx DataField="check_items" ColName="check_items" HeaderText="专项项目" />
                        </Columns>
                    </evm:GridViewEx>
                </div>
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
