/*
 * Runs the stored-value card reverse top-up (refund) page: an operator looks up a member card,
 * ticks a reversible top-up record in gvList, enters the refund and paid-back amounts, and the
 * card balance is lowered through RMVipInfoBll. btnQ_Click loads and shows the card. btnAdd_Click
 * checks settings, card state, dates and limits, then either posts the refund at once through
 * UpdateResidualAmt or, for ZFB, WXF and SPY, opens a payment dialog and leaves the flow number in
 * hidFlowId for hidPayBack_Click to finish with. After a successful refund, UpdateResidualAmt
 * packs the receipt values into the comma-separated hidPrintModel text, which
 * btnPosCardPrint_Click splits again to print an HTML or plain-text slip. The card lookup
 * dictionary is rebuilt from GVar in three places, and the balance passes between its stored form
 * and decimal only through the BLL's Decrypt and Encrypt.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using EVMETOR.Common;
using EVMETOR.WebControl;
using EVMETOR.WebControlNew;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.Web.PublicComponent;
using System.Runtime.InteropServices;

public partial class ProCode_VIP_ValueCardRefund : BasePage
{
    /// <summary>
    /// 储值业务
    /// </summary>
    private RMVipInfoBll _objVipInfoBll = new RMVipInfoBll();
    /// <summary>
    /// 会员类别
    /// </summary>
    private RMVipTypeBll _objVipTypeBll = new RMVipTypeBll();
    /// <summary>
    /// rmviipInfobll
    /// </summary>
    private RMVipInfoBll _rmVipInfoBll = new RMVipInfoBll();

    /// <summary>
    /// 分店信息
    /// </summary>
    private BDBranchInfoBll _objBranchBll = new BDBranchInfoBll();

    private RMVipSaveSetBll _saveBll = new RMVipSaveSetBll();

    /// <summary>
    /// Supplies the payment-way list bound to ddlPayType in Page_Load, with pay_name as text and
    /// pay_way as value; btnAdd_Click then switches on these values (ZFB, WXF, SPY, RMB, CRD).
    /// </summary>
    private BDPaymentInfoBll _bib = new BDPaymentInfoBll();

    /// <summary>
    /// Set from the TradeVersions setting during the first page load.
    /// </summary>
    private string tradeVersion = "";

    /// <summary>
    /// Win32 INI reader: copies the value of key under section in filePath into retVal (at most
    /// size characters), or def when the key is absent, and returns the number of characters
    /// copied; btnPosCardPrint_Click uses it for the receipt font size.
    /// </summary>
    [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
    private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

    /// <summary>
    /// 处理方式
    /// </summary>
    public string VipManageByArea
    {
        get
        {
            // ViewState keeps the setting that Page_Load stores on the first request; until it is
            // stored, the property answers "0".
            if (this.ViewState["vip_manage_by_area"] == null)
                return "0";

            return this.ViewState["vip_manage_by_area"].ToString();
        }
    }

    /// <summary>
    /// 页面加载
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Initial setup runs only on the first request; bound items and added attributes are
        // carried by ViewState on postbacks.
        if (!IsPostBack)
        {
            // Pressing Enter in the card box clicks btnQ on the client, so typing a card number
            // and pressing Enter runs btnQ_Click.
            cardid.Attributes.Add("onkeydown", "if(event.keyCode == 13){document.getElementById('" + this.btnQ.ClientID + "').click();}");

            // Stored in ViewState so that VipManageByArea, which every GetVipInfo lookup sends,
            // keeps the same value on later postbacks without rereading settings.
            this.ViewState["vip_manage_by_area"] = PubClass.GetSystemValue("vip_manage_by_area", "0");
            ddlPayType.DataSource = _bib.GetPayCode(true);
            ddlPayType.DataTextField = "pay_name";
            ddlPayType.DataValueField = "pay_way";
            ddlPayType.DataBind();
            if (this.ddlPayType != null && this.ddlPayType.Items.Count > 0)
            {
                // Cash (RMB) is the default refund way; in btnAdd_Click it falls into the default
                // branch of the switch and posts immediately, with no dialog.
                this.ddlPayType.SelectedValue = "RMB";
            }
            tradeVersion = PubClass.GetSystemValue("TradeVersions", "");
            txtSaleman.objTextShow.Style.Value = "width:109px";
            txtSaleman.objTextShow.Enabled = false;
            txtSaleman.objbtnNO.Style.Value = "position:relative;left:-40px";
            // Shows the grid's empty state until a card is loaded and ShowDataToUI rebinds it.
            this.gvList.ResetEmptyData();

            string nameOrPhone_ShowType = PubClass.GetSystemValue("nameOrPhone_ShowType", "0");
            // With setting value "0", the name, phone and mobile boxes become read-only, and each
            // click calls showhidden_name with the ids of the pair to show and hide, toggling
            // between the visible value and its *_hidden counterpart that ShowDataToUI fills.
            if (nameOrPhone_ShowType.Equals("0"))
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

                mobile.Enabled = true;
                mobile.Attributes.Add("readOnly", "true");
                mobile.Attributes.Add("onclick", "showhidden_name('mobile_hiddenshow','mobile_show');");

                mobile_hidden.Attributes.Add("readOnly", "true");
                mobile_hidden.Attributes.Add("onclick", "showhidden_name('mobile_show','mobile_hiddenshow');");
            }
        }

        // This sits outside the IsPostBack block, so the header script for gvList is registered on
        // every request, including postbacks.
        RegisterJs2("", "SetHeader('div_RootHeader','gvList', 'divList')", this.Page);
    }

    /// <summary>
    /// 根据卡号查询
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnQ_Click(object sender, EventArgs e)
    {
        // Blank or whitespace input only focuses the box and alerts; nothing is looked up.
        if (cardid.Text.Trim() != "")
        {
            bool isAreaLogin = GVar.IsAreaOper;
            string branchNo = GVar.CBranchAearNo;
            // Same key set that btnAdd_Click and UpdateResidualAmt build: the typed card_id plus
            // the operator's area, branch, trade type and salesman context taken from GVar.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("card_id", cardid.Text.Trim());
            dic.Add("isAreaLogin", GVar.IsAreaOper.ToString());
            dic.Add("vipManageByArea", this.VipManageByArea);
            dic.Add("isVipOnly", GVar.IsVipOnly);
            dic.Add("currentBranchTradeType", GVar.TradeType);
            dic.Add("loginBranchNo", GVar.LoginBranchNo);
            dic.Add("areaNo", GVar.CBranchAearNo);
            dic.Add("oper_id", GVar.OperId);
            dic.Add("sale_flag", GVar.Sale_flag.ToString());
            dic.Add("sale_id", GVar.Sale_id);

            // A null result means no card matched within the operator's scope.
            t_rm_vip_info info = this._objVipInfoBll.GetVipInfo(dic);

            if (info != null)
            {
                // Cards whose type has no name are refused before anything is shown.
                if (string.IsNullOrEmpty(info.Type_Name))
                {
                    RegisterJs2("SHOW", "alert('此卡卡类别不存在！')", this.Page);
                    cardid.Focus();
                    return;
                }

                // Only cards with SavingFlag "1" are stored-value cards; for any other card, the
                // card type display is cleared and txtvip_type is reset to "ALL", as ClearUI does.
                if (info.SavingFlag != "1")
                {
                    RegisterJs2("SHOW", "alert('此卡不是储值卡！')", this.Page);
                    card_type.Text = "";
                    txtvip_type.Value = "ALL";
                    cardid.Focus();
                    return;
                }

                // Fills the detail boxes and rebinds gvList for this card, then moves focus to the
                // refund amount.
                ShowDataToUI(info);
                info = null;
                recharge_amt.Focus();
            }
            else
            {
                // No match: opens the VipSelect dialog prefilled with the typed text, passes the
                // client ids of btnQ, cardid and btnZero, and clears the previous card's details.
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>PopWindow('../../CommonPage/VipSelect.aspx?HidButtonID=" + btnQ.ClientID + "&txtShow=" + cardid.ClientID + "&txtNO=" + cardid.ClientID + "&txtName=&txtQuery=" + cardid.Text.Trim().ToString() + "&zero=" + this.btnZero.ClientID + "','dialogHeight=452px;dialogWidth=581px;title=会员选择;center=yes; scroll=no; resizable=no; status=no','')</script>", false);
                cardid.Focus();
                ClearUI();
            }
        }
        else
        {
            cardid.Focus();
            RegisterJs2("SHOW2", "alert('请输入会员ID！')", this.Page);
        }

        // Reached after a display, a miss or blank input; the early returns above for a missing
        // type or a non-savings card leave the amount boxes as they were.
        recharge_amt.Text = "";
        pay_amt.Text = "";
    }

    /// <summary>
    /// 绑定UI
    /// </summary>
    /// <param name="model"></param>
    private void ShowDataToUI(t_rm_vip_info model)
    {
        // card_id is written before the grid rebind below because DataBindGridView reads
        // card_id.Text to choose which records to list.
        card_id.Text = model.card_id;
        card_no.Text = model.card_no;
        vip_name.Text = model.vip_name;
        card_type.Text = model.Type_Name;
        txtvip_type.Value = model.card_type;
        vip_tel.Text = model.vip_tel;
        mobile.Text = model.mobile;
        this.vip_name_hidden.Text = model.vip_name_hidden;
        this.vip_tel_hidden.Text = model.vip_tel_hidden;
        this.mobile_hidden.Text = model.mobile_hidden;

        // card_status is a numeric string converted to Int16 and cast to CardStatus; any value
        // that is not one of the four named members shows 无效.
        switch ((CardStatus)Convert.ToInt16(model.card_status))
        {
            case CardStatus.NormalUse: card_status.Text = "正常"; break;
            case CardStatus.Loss: card_status.Text = "挂失"; break;
            case CardStatus.Invalid: card_status.Text = "作废"; break;
            case CardStatus.BlackList: card_status.Text = "黑名单"; break;
            default: card_status.Text = "无效"; break;
        }

        // 格式化次数
        use_num.Text = PubClass.FormatNum((model.use_num).ToString());

        decimal _residual_amt = new decimal(0);

        // The BLL decodes the stored balance before formatting; the page uses the same Decrypt
        // wherever it needs the balance as a number.
        _residual_amt = this._objVipInfoBll.Decrypt(model.residual_amt);
        residual_amt.Text = PubClass.FormatAmount(_residual_amt);

        // A null now_acc_num is shown as a formatted zero rather than left blank.
        now_acc_num.Text =  model.now_acc_num.HasValue ? PubClass.FormatAmount(model.now_acc_num.ToString()): PubClass.FormatAmount("0" );
        // Resetting to page 0 keeps the previous card's page index from being applied to the new
        // card's record list.
        gvList.CurrentPageIndex = 0;
        this.gvList.DataTableBing();
    }

    /// <summary>
    /// 清空UI
    /// </summary>
    private void ClearUI()
    {
        // Mirrors ShowDataToUI field by field and sets txtvip_type back to "ALL"; gvList is left
        // as it is.
        card_id.Text = "";
        card_no.Text = "";
        txtvip_type.Value = "ALL";
        card_type.Text = "";
        vip_name.Text = "";
        vip_tel.Text = "";
        mobile.Text = "";
        card_status.Text = "";
        use_num.Text = "";
        residual_amt.Text = "";
        now_acc_num.Text = "";
        vip_name_hidden.Text = "";
        vip_tel_hidden.Text = "";
        mobile_hidden.Text = "";
    }


    /// <summary>
    /// 反充值
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        // Grace days allowed past the savings end date, defaulting to "0" when the setting is
        // blank.
        string pos_save_delay_day = GetValueByPramId("pos_save_delay_day", "0");
        decimal payAmt = new decimal(0);
        decimal rechargeAmt = new decimal(0);
        // Both boxes must parse; a blank paid-back box fails here even when the two amounts are
        // not required to match.
        if (!decimal.TryParse(this.recharge_amt.Text.Trim(), out rechargeAmt) || !decimal.TryParse(this.pay_amt.Text.Trim(), out payAmt))
        {
            this.recharge_amt.Focus();
            RegisterJs2("SHOW3", "alert('反充值：请输入有效的金额！')", this.Page);
            return;
        }

        // Negative amounts are refused before the equality and zero checks.
        if (rechargeAmt < 0)
        {
            this.recharge_amt.Focus();
            RegisterJs2("SHOW3", "alert('反充值：反充金额不能为负数！')", this.Page);
            return;
        }

        // With vip_sav_amt_equal set to "1", the card reduction and the money handed back must
        // match, so a refund of 50 with a payment of 45 is rejected; otherwise they may differ.
        if (CommonBLL.GetSystemValue("vip_sav_amt_equal").Equals("1"))
        {
            if (rechargeAmt != payAmt)
            {
                this.pay_amt.Focus();
                RegisterJs2("SHOW4", "alert('反充金额与实退金额必须相等!\\r\\n您可以在[会员管理]->[储值业务]关闭此限制！')", this.Page);
                return;
            }
        }

        // Zero is checked after the equality rule, so 0 and 0 pass that rule and are stopped here.
        if (rechargeAmt == 0)//充值不能为0
        {
            this.recharge_amt.Focus();
            RegisterJs2("SHOW3", "alert('反充金额不能为0！')", this.Page);
            return;
        }
        
        //储值充值权限判断
        if (CommonBLL.GetSystemValue("saving_grant_set").Equals("1")) //储值充值单独授权
        {
            // With separate saving grants on, franchise stores (TradeType "8") always need a grant
            // row, and self-run stores ("3") need one only when is_selfsup_grant is "1"; any row
            // for the login branch lets the refund continue.
            if (GVar.TradeType == "8" || (GVar.TradeType == "3" && CommonBLL.GetSystemValue("is_selfsup_grant").Equals("1")))
            {
                RMVipInfoBll _rmVipInfoBll = new RMVipInfoBll();
                DataTable dt = _rmVipInfoBll.GetSavingGrant(GVar.LoginBranchNo);

                t_sys_saving_grant grantModel= new t_sys_saving_grant();
                if (dt == null || dt.Rows.Count == 0)//未设置权限
                {
                    // Names the store kind in the alert: 加盟店 for "8", otherwise 自营店.
                    string currentbranch = GVar.TradeType == "8" ? "加盟店" : "自营店";
                    RegisterJs2("SHOW", string.Format("alert('{0}没有设置储值卡充值权限，请在总部[会员管理——储值业务——储值授权]进行设置！')", currentbranch), this.Page);
                    return;
                }
            }
        }

        bool isAreaLogin = GVar.IsAreaOper;
        string branchNo = GVar.CBranchAearNo;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("card_id", cardid.Text.Trim()); 
        dic.Add("isAreaLogin", GVar.IsAreaOper.ToString());
        dic.Add("vipManageByArea", this.VipManageByArea);
        dic.Add("isVipOnly", GVar.IsVipOnly);
        dic.Add("currentBranchTradeType", GVar.TradeType);
        dic.Add("loginBranchNo", GVar.LoginBranchNo);
        dic.Add("areaNo", GVar.CBranchAearNo);
        dic.Add("oper_id", GVar.OperId);
        dic.Add("sale_flag", GVar.Sale_flag.ToString());
        dic.Add("sale_id", GVar.Sale_id);
        // The card is reloaded from the typed cardid box so that the checks below use the current
        // stored values rather than what is on screen.
        t_rm_vip_info info = this._objVipInfoBll.GetVipInfo(dic);
        if (info != null)
        {
            if (string.IsNullOrEmpty(info.Type_Name))
            {
                RegisterJs2("SHOW", "alert('此卡卡类别不存在！')", this.Page);
                cardid.Focus();
                return;
            }

            if (info.SavingFlag != "1")
            {
                RegisterJs2("SHOW", "alert('此卡不是储值卡！')", this.Page);
                card_type.Text = "";
                txtvip_type.Value = "ALL";
                cardid.Focus();
                return;
            }

            // Any card status other than "0" stops the refund.
            if (info.card_status != "0")
            {
                RegisterJs2("SHOW6", "alert('会员卡状态不正常，不允许反充值！')", this.Page);
                cardid.Focus();
                return;
            }
            // A null use_num skips this check; a set count of 0 or below blocks the refund.
            if (info.use_num <= 0 && info.use_num!=null)
            {
                RegisterJs2("SHOW6", "alert('会员卡限用次数小于或等于零，不允许反充值！')", this.Page);
                cardid.Focus();
                return;
            }
            // With grace days, the card counts as expired once now passes sav_end_date plus those
            // days: an end date of the 10th with 3 days allows refunds through the 13th. A null
            // end date uses the current time as the deadline.
            if (SIString.TryInt(pos_save_delay_day) > 0)
            {
                DateTime hyxq = info.sav_end_date == null ? DateTime.Now : info.sav_end_date.Value.AddDays(SIString.TryInt(pos_save_delay_day)); //会员到期时间
                if (info.sav_start_date > DateTime.Now || hyxq < DateTime.Now)
                {
                    RegisterJs2("SHOW6", "alert('会员卡已过期！')", this.Page);
                    cardid.Focus();
                    return;
                }

            }
            else //不延期
            {
                // Without grace days, now must lie between sav_start_date and sav_end_date; a
                // comparison with a null nullable date is false, so a missing start or end date
                // does not block.
                if (info.sav_start_date > DateTime.Now || info.sav_end_date < DateTime.Now)
                {
                    RegisterJs2("SHOW6", "alert('会员卡已过期！')", this.Page);
                    cardid.Focus();
                    return;
                }
            }

            // When ExistBranchArear reports false for the operator's area, an area operator logged
            // in at branch "0000" is refused.
            if (GVar.IsAreaOper && !this._objBranchBll.ExistBranchArear(GVar.CBranchAearNo))
            {
                if (GVar.LoginBranchNo.Trim().Equals("0000"))
                {
                    RegisterJs2("SHOW1", "alert('当前区域不包含总部，请选择分店登录！')", this.Page);
                    return;
                }
            }

            //判断反充金额是否大于储值卡金额上限
            decimal toplimit = SIString.TryDec(CommonBLL.GetSystemValue("vip_save_toplimit").Trim(), 0);
            decimal resAmt = new decimal(0);
            resAmt = Convert.ToDecimal(this.recharge_amt.Text.Trim());
            // This local decimal holds the decoded balance and shadows the page's text box of the
            // same name inside this block.
            decimal residual_amt = _objVipInfoBll.Decrypt(info.residual_amt);

            decimal curDepositAmt = residual_amt + resAmt;
            // vip_save_toplimit caps a single refund; a blank or unparseable setting gives 0,
            // which turns the cap off. With a cap of 500, a refund of 600 is refused.
            if (toplimit > 0 && resAmt > toplimit)
            {
                Alert(string.Format("反充金额不能大于储值卡单次充值上限 {0} !", toplimit), this.Page);
                return;
            }
            string rccz_mode = ddlPayType.SelectedValue.Trim();
            // A new PT sheet number is taken for the card's branch and kept in hidFlowId, so that
            // a mobile-payment postback can pass the same number to UpdateResidualAmt.
            string flowNo = CommonBLL.GetSheetNo("PT", info.branch_no);
            hidFlowId.Text = flowNo;

            //判断专项前还是专项后
            string sendCheckFlag = string.Empty;
            bool isSpecBefore  = false;//专项前
            decimal specsavamt = new decimal(0);//专项储值余额
            // Only the first ticked row counts: cell 10 holds the spec-before flag ("1"), cell 11
            // the record's usable amount and cell 8 the mobile order reference. With no row
            // ticked, the refund is treated as ordinary, with no record cap and an empty order
            // reference.
            if (gvList != null && gvList.Rows != null && gvList.Rows.Count > 0)
            {
                foreach (GridViewRow gr in gvList.Rows)
                {
                    if (gr.Cells.Count > 0 && gr.Cells[0].Controls.Count > 0
                        && gr.Cells[0].Controls[0] is CheckBox)
                    {
                        if (((CheckBox)gr.Cells[0].Controls[0]).Checked)
                        {
                            isSpecBefore = "1".Equals(gr.Cells[10].Text);
                            specsavamt = SIString.TryDec(gr.Cells[11].Text);
                            sendCheckFlag = SIString.TryStr(gr.Cells[8].Text);
                            break;
                        }
                    }
                }
            }

            // Ordinary refunds may not push the balance below zero: a balance of 80 with a refund
            // of 100 gives -20 and is refused. A ticked record with a positive amount also caps
            // the refund at that amount.
            if (!isSpecBefore)//非专项
            {
                decimal newresAmt = _objVipInfoBll.Decrypt(info.residual_amt) - rechargeAmt;
                if (newresAmt < 0)
                {
                    Alert("反充金额不能大于卡内余额！", this.Page);
                    return;
                }
                if (specsavamt > 0 && rechargeAmt > specsavamt)
                {
                    Alert("反充金额不能大于充值金额！", this.Page);
                    return;
                }
            }
            else if (rechargeAmt > specsavamt)
            {
                // Special-purpose records are checked only against their own usable balance, not
                // the card balance, because UpdateResidualAmt leaves residual_amt unchanged for
                // them.
                Alert("反充金额不能大于专项储值可用余额！", this.Page);
                return;
            }

            // Mobile refunds need the order reference from the ticked row; the test is a substring
            // search for the pay code in "ZFB/WXF/SPY".
            if (string.IsNullOrEmpty(sendCheckFlag) && "ZFB/WXF/SPY".Contains(rccz_mode))
            {
                Alert("移动支付交易订单号缺失，请选择人民币付款方式!", this.Page);
                return;
            }

            // The mobile ways only open a refund dialog here, and hidPayBack_Click later writes
            // the balance; RMB, CRD and every other code update the balance at once.
            switch (rccz_mode)
            {
                case "ZFB":
                    hidFlowId.Text = flowNo;
                    OpenZFB(payAmt, flowNo, cardid.Text.Trim());
                    break;
                case "WXF":
                    hidFlowId.Text = flowNo;
                    OpenWZF(payAmt, flowNo, cardid.Text.Trim());
                    break;
                case "SPY":
                    hidFlowId.Text = flowNo;
                    OpenSPY(payAmt, flowNo, cardid.Text.Trim());
                    break;
                case "RMB":
                case "CRD":
                default:
                    UpdateResidualAmt(flowNo);
                    break;
            }
        }
        else
        {
            // GetVipInfo found nothing for the typed card, so the details, amount and memo boxes
            // are all reset.
            cardid.Focus();
            RegisterJs2("SHOW7", "alert('当前卡号无效！')", this.Page);
            ClearUI();
            this.pay_amt.Text = "";
            this.recharge_amt.Text = "";
            this.txtMemo.Text = "";
            cardid.Focus();
        }
    }

    /// <summary>
    /// Returns the trimmed setting, or deValue when it is empty; a blank pos_save_delay_day
    /// therefore becomes "0".
    /// </summary>
    private string GetValueByPramId(string pramId, string deValue)
     {
             string value = string.Empty;
             value = CommonBLL.GetSystemValue(pramId).Trim();
             if (string.IsNullOrEmpty(value) || value == "")
             {
                 value = deValue;
             }
             return value;
     }

    /// <summary>
    /// 聚合支付退款
    /// </summary>
    /// <param name="payAmt"></param>
    /// <param name="flowNo"></param>
    /// <param name="vip"></param>
    protected void OpenSPY(decimal payAmt, string flowNo, string vip)
    {
        // Both the merchant-number and server-address settings must be non-empty before the dialog
        // opens; each missing one stops with its own alert.
        string vipMerchantNo =  PubClass.GetSystemValue("sisspay_shopno", "");
        if (string.IsNullOrEmpty(vipMerchantNo))
        {
            RegisterJs2("SHOW7", string.Format("alert('聚合支付商户号未设置,请到后台设置！')"), this.Page);
            return;
        }
        string vipBackServer = PubClass.GetSystemValue("sisspay_sisspayapi", "");
        if (string.IsNullOrEmpty(vipBackServer))
        {
            RegisterJs2("SHOW7", string.Format("alert('聚合支付服务器地址未设置,请到后台设置！')"), this.Page);
            return;
        }

        RMVipInfoBll bll = this._objVipInfoBll;
        // The dialog receives the refund as a negative amount in encoded form: a payAmt of 25 is
        // passed as Encrypt("-25") in zpa.
        string zfbValue = bll.Encrypt((-1 * payAmt).ToString());

        string iAttribu = "var iWidth=400;var iHeight=180;var iTop = (window.screen.availHeight-70-iHeight)/2;var iLeft = (window.screen.availWidth-210-iWidth)/2;"; //获得窗口的垂直位置;
        // Opens SpyPay.aspx modally with menuId, the encoded amount, the flow number and the card,
        // and appends Math.random() as filter so that every opening has a distinct URL.
        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOW", "<script> " + iAttribu + " window.showModalDialog('../../CommonPage/SpyPay.aspx?menuId=" + ScriptUrlParam(Request.QueryString["menuId"].ToString()) + "&zpa=" + zfbValue + "&flow=" + flowNo + "&vip=" + ScriptUrlParam(vip) + "&filter='+Math.random(), window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px; title=聚合PAY退款; center=yes; scroll=no; resizable=no; status=no');</script>", false);
    }

    /// <summary>
    /// 支付宝退款
    /// </summary>
    protected void OpenZFB(decimal payAmt, string flowNo, string vip)
    {
        RMVipInfoBll bll = this._objVipInfoBll;
        // Same pattern as OpenSPY without the setting checks: the negated pay amount, encoded,
        // goes to ZfbPay.aspx as zpa.
        string zfbValue = bll.Encrypt((-1 * payAmt).ToString());

        string iAttribu = "var iWidth=400;var iHeight=180;var iTop = (window.screen.availHeight-70-iHeight)/2;var iLeft = (window.screen.availWidth-210-iWidth)/2;"; //获得窗口的垂直位置;
        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOW", "<script> " + iAttribu + " window.showModalDialog('../../CommonPage/ZfbPay.aspx?menuId=" + ScriptUrlParam(Request.QueryString["menuId"].ToString()) + "&zpa=" + zfbValue + "&flow=" + flowNo + "&vip=" + ScriptUrlParam(vip) + "&filter='+Math.random(), window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px; title=支付宝退款; center=yes; scroll=no; resizable=no; status=no');</script>", false);
    }

    /// <summary>
    /// 微信支付退款
    /// </summary>
    /// <param name="payAmt"></param>
    /// <param name="flowNo"></param>
    /// <param name="vip"></param>
    protected void OpenWZF(decimal payAmt, string flowNo, string vip)
    {
        RMVipInfoBll bll = this._objVipInfoBll;
        // Like OpenZFB, but the encoded amount goes to WzfPay.aspx under the wpa parameter.
        string zfbValue = bll.Encrypt((-1 * payAmt).ToString());
        string iAttribu = "var iWidth=400;var iHeight=180;var iTop = (window.screen.availHeight-70-iHeight)/2;var iLeft = (window.screen.availWidth-210-iWidth)/2;"; //获得窗口的垂直位置;
        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOW", "<script> " + iAttribu + " window.showModalDialog('../../CommonPage/WzfPay.aspx?menuId=" + ScriptUrlParam(Request.QueryString["menuId"].ToString()) + "&wpa=" + zfbValue + "&flow=" + flowNo + "&vip=" + ScriptUrlParam(vip) + "&filter='+Math.random(), window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px; title=微信支付退款; center=yes; scroll=no; resizable=no; status=no');</script>", false);
    }

    /// <summary>
    /// 更新储值卡余额
    /// </summary>
    /// <param name="flow_no"></param>
    protected void UpdateResidualAmt(string flow_no)
    {
        bool isAreaLogin = GVar.IsAreaOper;
        string branchNo = GVar.CBranchAearNo;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("card_id", cardid.Text.Trim());
        dic.Add("isAreaLogin", GVar.IsAreaOper.ToString());
        dic.Add("vipManageByArea", this.VipManageByArea);
        dic.Add("isVipOnly", GVar.IsVipOnly);
        dic.Add("currentBranchTradeType", GVar.TradeType);
        dic.Add("loginBranchNo", GVar.LoginBranchNo);
        dic.Add("areaNo", GVar.CBranchAearNo);
        dic.Add("oper_id", GVar.OperId);
        dic.Add("sale_flag", GVar.Sale_flag.ToString());
        dic.Add("sale_id", GVar.Sale_id);

        // Reloaded again so the update starts from the balance stored at posting time, which
        // matters when a mobile dialog has been open in between.
        t_rm_vip_info info = this._objVipInfoBll.GetVipInfo(dic);
        hidPrintModel.Text = "";

        // Both amounts are reparsed from the boxes, which btnAdd_Click validated on this request
        // for cash or on an earlier request for mobile refunds.
        decimal resAmt = SIString.TryDec(this.recharge_amt.Text.Trim());
        decimal zfeAmt = SIString.TryDec(this.pay_amt.Text.Trim());
        // save_amt is reset so that it carries only this operation's change, not the stored total.
        info.save_amt = 0;
        //确定专项储值类型
        bool isSpecBefore = false;
        decimal sendamt = new decimal(0);
        decimal specsavamt = 0;//专项余额 专项前用到
        string specsavmode = string.Empty;//专项模式
        string rccz_mode = ddlPayType.SelectedValue.Trim();
        string usercode = string.Empty;//用户卡号
        string authcode = string.Empty;//授权码

        // Same first-ticked-row rule as btnAdd_Click; cell 2 gives the special mode, cell 13 the
        // flag letter later used for item names and the receipt, and cell 14 the list handed to
        // GetSpecCheckItemsName.
        if (gvList != null && gvList.Rows != null && gvList.Rows.Count > 0)
        {
            foreach (GridViewRow gr in gvList.Rows)
            {
                if (gr.Cells.Count > 0 && gr.Cells[0].Controls.Count > 0
                    && gr.Cells[0].Controls[0] is CheckBox)
                {
                    if (((CheckBox)gr.Cells[0].Controls[0]).Checked)
                    {
                        isSpecBefore = "1".Equals(gr.Cells[10].Text);
                        specsavamt = SIString.TryDec(gr.Cells[11].Text);
                        specsavmode = SIString.TryStr(gr.Cells[2].Text);
                        authcode = SIString.TryStr(gr.Cells[13].Text);
                        usercode = SIString.TryStr(gr.Cells[14].Text);
                        break;
                    }
                }
            }
        }

        // Ordinary refunds lower the stored balance here: a balance of 100 with a refund of 30
        // stores Encrypt("70") and sets save_amt to -30. Special-purpose refunds leave
        // residual_amt alone and pass -resAmt to SavCardInverseAmt as sendamt instead.
        if (!isSpecBefore)//非专项
        {
            decimal oldresAmt = _objVipInfoBll.Decrypt(info.residual_amt) - resAmt;
            string newresAmt = _objVipInfoBll.Encrypt(oldresAmt.ToString());
            info.residual_amt = newresAmt;
            info.save_amt = info.save_amt - resAmt;
        }
        else //专项前反新处理专项储值金额
        {
            sendamt = new decimal(-1) * resAmt;
        }

        // The bonus is always 0 here, so acc_num and now_acc_num keep their values and only change
        // from null to 0.
        decimal ztsendamt = 0;//赠送金额归0
        decimal accnum = SIString.TryDec(info.acc_num, 0) + ztsendamt;
        info.acc_num = accnum;

        decimal nowaccnum = SIString.TryDec(info.now_acc_num, 0) + ztsendamt;
        info.now_acc_num = nowaccnum;

        // Money paid back is recorded as negative consumption: a pay_amt of 30 gives a consum_amt
        // of -30.
        info.consum_amt = (new decimal(-1)) * zfeAmt;
        info.branch_no = GVar.LoginBranchNo;
        info.oper_id = GVar.OperId;
        info.memo = this.txtMemo.Text.Trim();
        // A blank salesman code is stored as "9999".
        info.sale_id = string.IsNullOrEmpty(txtSaleman.objNo.Text.Trim()) ? "9999" : txtSaleman.objNo.Text.Trim();

        bool result = false;
        string sheetNo = "";
        decimal zsdhje = new decimal(0);//赠送项目反冲金额

        // On failure, sheetNo is shown in the alert; on success, info holds the new state set
        // above and is used for the display and the receipt.
        result = _objVipInfoBll.SavCardInverseAmt(info, flow_no, zsdhje, rccz_mode, isSpecBefore, sendamt, specsavmode, ref sheetNo, GVar.OperGuid);

        if (result)
        {
            decimal useramt = _objVipInfoBll.Decrypt(info.residual_amt);
            // Receipt fields in order: 0 refund, 1 fixed 0, 2 new balance, 3 card id, 4 payment
            // way text, 5 memo, 6 bonus, 7 paid-back amount, then 8 flag letter or NONE, 9 item
            // names, 10 remaining special balance. Commas inside the memo and names become
            // full-width so that the split in btnPosCardPrint_Click stays aligned.
            hidPrintModel.Text += resAmt.ToString() + ",";
            hidPrintModel.Text += "0,";
            hidPrintModel.Text += useramt.ToString() + ",";

            hidPrintModel.Text += info.card_id.ToString() + ",";
            hidPrintModel.Text += ddlPayType.SelectedItem.Text.Trim() + ",";
            hidPrintModel.Text += txtMemo.Text != "" ? txtMemo.Text.Trim().Replace(",", "，") + "," : " ,";

            hidPrintModel.Text += ztsendamt.ToString() + ",";
            hidPrintModel.Text += zfeAmt.ToString();

            if (isSpecBefore)
            {
                hidPrintModel.Text += "," + authcode;
                hidPrintModel.Text += "," + GetSpecCheckItemsName(authcode, usercode).Replace(",", "，");
                // Remaining special balance after the refund: a record amount of 50 with a refund
                // of 20 gives 50 + (-20) = 30.
                hidPrintModel.Text += "," + (specsavamt + sendamt).ToString();
            }
            else//非专项储值
            {
                hidPrintModel.Text += ",NONE,,";
            }
            // info now carries the updated balance, so the display shows the new amount and the
            // grid is rebound.
            ShowDataToUI(info);
            info = null;
            RegisterJs2("SHOW6", "alert('反充值成功！')", this.Page);
            pay_amt.Text = "";
            recharge_amt.Text = "";
            txtMemo.Text = "";
            cardid.Focus();
            string btnPosCardPrintClientId = this.btnPosCardPrint.ClientID;
            // After the success alert the operator is asked whether to print; confirming clicks
            // btnPosCardPrint, which reads hidPrintModel.
            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "divSale", "<script>if(confirm('是否打印反充值凭证？')){document.getElementById('" + btnPosCardPrintClientId + "').click();}</script>", false);
        }
        else
        {
            Alert(string.Format("反充值失败！{0}", sheetNo), this.Page);
        }
    }

    /// <summary>
    /// 返回专项储值名称
    /// </summary>
    /// <param name="checkFlag"></param>
    /// <param name="specCheckItems"></param>
    /// <returns></returns>
    private string GetSpecCheckItemsName(string checkFlag, string specCheckItems)
    {
        // A blank flag gives an empty name; letters are trimmed and upper-cased, so c and C both
        // match.
        if (string.IsNullOrWhiteSpace(checkFlag))
        {
            return string.Empty;
        }
        checkFlag = checkFlag.Trim().ToUpper();
        string specSav = string.Empty;
        if (checkFlag == "C")
        {
            return this._objVipInfoBll.GetItemClassNames(specCheckItems, ref specSav);
        }
        if (checkFlag == "B")
        {
            return this._objVipInfoBll.GetItemBrandNames(specCheckItems, ref specSav);
        }
        if (checkFlag == "I")
        {
            return this._objVipInfoBll.GetItemNames(specCheckItems, ref specSav);
        }
        if (checkFlag == "J")
        {
            return this._objVipInfoBll.GetStoredNames(specCheckItems, GVar.LoginBranchNo, ref specSav);
        }
        // Any other letter gives an empty string.
        return string.Empty;
    }

    /// <summary>
    /// 返回专项类型描述
    /// </summary>
    /// <param name="checkFlag"></param>
    /// <returns></returns>
    private string GetCheckFlagDes(string checkFlag)
    {
        // Gives the receipt label for flags C, B and I; a blank flag or any other letter returns
        // an empty string.
        if (string.IsNullOrWhiteSpace(checkFlag))
        {
            return string.Empty;
        }
        checkFlag = checkFlag.Trim().ToUpper();
        if (checkFlag == "C")
        {
            return "类别";
        }
        if (checkFlag == "B")
        {
            return "品牌";
        }
        if (checkFlag == "I")
        {
            return "商品";
        }
        return string.Empty;
    }

    protected void recharge_amt_TextChanged(object sender, EventArgs e)
    {
        
    }

    /// <summary>
    /// 小票打印
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnPosCardPrint_Click(object sender, EventArgs e)
    {
        // Defaults used when the INI file has no font size.
        string printwidth = "180px";
        string fontsize = "12";
        string tdheight = "15px";
        bool islandscape = true;
        string prn278 = "";
        string popenprint = "";

        string configUrl = Server.MapPath("~/eShop4POS.ini");
        StringBuilder retVal = new StringBuilder(255);
        // Reads print_fontsize from section pos of eShop4POS.ini in the site root, with an empty
        // default.
        GetPrivateProfileString("pos", "print_fontsize", "", retVal, 255, configUrl);

        if (retVal.ToString() != "")
        {
            // A set size n gives font size n+2 and width 15n px, so 10 gives font 12 and width
            // 150px.
            fontsize = Convert.ToString(Convert.ToInt32(retVal.ToString()) + 2);
            printwidth = (Convert.ToSingle(Convert.ToInt32(retVal.ToString()) * 15)).ToString() + "px";
        }

        DataTable dt = new EVMETOR.ISHOP4.BLL.SheetManageBLL().GetPosPrintInfo(GVar.LoginBranchNo.ToString());

        // The login branch's POS print settings choose the layout: print_type "2" gives the
        // plain-text slip, while any other value or no row gives the HTML table.
        if (dt.Rows.Count > 0)
        {
            if (dt.Rows[0]["print_type"].ToString().Trim() == "2")
            {
                islandscape = false;
            }

            string pcomno = dt.Rows[0]["com_no"].ToString().Trim();
            string cutpaper_order = dt.Rows[0]["cutpaper_order"].ToString().Trim();
            // cutpaper_order is a comma list of character codes turned into a chain of
            // String.fromCharCode terms: "1,2" gives
            // "+String.fromCharCode(1)+String.fromCharCode(2)".
            string[] command = cutpaper_order.Split(',');
            foreach (string item in command)
            {
                prn278 = prn278 + "+" + "String.fromCharCode(" + item + ")";
            }
        }

        string[] printcon = hidPrintModel.Text.Split(',');

        // An empty hidPrintModel splits into one element, so a print request made before any
        // successful refund stops here.
        if (printcon == null || printcon.Length < 7)
        {
            Alert("无可打印数据！", this.Page);
            return;
        }
        for (int i = 0; i < printcon.Length; i++)
        {
            // Each field is HTML-encoded and then escaped for a JavaScript string, because the
            // text ends up inside the quoted literal passed to div.html.
            printcon[i] = HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(printcon[i]));
        }

        string flowno = hidFlowId.Text;

        RMGiftCertificateBll bll = new RMGiftCertificateBll();

        StringBuilder sb = new StringBuilder();

        // A pos_vipsav_branch value of "1" adds the login branch line to either layout.
        string isBranch = PubClass.GetSystemValue("pos_vipsav_branch");

        DateTime GetDate = DateTime.Now;
        string dt_date = GetDate.ToString("yyyy-MM-dd HH：mm：ss");
        string sInfo=string.Empty;

        if (islandscape != false)
        {
            sb.Append("<table border=\"0\"  style=\"width:" + printwidth + ";max-width:" + printwidth + ";font-size:" + fontsize + ";\" cellpadding=\"0\" cellspacing=\"0\">");
            sb.Append("<tr><td  colspan=\"2\" style=\"white-space: nowrap;\">---------------------------------------------</td></tr>");
            sb.Append("<tr style=\"height:" + tdheight + ";\"><td align=\"center\"  colspan=\"2\">储值卡反冲</td></tr>");
            if (isBranch == "1")
            {
                sb.Append("<tr><td  colspan=\"2\">分店: [" + GVar.LoginBranchNo + "]" + GVar.LoginBranchName + "</td></tr>");
            }
            decimal tempresAmt = new decimal(0);//充值金额
            decimal.TryParse(printcon[0], out tempresAmt);
            decimal temprealAmt = new decimal(0);//实际金额
            decimal.TryParse(printcon[7], out temprealAmt);
            sb.Append("<tr><td  colspan=\"2\">会员编号: " + printcon[3] + "</td></tr>");
            sb.Append("<tr><td  colspan=\"2\">反充金额: " + tempresAmt.ToString("F") + "</td></tr>");
            sb.Append("<tr><td  colspan=\"2\">实退金额: " + temprealAmt.ToString("F") + "</td></tr>");
            sb.Append("<tr><td  colspan=\"2\">卡内余额: " + printcon[2] + "</td></tr>");
            // Only receipts with all 11 fields carry special-purpose data, and NONE in field 8
            // marks an ordinary refund.
            if (printcon.Length >= 11)
            {
                var specFlag =printcon[8] ;
                if (!"NONE".Equals(specFlag))
                {
                    //专项信息
                    string specCheckFlagDes = GetCheckFlagDes(specFlag);
                    specCheckFlagDes = GetCheckFlagDes(printcon[8]);
                    string specCheckName = printcon[9];
                    decimal specBalance = new decimal(0);
                    decimal.TryParse(printcon[10], out specBalance);
                    sb.AppendFormat("<tr><td  colspan=\"2\" style=\"max-width:200px;word-break: break-all;\">反冲专项: {0}-{1}</td></tr>", specCheckFlagDes, specCheckName);
                    sb.Append("<tr><td  colspan=\"2\">专项余额: " + specBalance.ToString("F") + "</td></tr>");
                }
            }
            sb.Append("<tr><td  colspan=\"2\">反冲付款方式: " + printcon[4] + "</td></tr>");
            sb.Append("<tr><td  colspan=\"2\">反冲时间: " + dt_date + "</td></tr>");
            sb.Append("<tr><td  colspan=\"2\">备注: " + printcon[5] + "</td></tr>");
            sb.Append("<tr><td  colspan=\"2\" style=\"white-space: nowrap;\">---------------------------------------------</td></tr>");

            sb.Append("</table>");
        }
        else
        {
            // Line ends are written as a backslash followed by r and a backslash followed by n, so
            // they become real line breaks only when the script literal is read by JavaScript.
            sb.Append("--------------------------------\\r\\n");
            sb.Append("         储值卡反冲\\r\\n");
            if (isBranch == "1")
            {
                sb.Append(" 分店: [" + GVar.LoginBranchNo + "]" + GVar.LoginBranchName + "\\r\\n");
            }

            sb.Append(" 会员编号: " + printcon[3] + "\\r\\n");
            sb.Append(" 反冲金额: " + printcon[0] + "\\r\\n");
            sb.Append(" 实退金额: " + printcon[7] + "\\r\\n");
            sb.Append(" 反冲时间: " + dt_date + "\\r\\n");
            sb.Append(" 赠送金额: " + printcon[1] + "\\r\\n");
            sb.Append(" 赠送积分: " + printcon[6] + "\\r\\n");
            sb.Append(" 卡内余额: " + printcon[2] + "\\r\\n");

            if (printcon.Length >= 11)
            {
                var specFlag = printcon[8];
                if (!"NONE".Equals(specFlag))
                {
                    //专项信息
                    string specCheckFlagDes = GetCheckFlagDes(specFlag);
                    specCheckFlagDes = GetCheckFlagDes(printcon[8]);
                    string specCheckName = printcon[9];
                    decimal specBalance = new decimal(0);
                    decimal.TryParse(printcon[10], out specBalance);

                    // Long names wrap: the first line holds 16 characters after the label and
                    // later lines hold 30, so a 50-character name prints as 16, 30 and 4
                    // characters.
                    int linetxtlen = 16;//每一行多少个汉字 
                    string specCheckTxt = specCheckName;
                    if (specCheckName.Length <= linetxtlen)
                    {
                        sb.Append(string.Format(" 反冲专项: {0}-{1}\\r\\n", specCheckFlagDes, specCheckName));
                    }
                    else
                    {
                        sb.Append(string.Format(" 反冲专项: {0}-{1}\\r\\n", specCheckFlagDes, specCheckName.Substring(0, linetxtlen)));
                        string lastTxt = specCheckName.Substring(linetxtlen);
                        linetxtlen = 30;
                        while (true)
                        {
                            if (lastTxt.Length <= linetxtlen)
                            {
                                sb.Append(string.Format("  {0}\\r\\n", lastTxt));
                                break;
                            }
                            sb.Append(string.Format("  {0}\\r\\n", lastTxt.Substring(0, linetxtlen)));
                            lastTxt = lastTxt.Substring(linetxtlen);
                        }
                    }
                    sb.Append(" 专项余额: " + specBalance.ToString("F") + "\\r\\n");
                }
            }
            sb.Append(" 反冲付款方式: " + printcon[4] + "\\r\\n");
            sb.Append(" 备注: " + printcon[5] + "\\r\\n");
            sb.Append("--------------------------------\\r\\n");
            sb.Append("\\r\\n");
            sb.Append("\\r\\n");
            sb.Append("\\r\\n");
        }

        // The receipt is rendered into a detached div and printed with jqprint; the millisecond
        // key gives each print a changing script key.
        sInfo = String.Format("var div=$('<div></div>'); div.html('{0}');div.jqprint();", sb.ToString());
        RegisterJs2(DateTime.Now.Millisecond.ToString(), sInfo, this.Page);
    }

    #region 退款


    /// <summary>
    /// 移动支付退款后更新储值余额
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void hidPayBack_Click(object sender, EventArgs e)
    {
        // The flow number is cleared before the update so that a later postback does not post the
        // same flow again; UpdateResidualAmt then rereads the card and the amounts.
        string flow = hidFlowId.Text;
        hidFlowId.Text = "";
        UpdateResidualAmt(flow);
    }
    #endregion


    protected void btnZero_Click(object sender, EventArgs e)
    {
        // btnQ_Click passes btnZero's client id to VipSelect as zero; this handler only shows an
        // alert.
        Alert("未查询到有效会员", this.Page);
    }

    #region 会员储值赠送反冲记录查询
    /// <summary>
    /// GridView1绑定
    /// </summary>
    protected void gvList_Bind()
    {
        // The column layout comes from settings for this menuId and operator; the paging model is
        // read from the grid, passed to DataBindGridView and written back with SetPagingModel.
        ColumnsSetting.GetSettings(this.Request["menuId"].Trim(), 1, GVar.OperId, this.gvList);
        PagingBase pagemodel = ColumnsSetting.GetPagingModel(this.gvList);
        pagemodel = DataBindGridView(pagemodel);
        DataTable dt = pagemodel.ResultDt;
        ColumnsSetting.SetPagingModel(pagemodel, this.gvList);


    }

    /// <summary>
    /// 绑定会员可反冲储值记录
    /// </summary>
    /// <param name="pageModel"></param>
    public PagingBase DataBindGridView(PagingBase pageModel)
    {
        // Records are listed for the card shown in card_id, which ShowDataToUI sets, not for the
        // cardid input; the same pageModel is returned after GetReversibleSavList has worked on
        // it.
        string cardid = this.card_id.Text;

        _objVipInfoBll.GetReversibleSavList(pageModel, cardid);
        return pageModel;
    }
    #endregion
}
