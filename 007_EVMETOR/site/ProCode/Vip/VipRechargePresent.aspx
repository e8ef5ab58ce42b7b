<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_Vip_VipRechargePresent" %>
<%@ Register Assembly="EVMETOR.WebControl" Namespace="EVMETOR.WebControl" TagPrefix="evm" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>充值赠送</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
        <script type="text/javascript">
            // The rule's boxes; AddRecharegBranch / UpRecharegBranch / DelRechareg / GetRechareg are the page's
            // [AjaxMethod]s. Each answers "0" when done, else the message to show.
            function val(id) { var e = document.getElementById(id); return e ? e.value : ''; }
            function set(id, v) { var e = document.getElementById(id); if (e) e.value = v; }
            function certType() { return document.getElementById('<%= rdoSendCertbags.ClientID %>').checked ? '1' : '0'; }
            function ruleArgs() {
                return [val('<%= txtStartAmt.ClientID %>'), val('txtEndAmt'), val('<%= txtBeginDate.ClientID %>'), val('<%= txtEndDate.ClientID %>'),
                    val('<%= txtSendAmt.ClientID %>')];
            }
            function refresh(res) {
                if (res.error) { alert(res.error.Message); return; }
                if (res.value != '0') { alert(res.value); return; }
                document.getElementById('<%= btnGetData.ClientID %>').click();
            }
            function SaveRule() {
                var a = ruleArgs();
                refresh(ProCode_Vip_VipRechargePresent.AddRecharegBranch(a[0], a[1], a[2], a[3], a[4], val('<%= txtBranchList.objNo.ClientID %>'),
                    val('<%= txtSendAcc.ClientID %>'), val('<%= txtSendCnt.ClientID %>'), val('<%= txtGiftCert.objNo.ClientID %>'),
                    val('<%= txtSendGift.ClientID %>'), val('<%= txtSendGiftCnt.ClientID %>'), certType(),
                    val('<%= txtSendCertbagsID.objNo.ClientID %>'), val('<%= txtSendCertbagsSaleNum.ClientID %>')));
                return false;
            }
            function ModifyRule() {
                var flowId = val('<%= HFlowID.ClientID %>');
                if (flowId == '') { alert('请先选择要修改的充值优惠！'); return false; }
                var a = ruleArgs();
                refresh(ProCode_Vip_VipRechargePresent.UpRecharegBranch(a[0], a[1], a[2], a[3], a[4], flowId, val('<%= txtBranchList.objNo.ClientID %>'),
                    val('<%= txtSendAcc.ClientID %>'), val('<%= txtSendCnt.ClientID %>'), val('<%= txtGiftCert.objNo.ClientID %>'),
                    val('<%= txtSendGift.ClientID %>'), val('<%= txtSendGiftCnt.ClientID %>'), certType(),
                    val('<%= txtSendCertbagsID.objNo.ClientID %>'), val('<%= txtSendCertbagsSaleNum.ClientID %>')));
                return false;
            }
            function DeleteRule() {
                var flowId = val('<%= HFlowID.ClientID %>');
                if (flowId == '') { alert('请先选择要删除的充值优惠！'); return false; }
                if (confirm('确定删除选中的充值优惠吗？')) {
                    refresh(ProCode_Vip_VipRechargePresent.DelRechareg(flowId));
                    set('<%= HFlowID.ClientID %>', '');
                }
                return false;
            }
            // A click on a row loads that rule into the boxes (its flow_id is the first cell).
            document.addEventListener('click', function (e) {
                var row = e.target.closest ? e.target.closest('tr') : null;
                var table = row ? row.closest('table') : null;
                if (!table || !/gvVipRecharge$/.test(table.id) || row.getElementsByTagName('td').length < 2) return;
                var res = ProCode_Vip_VipRechargePresent.GetRechareg(row.getElementsByTagName('td')[0].innerText.trim());
                if (res.error) { alert(res.error.Message); return; }
                if (res.value == '-100') { alert('分店无权限修改该充值优惠!'); return; }
                if (!res.value) return;
                var r = eval('(' + res.value + ')');
                set('<%= HFlowID.ClientID %>', r.flow_id); set('<%= txtStartAmt.ClientID %>', r.start_amt); set('txtEndAmt', r.end_amt);
                set('<%= txtBeginDate.ClientID %>', r.begin_date); set('<%= txtEndDate.ClientID %>', r.end_date);
                set('<%= txtSendAmt.ClientID %>', r.send_amt); set('<%= txtSendAcc.ClientID %>', r.send_acc); set('<%= txtSendCnt.ClientID %>', r.send_cnt);
                set('<%= txtBranchList.objNo.ClientID %>', r.branch_no); set('<%= txtBranchList.objName.ClientID %>', r.branch_name);
                set('<%= txtGiftCert.objNo.ClientID %>', r.Send_Cert_code); set('<%= txtGiftCert.objName.ClientID %>', r.Send_Cert_Name);
                set('<%= txtCertAmt.ClientID %>', r.Send_Cert_Amt); set('<%= txtSendGift.ClientID %>', r.Send_cert_perqty);
                set('<%= txtSendGiftCnt.ClientID %>', r.Send_cert_cnt);
                set('<%= txtSendCertbagsID.objNo.ClientID %>', r.certbags_id); set('<%= txtSendCertbagsID.objName.ClientID %>', r.certbags_name);
                set('<%= txtSendCertbagsPrice.ClientID %>', r.certbags_price); set('<%= txtSendCertbagsSaleNum.ClientID %>', r.certbags_sale_num);
                set('<%= txtSendCertbagsAmt.ClientID %>', r.certbags_amt);
                document.getElementById(r.cert_type == '1' ? '<%= rdoSendCertbags.ClientID %>' : '<%= rdoSendCert.ClientID %>').checked = true;
            });
        </script>
        <div>
            <button id="btnInsert" runat="server" type="button" onclick="return SaveRule();">新增</button>
            <button id="btnModify" runat="server" type="button" onclick="return ModifyRule();">修改</button>
            <button id="btnDelete" runat="server" type="button" onclick="return DeleteRule();">删除</button>
            <button id="btnSet" runat="server" type="button" onserverclick="btnSet_Click">列设置</button>
            <button id="btnExit" runat="server" type="button" onclick="window.close();">退出</button>
        </div>
        <table>
            <tr>
                <td>充值金额</td>
                <td><asp:TextBox ID="txtStartAmt" runat="server" Width="80px" /> 至 <input id="txtEndAmt" runat="server" type="text" style="width:80px" /></td>
                <td>赠送金额</td>
                <td><asp:TextBox ID="txtSendAmt" runat="server" Width="80px" /></td>
                <td>赠送积分</td>
                <td><input id="txtSendAcc" runat="server" type="text" style="width:80px" /></td>
                <td><span id="flCnt" runat="server">分次</span></td>
                <td><input id="txtSendCnt" runat="server" type="text" style="width:40px" /></td>
            </tr>
            <tr>
                <td>有效期</td>
                <td><asp:TextBox ID="txtBeginDate" runat="server" Width="90px" /> 至 <asp:TextBox ID="txtEndDate" runat="server" Width="90px" /></td>
                <td>机构</td>
                <td colspan="5"><uc1:UCBaseCode ID="txtBranchList" runat="server" UCBaseType="Branch" /></td>
            </tr>
            <tr>
                <td><asp:RadioButton ID="rdoSendCert" runat="server" GroupName="certType" Text="送券" Checked="true" /></td>
                <td><uc1:UCBaseCode ID="txtGiftCert" runat="server" UCBaseType="VipGiftCoupontypeNo" /></td>
                <td>面额</td>
                <td><input id="txtCertAmt" runat="server" type="text" style="width:80px" readonly="readonly" /></td>
                <td>每次张数</td>
                <td><input id="txtSendGift" runat="server" type="text" style="width:80px" /></td>
                <td>次数</td>
                <td><input id="txtSendGiftCnt" runat="server" type="text" style="width:40px" /></td>
            </tr>
            <tr>
                <td><asp:RadioButton ID="rdoSendCertbags" runat="server" GroupName="certType" Text="送券包" /></td>
                <td><uc1:UCBaseCode ID="txtSendCertbagsID" runat="server" UCBaseType="ValueCardBags" /></td>
                <td>售价</td>
                <td><input id="txtSendCertbagsPrice" runat="server" type="text" style="width:80px" readonly="readonly" /></td>
                <td>份数</td>
                <td><input id="txtSendCertbagsSaleNum" runat="server" type="text" style="width:80px" /></td>
                <td>券面额</td>
                <td><input id="txtSendCertbagsAmt" runat="server" type="text" style="width:80px" readonly="readonly" /></td>
            </tr>
        </table>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <asp:HiddenField ID="HFlowID" runat="server" />
                <asp:Button ID="btnGetData" runat="server" OnClick="btnGetData_Click" style="display:none" />
                <evm:GridViewEx ID="gvVipRecharge" runat="server" OnBindData="gvVipRecharge_Bind" AllowPaging="true" PageSize="20">
                    <Columns>
                        <evm:BoundFieldEx DataField="flow_id" ColName="flow_id" HeaderText="流水号" />
                        <evm:BoundFieldEx DataField="branch_no" ColName="branch_no" HeaderText="机构" />
                        <evm:BoundFieldEx DataField="branch_name" ColName="branch_name" HeaderText="机构名称" />
                        <evm:BoundFieldEx DataField="start_amt" ColName="start_amt" HeaderText="起始金额" GlobalFormat="Amount" />
                        <evm:BoundFieldEx DataField="end_amt" ColName="end_amt" HeaderText="截止金额" GlobalFormat="Amount" />
                        <evm:BoundFieldEx DataField="send_amt" ColName="send_amt" HeaderText="赠送金额" GlobalFormat="Amount" />
                        <evm:BoundFieldEx DataField="send_acc" ColName="send_acc" HeaderText="赠送积分" GlobalFormat="Amount" />
                        <evm:BoundFieldEx DataField="send_cnt" ColName="send_cnt" HeaderText="赠送次数" />
                        <evm:BoundFieldEx DataField="begin_date" ColName="begin_date" HeaderText="开始日期" GlobalFormat="Date" />
                        <evm:BoundFieldEx DataField="end_date" ColName="end_date" HeaderText="结束日期" GlobalFormat="Date" />
                        <evm:BoundFieldEx DataField="send_cert_code" ColName="send_cert_code" HeaderText="赠券" />
                        <evm:BoundFieldEx DataField="send_cert_perqty" ColName="send_cert_perqty" HeaderText="每次张数" />
                        <evm:BoundFieldEx DataField="certbags_id" ColName="certbags_id" HeaderText="券包" />
                        <evm:BoundFieldEx DataField="certbags_name" ColName="certbags_name" HeaderText="券包名称" />
                    </Columns>
                </evm:GridViewEx>
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
