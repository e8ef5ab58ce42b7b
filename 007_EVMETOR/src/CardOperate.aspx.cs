/*
 * Handles the card lifecycle operations on a looked-up member card: report lost (GS), restore
 * (HF), refund and return the card (TK), and void (ZF). btnQuery_Click finds the card with
 * getCardInfo, which builds its filter from the typed text and the chosen search condition. When
 * nothing matches, it opens a member picker window instead. The four operation buttons pass their
 * code to btnSign_Click. That method reads the card again, rejects it if it is inactive, still
 * holds money, is already in the target state, has stored luggage, or is void, blacklisted or
 * invalid. It then calls the matching RMVipInfoBll method and redisplays the card. Balances are
 * encrypted strings, decrypted for checks and display.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.Common;
using EVMETOR.Web.PublicComponent;

public partial class ProCode_Vip_CardOperate : BasePage
{
    /// <summary>
    /// Business-layer object for lookups, encryption and decryption of balances, luggage checks,
    /// and the four status operations.
    /// </summary>
    RMVipInfoBll _rmVipInfoBll = new RMVipInfoBll();
    /// <summary>
    /// Stored value, or "0" if absent; getCardInfo sends it as the vipManageByArea filter.
    /// </summary>
    public string VipManageByArea//0正常 1区域管理 2总部管理
    {
        get
        {
            if (ViewState["vip_manage_by_area"] == null)
            {
                return "0";
            }
            else
            {
                return ViewState["vip_manage_by_area"].ToString();
            }
        }
    }

    /// <summary>
    /// 页面载入
    /// </summary>
    /// <param name="sender">被调用者</param>
    /// <param name="e">事件参数</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Unlike the card-change page, this reloads vip_manage_by_area on every request, postbacks
        // included, so a changed setting takes effect on the next click.
        ViewState["vip_manage_by_area"] = PubClass.GetSystemValue("vip_manage_by_area", "0");
        string ShowType = PubClass.GetSystemValue("nameOrPhone_ShowType", "0");

        // The read-only and click wiring is set up only on the first request; after that the
        // attributes are kept in view state.
        if (!this.IsPostBack && ShowType.Equals("0"))
        {
            vip_name.Enabled = true;
            vip_name.Attributes.Add("readOnly", "true");
            vip_name.Attributes.Add("onclick", "showhidden_name('vip_name_hiddenshow','vip_name_show');");
            vip_name_hidden.Attributes.Add("readOnly", "true");
            vip_name_hidden.Attributes.Add("onclick", "showhidden_name('vip_name_show','vip_name_hiddenshow');");
            vip_tel.Enabled = true;
            vip_tel.Attributes.Add("readOnly", "true");
            vip_tel.Attributes.Add("onclick", "showhidden_name('vip_tel_hiddenshow','vip_tel_show');");
            vip_tel_hidden.Attributes.Add("readOnly", "true");
            vip_tel_hidden.Attributes.Add("onclick", "showhidden_name('vip_tel_show','vip_tel_hiddenshow');");
        }
    }
    /// <summary>
    /// 查询
    /// </summary>
    /// <param name="sender">被调用者</param>
    /// <param name="e">事件参数</param>
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // An empty search box is rejected before any lookup.
        if (string.IsNullOrEmpty(txtVipInfoNO.objNo.Text.Trim()))
        {
            ShowTip("没有有效的会员！");
            return;
        }

        t_rm_vip_info vipObj = getCardInfo();
        if (vipObj == null)
        {
            // When no card matches, a member selection window opens with the typed text as its
            // query. It also receives the client ids of the number box, btnQuery and btnZero,
            // which HidButtonID, txtNO and zero refer to. The typed text goes through
            // JavaScriptStringEncode.
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>PopWindow('../../CommonPage/VipSelect.aspx?HidButtonID=" + btnQuery.ClientID + "&txtShow=" + this.txtVipInfoNO.objNo.ClientID + "&txtNO=" + this.txtVipInfoNO.objNo.ClientID + "&txtName=&txtQuery=" + HttpUtility.JavaScriptStringEncode(txtVipInfoNO.objNo.Text.Trim()) + "&zero=" + btnZero.ClientID + "','dialogHeight=452px;dialogWidth=581px;title=会员选择;center=yes; scroll=no; resizable=no; status=no','')</script>", false);
            return;
        }
        ShowInfo(vipObj);
    }
    /// <summary>
    /// 挂失
    /// </summary>
    /// <param name="sender">被调用者</param>
    /// <param name="e">事件参数</param>
    protected void btnGS_Click(object sender, EventArgs e)
    {
        // Each operation button only supplies its two-letter code, so all checks and saving live
        // in btnSign_Click.
        btnSign_Click("GS");
    }
    /// <summary>
    /// 恢复
    /// </summary>
    /// <param name="sender">被调用者</param>
    /// <param name="e">事件参数</param>
    protected void btnHF_Click(object sender, EventArgs e)
    {
        btnSign_Click("HF");
    }
    /// <summary>
    /// 退卡
    /// </summary>
    /// <param name="sender">被调用者</param>
    /// <param name="e">事件参数</param>
    protected void btnTK_Click(object sender, EventArgs e)
    {
        btnSign_Click("TK");
    }
    /// <summary>
    /// 作废
    /// </summary>
    /// <param name="sender">被调用者</param>
    /// <param name="e">事件参数</param>
    protected void btnZF_Click(object sender, EventArgs e)
    {
        btnSign_Click("ZF");
    }
    /// <summary>
    /// 签卡
    /// </summary>
    /// <param name="operStatus">GS 挂失 HF 恢复 TK 退卡 ZF 作废</param>
    protected void btnSign_Click(string operStatus)
    {
        // The card is read again here, so the checks use current database data rather than what
        // the last query showed.
        if (string.IsNullOrEmpty(txtVipInfoNO.objNo.Text.Trim()))
        {
            ShowTip("卡ID不能为空！");
            return;
        } 
        t_rm_vip_info vipObj = getCardInfo();
        if (vipObj == null)
        {
            ShowTip("没有您要查的卡号！");
            return;
        }
        //###_特别注意下卡状态的转换, 0(正常), 2(挂失), 3(作废), 4(黑名单), 9(未激活)
        if (vipObj.card_status == "9")
        {
            // The inactive check compares the raw status string with "9".
            ShowTip("此卡还未激活！");
            return;
        }
            
        // A positive balance blocks TK and ZF but not GS or HF. Example: a card holding 10 can be
        // reported lost but not voided until the balance is refunded.
        decimal residual_amt = Convert.ToDecimal(_rmVipInfoBll.Decrypt(vipObj.residual_amt));//解密
        if ((operStatus != "GS") && (operStatus != "HF") && (residual_amt > 0))
        {
            ShowTip("此卡有余额,请先退余额！");
            return;
        }


        // This template is filled only by the status check further down as "此卡已{状态}，不能{操作}". The
        // same-state checks below replace it with fixed text.
        string messageError = "此卡已{0}，不能{1}";
        string statusText = "";

        string operText = "";
        bool messageErrorFlag = false;
        bool IsExistHangbag = false;
        switch (operStatus)
        {
            // Each case flags a request to move the card into the state it already has. It also
            // sets operText, the verb used in later messages.
            case "GS":
                {
                    CardStatus status = (CardStatus)Convert.ToInt16(vipObj.card_status);
                    if (status == CardStatus.loseReport)
                    {
                        messageErrorFlag = true;
                        messageError = string.Format("此卡已挂失，不需要挂失");
                    }
                    operText = "挂失";
                    break;
                }
            case "HF":
                {
                    CardStatus status = (CardStatus)Convert.ToInt16(vipObj.card_status);
                    if (status == CardStatus.normal)
                    {
                        messageErrorFlag = true;
                        messageError = string.Format("此卡已正常，不需要恢复");
                    }
                    operText = "恢复";
                    break;
                }
            case "TK":
                {
                    CardStatus status = (CardStatus)Convert.ToInt16(vipObj.card_status);
                    if (status == CardStatus.loseReport)
                    {
                        messageErrorFlag = true;
                        messageError = string.Format("此卡已挂失，不能退卡");
                    }
                    operText = "退卡";
                    // The luggage check returns at once, so for TK and ZF it takes priority over
                    // the already-lost or already-void message flagged just above.
                    IsExistHangbag = _rmVipInfoBll.CardNoHasLuggageInfo(vipObj.card_no);
                    if (IsExistHangbag==true)
                    {
                        ShowTip("此卡有寄存信息，不允许退卡，请先取货！");
                        return;
                    }
                    break;
                }
            case "ZF":
                {
                    CardStatus status = (CardStatus)Convert.ToInt16(vipObj.card_status);
                    if (status == CardStatus.cancellation)
                    {
                        messageErrorFlag = true;
                        messageError = string.Format("此卡已作废，不能作废");
                    }
                    operText = "作废";
                    // As with TK, a card with luggage records cannot be voided.
                    IsExistHangbag = _rmVipInfoBll.CardNoHasLuggageInfo(vipObj.card_no);
                    if (IsExistHangbag == true)
                    {
                        ShowTip("此卡有寄存信息，不允许作废，请先取货！");
                        return;
                    }
                    break;
                }
        }
        // A same-state conflict stops the operation before the general status check.
        if (messageErrorFlag)
        {
            ShowTip(string.Format(messageError));
            return;
        }
        //###_特别注意下卡状态的转换, 0(正常), 2(挂失), 3(作废), 4(黑名单), 5(无效), 7(变更未结算), 8(充值未结算), 9(未激活)
        switch ((CardStatus)Convert.ToInt16(vipObj.card_status))
        {
            // Void, blacklisted and invalid cards are refused for every operation. Example: HF on
            // a blacklisted card gives "此卡已黑名单，不能恢复". Other statuses leave statusText empty and
            // continue.
            case CardStatus.cancellation:
                statusText = "作废";
                break;
            case CardStatus.blackList:
                statusText = "黑名单";
                break;
            case CardStatus.invalid:
                statusText = "无效";
                break;
        }
        if (!string.IsNullOrEmpty(statusText))
        {
            ShowTip(string.Format(messageError, statusText, operText));
            return;
        }
        // The operator and login branch are recorded on the card object handed to the business
        // layer.
        vipObj.oper_id = GVar.OperId;
        vipObj.branch_no = GVar.LoginBranchNo;
        //###_特别注意下卡状态的转换, 0(正常), 2(挂失), 3(作废), 4(黑名单), 9(未激活)
        bool isSuccess = true;
        // Receives the reason from whichever business method fails, or a local message from the
        // negative-balance checks.
        string Error = "";
        switch (operStatus)
        {
            // GS and HF each get a new sheet number from GetSheetNo("PT") for the status change
            // record.
            case "GS":
                isSuccess = _rmVipInfoBll.SignLost(vipObj, PubClass.GetSheetNo("PT"), ref Error);
                // The in-memory status is set to the target value right after the call, so
                // ShowInfo shows the new state.
                vipObj.card_status = 2.ToString();
                break;
            case "HF":
                isSuccess = _rmVipInfoBll.SignNOLost(vipObj, PubClass.GetSheetNo("PT"), ref Error);
                vipObj.card_status = 0.ToString();
                break;
            // The refund path is wrapped in its own try, so a config, decryption or save exception
            // becomes a failure message rather than an error page.
            case "TK":
                try
                {
                    // An empty pos_sav_min gives a limit of 0; otherwise the text is parsed
                    // through SIString.TryDec.
                    string Mmin = CommonBLL.GetSystemValue("pos_sav_min").ToString().Trim();
                    decimal max_PosSav = Mmin == "" ? 0 : SIString.TryDec(Mmin);

                    decimal residual_amt1 = Convert.ToDecimal(_rmVipInfoBll.Decrypt(vipObj.residual_amt));//解密
                    // When pos_sav_tkzf is anything other than "1", a negative balance blocks the
                    // refund. The break leaves the switch with isSuccess false.
                    if (CommonBLL.GetSystemValue("pos_sav_tkzf", "1").ToString().Trim() != "1" && residual_amt1 < 0)
                    {
                        isSuccess = false;
                        Error = "余额为负数，不允许退卡！";
                        break;
                    }
                    // A balance above the limit is split: the excess goes into save_amt and the
                    // stored balance is capped at the limit. Otherwise save_amt is 0 and the
                    // balance is kept. Positive balances were already turned away above, so with
                    // the default limit of 0 the else branch runs.
                    if (residual_amt1 > max_PosSav)
                    {
                        vipObj.save_amt = residual_amt1 - max_PosSav;
                        vipObj.residual_amt = _rmVipInfoBll.Encrypt(max_PosSav.ToString());//加密
                    }
                    else
                    {
                        vipObj.save_amt = 0;
                        vipObj.residual_amt = _rmVipInfoBll.Encrypt(residual_amt1.ToString());//加密
                    }

                    // A sheet number is drawn only when save_amt is nonzero; otherwise SignOut
                    // receives an empty voucher number.
                    string voucher_no = "";
                    if (vipObj.save_amt != 0)
                    {
                        voucher_no = PubClass.GetSheetNo("PT");
                    }
                    // SignOut also receives the operator GUID, which the other three operations do
                    // not pass.
                    isSuccess = _rmVipInfoBll.SignOut(vipObj, voucher_no, ref Error, GVar.OperGuid);
                    vipObj.card_status = 3.ToString();
                }
                catch (Exception ex)
                {
                    isSuccess = false;
                    Error = ex.Message;
                }
                break;
            // ZF repeats the negative-balance rule under the same pos_sav_tkzf setting, without a
            // separate try block.
            case "ZF":
                decimal residual_amt2 = Convert.ToDecimal(_rmVipInfoBll.Decrypt(vipObj.residual_amt));//解密
                if (CommonBLL.GetSystemValue("pos_sav_tkzf", "1").ToString().Trim() != "1" && residual_amt2 < 0)
                {
                    isSuccess = false;
                    Error = "余额为负数，不允许作废！";
                    break;
                }
                // After a void call the local status becomes "3", the same value written for TK.
                isSuccess = _rmVipInfoBll.SignDestory(vipObj, PubClass.GetSheetNo("PT"), ref Error);
                vipObj.card_status = 3.ToString();
                break;
        }
        // Exactly one alert is raised per operation: success, or failure with Error filled in.
        if (!isSuccess)
        {
            ShowTip(string.Format(operText + "操作失败,{0}！", Error));
        }
        else
        {
            ShowTip(operText + "操作成功！");
        }
        // The card is redisplayed from the locally updated object, not read again.
        ShowInfo(vipObj);
    }
    /// <summary>
    /// 得到卡信息
    /// </summary>
    /// <returns>卡信息 可能为null</returns>
    private t_rm_vip_info getCardInfo()
    {
        // The search text and the dropdown's selected condition are combined by GetCardSql into
        // the where clause.
        string condt = txtVipInfoNO.objNo.Text.Trim();
        string condition = ddlCondition.SelectedValue;
        string strwhere;
        strwhere = _rmVipInfoBll.GetCardSql(condt, condition);

        // Both the raw text and the built clause are sent, together with the session scope from
        // GVar and the area-management mode.
        Dictionary<string, string> htable = new Dictionary<string, string>();
        htable.Add("condt", condt);
        htable.Add("strwhere", strwhere);
        htable.Add("isAreaLogin", GVar.IsAreaOper.ToString());
        htable.Add("vipManageByArea", VipManageByArea);
        htable.Add("isVipOnly", GVar.IsVipOnly);
        htable.Add("currentBranchTradeType", GVar.TradeType);
        htable.Add("loginBranchNo", GVar.LoginBranchNo);
        htable.Add("areaNo", GVar.CBranchAearNo);
        htable.Add("oper_id", GVar.OperId);
        htable.Add("sale_flag", GVar.Sale_flag.ToString());
        htable.Add("sale_id", GVar.Sale_id);
        DataTable dt = _rmVipInfoBll.GetVipInfoList(htable);
        // The first row wins when several cards match; no rows or a null table gives null.
        if (dt == null || dt.Rows.Count < 1)
        {
            return null;
        }
        // save_amt and oper_date are converted without a DBNull check, and pass and mobile_hidden
        // are read here as well.
        t_rm_vip_info vipObj = new t_rm_vip_info()
        {
            card_id = dt.Rows[0]["card_id"].ToString(),
            card_no = dt.Rows[0]["card_no"].ToString(),
            vip_name = dt.Rows[0]["vip_name"].ToString(),
            vip_tel = dt.Rows[0]["mobile"].ToString(),
            residual_amt = dt.Rows[0]["residual_amt"].ToString(),
            card_status = dt.Rows[0]["card_status"].ToString(),
            save_amt = Convert.ToDecimal(dt.Rows[0]["save_amt"].ToString()),
            oper_date = Convert.ToDateTime(dt.Rows[0]["oper_date"].ToString()),
            pass = dt.Rows[0]["pass"].ToString(),
            vip_tel_hidden = dt.Rows[0]["mobile_hidden"].ToString(),
            vip_name_hidden = dt.Rows[0]["vip_name_hidden"].ToString(),
        };
        return vipObj;
    }
    /// <summary>
    /// 载人信息
    /// </summary>
    /// <param name="vipObj">载人信息</param>
    private void ShowInfo(t_rm_vip_info vipObj)
    {
        card_id.Text = vipObj.card_id;
        card_no.Text = vipObj.card_no;
        vip_name.Text = vipObj.vip_name;
        vip_name_hidden.Text = vipObj.vip_name_hidden;
        vip_tel_hidden.Text = vipObj.vip_tel_hidden;
        vip_tel.Text = vipObj.vip_tel;
        // The balance is decrypted, then formatted as an amount for display.
        residual_amt.Text = PubClass.FormatAmount(Convert.ToDecimal(_rmVipInfoBll.Decrypt(vipObj.residual_amt)).ToString());
        // The status string is parsed as Int16 and matched against CardStatus; unmatched values
        // show as "无效".
        switch ((CardStatus)Convert.ToInt16(vipObj.card_status))//###_特别注意下卡状态的转换, 0(正常), 2(挂失), 3(作废), 4(黑名单), 9(未激活)
        {
            case CardStatus.normal:
                {
                    card_status.Text = "正常";
                    break;
                }
            case CardStatus.loseReport:
                {
                    card_status.Text = "挂失";
                    break;
                }
            case CardStatus.cancellation:
                {
                    card_status.Text = "作废";
                    break;
                }
            case CardStatus.blackList:
                {
                    card_status.Text = "黑名单";
                    break;
                }
            case CardStatus.notActive://未激活
                {
                    card_status.Text = "未激活";
                    break;
                }
            default:
                {
                    card_status.Text = "无效";
                    break;
                }
        }
        // The save_amt box repeats the formatted balance text rather than the model's save_amt
        // value.
        save_amt.Text = residual_amt.Text;
        oper_date.Text = vipObj.oper_date.ToShortDateString();
        // The stored pass value is placed in the box through its value attribute rather than its
        // Text property.
        pass.Attributes.Add("value", vipObj.pass);
    }

    private void ShowTip(string mess)
    {
        // The message passes through JavaScriptStringEncode, so quotes in it cannot end the alert
        // string early.
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript", "<script>alert('" + HttpUtility.JavaScriptStringEncode(mess) + "');</script>", false);
    }
    /// <summary>
    /// 当找到会员清空按钮事件
    /// </summary>
    /// <param name="sender">被调用者</param>
    /// <param name="e">事件参数</param>
    protected void btnZero_Click(object sender, EventArgs e)
    {
        // Clears the number, name and display boxes of the member selector, then alerts that no
        // valid member was found.
        this.txtVipInfoNO.objName.Text = "";
        this.txtVipInfoNO.objNo.Text = "";
        this.txtVipInfoNO.objTextShow.Text = "";
        BasePage.Alert("未查询到有效会员",this.Page);
    }

}
