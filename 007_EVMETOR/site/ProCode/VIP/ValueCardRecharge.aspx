<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProCode_VIP_ValueCardRecharge" %>
<%@ Register Src="~/Controls/UCBaseCode.ascx" TagName="UCBaseCode" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>储值卡充值</title>
    <script type="text/javascript">
        // Name and phone show in full or with characters hidden; a click on one box shows the other.
        function showhidden_name(showId, hideId) {
            document.getElementById(showId).style.display = '';
            document.getElementById(hideId).style.display = 'none';
        }
        // Opening a card by the micro-shop's QR code needs the micro-shop (wxd_shopid).
        function ShowWxdQrCode(opened) {
            alert(opened ? '请会员用微信扫描微店的会员二维码开卡' : '微店未开通，不能扫码开卡');
            return false;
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
                            <asp:Button ID="btnCrtVip" runat="server" Text="扫码开卡" />
                            <asp:Button ID="btnZero" runat="server" OnClick="btnZero_Click" style="display:none" />
                        </td>
                    </tr>
                </table>
                <table>
                    <tr>
                        <td>卡号</td><td><asp:TextBox ID="card_id" runat="server" ReadOnly="true" /></td>
                        <td>卡面号</td><td><asp:TextBox ID="card_no" runat="server" ReadOnly="true" /></td>
                        <td>卡类别</td><td><asp:TextBox ID="card_type" runat="server" ReadOnly="true" /></td>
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
                        <td>充值金额</td>
                        <td><asp:TextBox ID="recharge_amt" runat="server" AutoPostBack="true" OnTextChanged="recharge_amt_TextChanged" /></td>
                        <td>实收金额</td>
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
                    <tr>
                        <td>赠送金额</td>
                        <td><asp:TextBox ID="txtSendAmt" runat="server" /></td>
                        <td><span id="flcnt" runat="server">分次</span></td>
                        <td><input id="txtSendCnt" runat="server" type="text" /></td>
                        <td>赠送积分</td>
                        <td><input id="txtSendAcc" runat="server" type="text" /></td>
                    </tr>
                    <tr>
                        <td>赠券</td>
                        <td><input id="txtSendCert" runat="server" type="text" readonly="readonly" /></td>
                        <td>每次张数</td>
                        <td><input id="txtSendCertQty" runat="server" type="text" readonly="readonly" /></td>
                        <td>次数 / 面额</td>
                        <td><input id="txtSendCertCnt" runat="server" type="text" readonly="readonly" /><input id="txtSendCertAmt" runat="server" type="text" readonly="readonly" /></td>
                    </tr>
                    <tr>
                        <td>券包</td>
                        <td><input id="txtSendCertbagsID" runat="server" type="text" readonly="readonly" /></td>
                        <td>售价 / 份数</td>
                        <td><input id="txtSendCertbagsPrice" runat="server" type="text" readonly="readonly" /><input id="txtSendCertbagsSaleNum" runat="server" type="text" readonly="readonly" /></td>
                        <td>券面额</td>
                        <td><input id="txtSendCertbagsAmt" runat="server" type="text" readonly="readonly" /></td>
                    </tr>
                </table>
                <div id="div_IsSpecial" runat="server">
                    <table>
                        <tr>
                            <td><asp:CheckBox ID="chkIsSpecial" runat="server" Text="专项储值" AutoPostBack="true" OnCheckedChanged="chkIsSpecial_CheckedChanged" /></td>
                            <td>
                                <asp:DropDownList ID="ddlSaleItems" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlSaleItems_SelectedIndexChanged">
                                    <asp:ListItem Text="类别" Value="C" />
                                    <asp:ListItem Text="品牌" Value="B" />
                                    <asp:ListItem Text="商品" Value="I" />
                                    <asp:ListItem Text="计次" Value="J" />
                                </asp:DropDownList>
                            </td>
                            <td>
                                <uc1:UCBaseCode ID="txtClass" runat="server" UCBaseType="ItemClass" PageName="ValueCardRecharge_Multi" />
                                <uc1:UCBaseCode ID="txtBrand" runat="server" UCBaseType="Brand" PageName="ValueCardRecharge_Multi" />
                                <uc1:UCBaseCode ID="txtItem" runat="server" UCBaseType="ItemWholeSale" PageName="ValueCardRecharge_Multi" />
                            </td>
                            <td>有效期</td>
                            <td><asp:TextBox ID="txtSpecialStartDate" runat="server" /> 至 <asp:TextBox ID="txtSpecialEndDate" runat="server" /></td>
                        </tr>
                        <tr>
                            <td><asp:CheckBox ID="chkIsSpecialSend" runat="server" Text="专项赠送" AutoPostBack="true" OnCheckedChanged="chkIsSpecialSend_CheckedChanged" /></td>
                            <td>
                                <asp:DropDownList ID="ddlSaleItemsSend" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlSaleItemsSend_SelectedIndexChanged">
                                    <asp:ListItem Text="类别" Value="C" />
                                    <asp:ListItem Text="品牌" Value="B" />
                                    <asp:ListItem Text="商品" Value="I" />
                                    <asp:ListItem Text="计次" Value="J" />
                                </asp:DropDownList>
                            </td>
                            <td>
                                <uc1:UCBaseCode ID="txtClassSend" runat="server" UCBaseType="ItemClass" PageName="ValueCardRecharge_Multi" />
                                <uc1:UCBaseCode ID="txtBrandSend" runat="server" UCBaseType="Brand" PageName="ValueCardRecharge_Multi" />
                                <uc1:UCBaseCode ID="txtItemSend" runat="server" UCBaseType="ItemWholeSale" PageName="ValueCardRecharge_Multi" />
                            </td>
                            <td>有效期</td>
                            <td><asp:TextBox ID="txtSpecialSendStartDate" runat="server" /> 至 <asp:TextBox ID="txtSpecialSendEndDate" runat="server" /></td>
                        </tr>
                    </table>
                </div>
                <div>
                    <asp:Button ID="btnAdd" runat="server" Text="充值" OnClick="btnAdd_Click" />
                    <asp:TextBox ID="hidFlowId" runat="server" style="display:none" />
                    <asp:TextBox ID="hidTradeNo" runat="server" style="display:none" />
                    <asp:TextBox ID="hidZfbPayAmt" runat="server" style="display:none" />
                    <asp:TextBox ID="hideCardType" runat="server" style="display:none" />
                    <asp:TextBox ID="hidPrintModel" runat="server" style="display:none" />
                    <input id="txtAccFlag" runat="server" type="hidden" value="0" />
                    <asp:Button ID="hidPayBack" runat="server" OnClick="hidPayBack_Click" style="display:none" />
                    <asp:Button ID="btnPosCardPrint" runat="server" OnClick="btnPosCardPrint_Click" style="display:none" />
                </div>
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
