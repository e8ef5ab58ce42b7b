/*
 * Tops up a stored-value member card. The operator looks up a card and enters an amount, and the
 * page fills in bonus amount, points, installment count and coupons from recharge rules. After
 * limit checks the recharge is saved at once, or after an Alipay or WeChat Pay dialog posts back
 * through hidPayBack_Click. State between postbacks lives in ViewState and hidden controls:
 * hidFlowId carries the sheet number, txtAccFlag whether the card may earn points, hideCardType
 * which save path runs, and hidPrintModel the receipt record that UpdateResidualAmt writes and
 * btnPosCardPrint_Click reads. Each step looks the card up again with the same operator
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Security.Cryptography;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.MODEL.Vip;
using EVMETOR.Common;
using System.Runtime.InteropServices;
using EVMETOR.ESHOP5.Domain.Admin.Contract;
using EVMETOR.ESHOP5.Domain.Admin.Implement;
using EVMETOR.ISHOP4.DAL;

public partial class ProCode_VIP_ValueCardRecharge : BasePage
{
    /// <summary>
    /// Read from the TradeVersions setting in Page_Load, where the value "A" hides the bonus-count
    /// controls; it is not kept in ViewState, so it is empty again on every postback.
    /// </summary>
    string tradeVersion = "";
    /// <summary>
    /// Grants service; Page_Load uses it to decide whether the create-member button is hidden and,
    /// if shown, which QR-code dialog mode it opens.
    /// </summary>
    private IOperGrantService _operGrant = new OperGrantService();
    /// <summary>
    /// Main member business object: card lookup, encryption and decryption of balances and amounts,
    /// the recharge save, and item-name lookups for the receipt.
    /// </summary>
    private RMVipInfoBll _objVipInfoBll = new RMVipInfoBll();
    private RMVipTypeBll _objVipTypeBll = new RMVipTypeBll();
    /// <summary>
    /// A second instance of the same business type, used here only to add bonus points after a
    /// successful recharge.
    /// </summary>
    private RMVipInfoBll _rmVipInfoBll = new RMVipInfoBll();
    /// <summary>
    /// Branch business object, used to check whether the current area contains the head office
    /// before a recharge.
    /// </summary>
    private BDBranchInfoBll _objBranchBll = new BDBranchInfoBll();
    /// <summary>
    /// Recharge-rule business object; recharge_amt_TextChanged asks it for bonus amount, bonus
    /// points, installment count and coupon settings.
    /// </summary>
    private RMVipSaveSetBll _saveBll = new RMVipSaveSetBll();
    /// <summary>
    /// Payment-method business object whose codes fill the payment-type dropdown.
    /// </summary>
    private BDPaymentInfoBll _bib = new BDPaymentInfoBll();

    /// <summary>
    /// Win32 INI reader; the print handler uses it to read the receipt font size from eShop4POS.ini
    /// in the site root.
    /// </summary>
    [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
    private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

    #region region
    /// <summary>
    /// 是否析取会员管理区域
    /// </summary>
    public string VipManageByArea
    {
        // Returns the area-management flag that Page_Load stores in ViewState on first load, or
        // "0" when nothing is stored; every card lookup passes it as vipManageByArea, so it
        // survives postbacks without rereading settings.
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
    #endregion

    #region 页面事件
    /// <summary>
    /// 窗体加载
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // All setup below runs only on the first request; the controls keep these settings on
        // postbacks through ViewState.
        if (!IsPostBack)
        {
            // Pressing Enter (key code 13) in the card-number box clicks the query button in the
            // browser, so a lookup runs without the mouse.
            cardid.Attributes.Add("onkeydown", "if(event.keyCode == 13){document.getElementById('" + btnQ.ClientID + "').click();}");//会员卡号文本框上的回车事件
            //加载参数设置文件的内容


            this.ViewState["vip_manage_by_area"] = PubClass.GetSystemValue("vip_manage_by_area", "0");

            //加载支付类型
            ddlPayType.DataSource = _bib.GetPayCode(false);
            ddlPayType.DataTextField = "pay_name";
            ddlPayType.DataValueField = "pay_way";
            ddlPayType.DataBind();
            // The payment method defaults to code RMB, the cash code in btnAdd_Click, only when
            // the list has entries.
            if (ddlPayType != null && ddlPayType.Items.Count > 0)
            {
                ddlPayType.SelectedValue = "RMB";//设置付款方式默认为RMB
            }

            tradeVersion = PubClass.GetSystemValue("TradeVersions", "");
            // Trade version "A" hides the bonus-count label and field; the field stays in the
            // form, so its value still posts back.
            if (tradeVersion == "A")
            {

                flcnt.Visible = false;
                txtSendCnt.Style.Add("display", "none");
            }
            #region 专项充值控件初始化
            //1、消费人
            txtSaleman.objTextShow.Style.Value = "width:109px";
            txtSaleman.objTextShow.Enabled = false;
            txtSaleman.objbtnNO.Style.Value = "position:relative;left:-40px";
            //2、专项储值
            ddlSaleItems.Enabled = false;
            // Special-purpose controls start disabled with only the class picker visible;
            // chkIsSpecial_CheckedChanged and chkIsSpecialSend_CheckedChanged enable them, and the
            // item-type dropdowns switch which picker is shown.
            txtClass.ctlEnabled = false;
            txtBrand.ctlEnabled = false;
            txtItem.ctlEnabled = false;
            txtClass.Visible = true;
            txtBrand.Visible = false;
            txtItem.Visible = false;
            //2、专项赠送储值
            ddlSaleItemsSend.Enabled = false;
            txtClassSend.ctlEnabled = false;
            txtBrandSend.ctlEnabled = false;
            txtItemSend.ctlEnabled = false;
            txtClassSend.Visible = true;
            txtBrandSend.Visible = false;
            txtItemSend.Visible = false;
            div_IsSpecial.Visible = true;

            // Both special-purpose validity ranges default to today through the same day two
            // calendar months later.
            txtSpecialStartDate.Text = DateTime.Now.Date.ToString("yyyy-MM-dd");
            txtSpecialEndDate.Text = DateTime.Now.Date.AddMonths(2).ToString("yyyy-MM-dd");

            txtSpecialSendStartDate.Text = DateTime.Now.Date.ToString("yyyy-MM-dd");
            txtSpecialSendEndDate.Text = DateTime.Now.Date.AddMonths(2).ToString("yyyy-MM-dd");
            #endregion
            //判断是否显示加密的会员信息
            string nameOrPhoneShowType = PubClass.GetSystemValue("nameOrPhone_ShowType", "0");
            // With setting "0", the name, phone and mobile boxes and their masked counterparts
            // become read-only, and clicking one calls showhidden_name to swap which box of the
            // pair is shown.
            if (nameOrPhoneShowType.Equals("0"))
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
            #region 托收
            // In the IsWx3 case the create-member button is hidden; otherwise its client click
            // opens the QR-code dialog with argument 1 when a shop id is configured and 0 when it
            // is not.
            if (_operGrant.IsWx3())
            {
                this.btnCrtVip.Visible = false;
            }
            else
            {
                string wxdShopId = _operGrant.GetWxdShopId();
                if (!string.IsNullOrEmpty(wxdShopId))
                {
                    this.btnCrtVip.OnClientClick = "return ShowWxdQrCode(1)";
                }
                else
                {
                    this.btnCrtVip.OnClientClick = "return ShowWxdQrCode(0)";
                }
            }
            #endregion
        }
    }
    #endregion

    #region 查询按钮事件
    /// <summary>
    /// 查询按钮
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnQ_Click(object sender, EventArgs e)
    {
        // Lookup uses the trimmed card box; an empty box only focuses it and alerts, and the
        // amount fields are still cleared below.
        string cardId = cardid.Text.Trim();
        if (!string.IsNullOrEmpty(cardId))
        {
            bool isAreaOper = GVar.IsAreaOper;//没有区域操作权限时-isAreaOper=true
            string cBranchAearNo = GVar.CBranchAearNo;//区域编号
            // The same parameter set appears in btnAdd_Click and UpdateResidualAmt: card id plus
            // the operator's area, branch, trade type, operator and sales context, so all three
            // lookups resolve the same card for the same operator.
            Dictionary<string, string> paraDic = new Dictionary<string, string>();
            paraDic.Add("card_id", cardId);
            paraDic.Add("isAreaLogin", GVar.IsAreaOper.ToString());
            paraDic.Add("vipManageByArea", VipManageByArea);
            paraDic.Add("isVipOnly", GVar.IsVipOnly);
            paraDic.Add("currentBranchTradeType", GVar.TradeType);
            paraDic.Add("loginBranchNo", GVar.LoginBranchNo);
            paraDic.Add("areaNo", GVar.CBranchAearNo);
            paraDic.Add("oper_id", GVar.OperId);
            paraDic.Add("sale_flag", GVar.Sale_flag.ToString());
            paraDic.Add("sale_id", GVar.Sale_id);
            t_rm_vip_info model = _objVipInfoBll.GetVipInfo(paraDic);

            // A null result counts as no matching card. A found card is shown only if it has a
            // card type name and SavingFlag "1"; otherwise an alert appears, and for a
            // non-stored-value card the type text is cleared.
            if (model != null)
            {
                if (string.IsNullOrEmpty(model.Type_Name))
                {
                    RegisterJs2("SHOW", "alert('此卡卡类别不存在！')", this.Page);
                    cardid.Focus();
                    return;
                }
                if (model.SavingFlag != "1")
                {
                    RegisterJs2("SHOW", "alert('此卡不是储值卡！')", this.Page);
                    card_type.Text = "";
                    cardid.Focus();
                    return;
                }

                ShowDataToUI(model);

                //2015-04-01 1、会员主表中Accumulate_flag和Accumulate_endTime字段废弃；2、积分副表Accumulate_flag字段使用0--不允许积分，1--允许积分；
                if (model.AccingFlag.Trim() == "1" && model.vip_start_date < DateTime.Now && model.vip_end_date > DateTime.Now)
                {
                    txtAccFlag.Value = "1";
                }
                else
                {
                    txtAccFlag.Value = "0";
                }
                model = null;
                recharge_amt.Focus();
            }
            else
            {
                // For no match, the member-selection dialog opens with the typed text as its
                // query. It receives the query button and card box ids so a chosen member can be
                // written back and queried again, and btnZero's id for the empty case.
                System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1",
                  "<script>PopWindow('../../CommonPage/VipSelect.aspx?HidButtonID=" + btnQ.ClientID + "&txtShow=" +
                  cardid.ClientID + "&txtNO=" + cardid.ClientID + "&txtName=&txtQuery=" + cardId +
                  "&zero=" + this.btnZero.ClientID + "','dialogHeight=452px;" +
                  "dialogWidth=581px;title=会员选择;center=yes; scroll=no; resizable=no; status=no','')</script>", false);
                cardid.Focus();
                ClearUI();
            }
        }
        else
        {
            cardid.Focus();
            RegisterJs2("SHOW2", "alert('请输入会员ID！')", this.Page);
        }
        // Runs on every path, so amounts and bonus fields calculated for a previous card never
        // carry over to a new lookup.
        recharge_amt.Text = "";
        pay_amt.Text = "";
        txtSendAmt.Text = "";
        txtSendAcc.Value = "";
        txtSendCnt.Value = "";
    }

    /// <summary>
    /// 显示数据到界面
    /// </summary>
    /// <param name="model"></param>
    private void ShowDataToUI(t_rm_vip_info model)
    {
        card_id.Text = model.card_id;
        card_no.Text = model.card_no;
        vip_name.Text = model.vip_name;
        card_type.Text = model.Type_Name;
        vip_tel.Text = model.vip_tel;
        mobile.Text = model.mobile;
        vip_name_hidden.Text = model.vip_name_hidden;
        vip_tel_hidden.Text = model.vip_tel_hidden;
        mobile_hidden.Text = model.mobile_hidden;
        // Maps the stored status code to a label; any code other than 0, 2, 3, 4 and 9 shows as
        // invalid. Only status "0" can be recharged, as btnAdd_Click checks.
        switch (Convert.ToInt16(model.card_status))
        {
            case 0:
                card_status.Text = "正常";
                break;
            case 2:
                card_status.Text = "挂失";
                break;
            case 3:
                card_status.Text = "作废";
                break;
            case 4:
                card_status.Text = "黑名单";
                break;
            case 9:
                card_status.Text = "未激活";
                break;
            default:
                card_status.Text = "无效";
                break;
        }
        use_num.Text = PubClass.FormatNum(model.use_num.ToString());
        decimal decRes = new decimal(0);
        // The balance is held encrypted on the card record; it is decrypted by the business object
        // and then formatted to two decimals.
        decRes = _objVipInfoBll.Decrypt(model.residual_amt);
        residual_amt.Text = PubClass.FormatAmount(decRes);//余额显示为2位小数
        // Null accumulated points display as a formatted zero.
        now_acc_num.Text = model.now_acc_num == null ? PubClass.FormatAmount("0") : PubClass.FormatAmount(model.now_acc_num.ToString());//累计积分
    }

    /// <summary>
    /// 没有找到记录时，清空界面
    /// </summary>
    private void ClearUI()
    {
        // Clears the card details and bonus fields after a failed lookup; the recharge and paid
        // amount boxes are cleared by the callers.
        card_id.Text = "";
        card_no.Text = "";
        card_type.Text = "";
        vip_name.Text = "";
        vip_tel.Text = "";
        mobile.Text = "";
        card_status.Text = "";
        use_num.Text = "";
        residual_amt.Text = "";
        txtSendAmt.Text = "";
        txtSendAcc.Value = "";
        txtSendCnt.Value = "";
        now_acc_num.Text = "";//累计积分
        vip_name_hidden.Text = "";
        vip_tel_hidden.Text = "";
        mobile_hidden.Text = "";
    }
    #endregion

    #region 储值充值按钮
    /// <summary>
    /// 储值充值按钮
    /// 先验证充值金额限制，再取选择的付款方式，再掉支付宝支付
    /// 为了减少耦合，支付宝支付成功回调方法（hidPayBack_Click）进入次方法，由次方法进行充值操作
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        #region 校验

        // Validation order: sign and equality settings, zero amount, franchise grant,
        // special-purpose options, a fresh card lookup, then balance limits. Any failed check
        // alerts and returns before a sheet number is drawn, so nothing is saved.
        decimal payAmount = 0;
        decimal rechargeAmt = 0;
        // Setting "1" allows negative recharges; with any other value a negative amount such as
        // -50 is refused.
        string vipSavAmtEqualFlag = CommonBLL.GetSystemValue("pos_sav_plus").Trim();//允许充值负数

        rechargeAmt = Convert.ToDecimal(recharge_amt.Text.Trim());
        payAmount = Decimal.Parse(pay_amt.Text.Trim());
        if (rechargeAmt < 0 && vipSavAmtEqualFlag != "1")
        {
            recharge_amt.Focus();
            RegisterJs2("SHOW3", "alert('不允许充负数金额!\\r\\n您可以在[会员管理]->[储值业务]关闭此限制！')", this.Page);
            return;
        }

        string vipSavAmtEqual = CommonBLL.GetSystemValue("vip_sav_amt_equal");// 附加参数--充值金额与实付金额必须相等
        // With setting "1", recharge and paid amounts must match exactly; for example, recharge
        // 100 with payment 90 is refused.
        if (vipSavAmtEqual.Equals("1") && rechargeAmt != payAmount)
        {
            pay_amt.Focus();
            RegisterJs2("SHOW4", "alert('充值金额与实付金额必须相等!\\r\\n您可以在[会员管理]->[储值业务]关闭此限制！')", this.Page);
            return;
        }

        // A zero recharge is refused whatever the settings.
        if(rechargeAmt == 0)
        {
            recharge_amt.Focus();
            RegisterJs2("SHOW3", "alert('充值金额不能为0！')", this.Page);
            return;
        }

        // Franchise branches (trade type "8") with grant control on must stay within a granted
        // amount per period; a branch with no grant row cannot recharge at all.
        if (CommonBLL.GetSystemValue("saving_grant_set").Equals("1") && GVar.TradeType == "8")//加盟店储值授权
        {
            RMVipInfoBll rmsavbll = new RMVipInfoBll();

            DataTable dt = rmsavbll.GetSavingGrant(GVar.LoginBranchNo);
            t_sys_saving_grant grantModel = new t_sys_saving_grant();
            if (dt == null || dt.Rows.Count == 0)
            {
                RegisterJs2("SHOW", "alert('加盟店没有设置储值卡充值权限，请在总部[会员管理——储值业务——加盟店储值授权]进行设置！')", this.Page);
                return;
            }
            if (dt.Rows.Count > 0)
            {
                grantModel.grant_amt = Convert.ToDecimal(dt.Rows[0]["grant_amt"]);
                grantModel.grant_type = dt.Rows[0]["Grant_type"].ToString().Trim();
            }
            DateTime setDateS = DateTime.Now;
            DateTime dtNow = setDateS; DateTime setDateE = setDateS;
            // Grant period: "y" is the calendar year, "s" the calendar quarter, "m" the calendar
            // month, each ending at 23:59:59 on its last day. For example, a date in month 5 with
            // "s" gives 1 April to 30 June. Any other type leaves start and end both at the
            // current time.
            switch (grantModel.grant_type)
            {
                case "y": //年
                    dtNow = new DateTime(setDateS.Year, 1, 1); setDateE = new DateTime(setDateS.Year, 12, 31, 23, 59, 59);
                    break;
                case "s": //季
                    if (setDateS.Month <= 3) { dtNow = new DateTime(setDateS.Year, 1, 1); setDateE = new DateTime(setDateS.Year, 3, 31, 23, 59, 59); }
                    else if (setDateS.Month <= 6) { dtNow = new DateTime(setDateS.Year, 4, 1); setDateE = new DateTime(setDateS.Year, 6, 30, 23, 59, 59); }
                    else if (setDateS.Month <= 9) { dtNow = new DateTime(setDateS.Year, 7, 1); setDateE = new DateTime(setDateS.Year, 9, 30, 23, 59, 59); }
                    else if (setDateS.Month <= 12) { dtNow = new DateTime(setDateS.Year, 10, 1); setDateE = new DateTime(setDateS.Year, 12, 31, 23, 59, 59); }
                    break;
                case "m": //月
                    dtNow = new DateTime(setDateS.Year, setDateS.Month, 1);
                    // First day of the month plus one month minus one day gives the month's last
                    // day, and 23:59:59 is then added; in a leap-year February this ends on the
                    // 29th.
                    setDateE = dtNow.AddMonths(1).AddDays(-1).AddHours(23).AddMinutes(59).AddSeconds(59);
                    break;
            }
            // Total already recharged by this branch within the period; no row counts as zero.
            DataTable saveAmtDT = rmsavbll.GetSavAmt(GVar.LoginBranchNo, dtNow, setDateE);
            decimal sendAmt = new decimal(0);
            if (saveAmtDT.Rows.Count > 0)
            {
                sendAmt = Convert.ToDecimal(saveAmtDT.Rows[0]["sav_amt"]);
            }
            string grantAmtBelow = CommonBLL.GetSystemValue("grant_amt_below");
            if (grantAmtBelow.Length <= 0)
            {
                grantAmtBelow = "0";
            }
            // Remaining grant after this recharge. For example, grant 10000, already used 9500 and
            // recharge 600 gives -100, which blocks the recharge.
            var dtbelow = grantModel.grant_amt - sendAmt - rechargeAmt;
            if (dtbelow < 0 && dtbelow != null)
            {
                RegisterJs2("SHOW", "alert('充值金额已经超过授权金额，请在总部增加余额！')", this.Page);
                return;
            }
            // With a nonzero threshold, the remaining grant before this recharge is compared to
            // it, and only a warning is shown; the recharge continues. For example, grant 10000,
            // used 9200, threshold 1000 warns because 800 is below 1000. An empty threshold
            // setting becomes 0, which turns the warning off.
            if (Convert.ToDecimal(grantAmtBelow) != 0)
            {
                var dtBalance = grantModel.grant_amt - sendAmt;
                if (dtBalance < Convert.ToDecimal(grantAmtBelow) && dtBalance != null)
                {
                    RegisterJs2("SHOW", "alert('剩余授权金额额度低于" + grantAmtBelow + "！')", this.Page);
                }
            }
        }

        if (chkIsSpecial.Checked)
        {
            if (rechargeAmt < 0)
            {
                recharge_amt.Focus();
                RegisterJs2("SHOW3", "alert('专项储值：不允许充负数金额！')", this.Page);
                return;
            }
            if (String.IsNullOrEmpty(ddlSaleItems.SelectedValue))
            {
                RegisterJs2("SHOW3", "alert('请选择专项储值项目！')", this.Page);
                return;
            }
            if ("C".Equals(ddlSaleItems.SelectedValue) && string.IsNullOrWhiteSpace(txtClass.objNo.Text))
            {
                RegisterJs2("SHOW3", "alert('请选择消费类别！')", this.Page);
                return;
            }
            if ("B".Equals(ddlSaleItems.SelectedValue) && string.IsNullOrWhiteSpace(txtBrand.objNo.Text))
            {
                RegisterJs2("SHOW3", "alert('请选择消费品牌！')", this.Page);
                return;
            }
            if ("I".Equals(ddlSaleItems.SelectedValue) && string.IsNullOrWhiteSpace(txtItem.objNo.Text))
            {
                RegisterJs2("SHOW3", "alert('请选择消费商品！')", this.Page);
                return;
            }
            if ("C".Equals(ddlSaleItems.SelectedValue) && txtClass.objNo.Text.Length > 255
                || "B".Equals(ddlSaleItems.SelectedValue) && txtBrand.objNo.Text.Length > 255
                || "I".Equals(ddlSaleItems.SelectedValue) && txtItem.objNo.Text.Length > 255)
            {
                RegisterJs2("SHOW3", "alert('专项储值消费项超过最大长度，请重新选择！')", this.Page);
                return;
            }
            if (string.IsNullOrEmpty(txtSpecialStartDate.Text.Trim()) || string.IsNullOrEmpty(txtSpecialEndDate.Text.Trim()))
            {
                RegisterJs2("SHOW3", "alert('专项储值起始日期或结束日期不能为空！')", this.Page);
                return;
            }
            DateTime startDate = DateTime.Now.Date;
            if (!DateTime.TryParse(txtSpecialStartDate.Text.Trim(), out startDate) || !DateTime.TryParse(txtSpecialEndDate.Text.Trim(), out startDate))
            {
                RegisterJs2("SHOW3", "alert('专项储值起始日期或结束日期无效，请检查！')", this.Page);
                return;
            }
            if (SIString.TryDateTime(txtSpecialEndDate.Text) < SIString.TryDateTime(txtSpecialStartDate.Text))
            {
                RegisterJs2("SHOW3", "alert('专项储值结束日期必须大于或等于起始日期！')", this.Page);
                return;
            }
        }

        // Bonus amount defaults to 0 and bonus count to "1" when blank; the special-purpose bonus
        // checks run only when a positive bonus exists.
        decimal sendAmt1 = SIString.TryDec(txtSendAmt.Text, 0);//赠送额
        string sendCnt1 = SIString.TryStr(txtSendCnt.Value, "1");//次数
        if (chkIsSpecialSend.Checked && sendAmt1 > 0)
        {
            if (String.IsNullOrEmpty(ddlSaleItemsSend.SelectedValue))
            {
                RegisterJs2("SHOW3", "alert('请选择专项赠送储值项目！')", this.Page);
                return;
            }
            if ("C".Equals(ddlSaleItemsSend.SelectedValue) && string.IsNullOrWhiteSpace(txtClassSend.objNo.Text))
            {
                RegisterJs2("SHOW3", "alert('请选择专项赠送消费类别！')", this.Page);
                return;
            }
            if ("B".Equals(ddlSaleItemsSend.SelectedValue) && string.IsNullOrWhiteSpace(txtBrandSend.objNo.Text))
            {
                RegisterJs2("SHOW3", "alert('请选择专项赠送消费品牌！')", this.Page);
                return;
            }
            if ("I".Equals(ddlSaleItemsSend.SelectedValue) && string.IsNullOrWhiteSpace(txtItemSend.objNo.Text))
            {
                RegisterJs2("SHOW3", "alert('请选择专项赠送消费商品！')", this.Page);
                return;
            }
            if ("C".Equals(ddlSaleItemsSend.SelectedValue) && txtClassSend.objNo.Text.Length > 255
                || "B".Equals(ddlSaleItemsSend.SelectedValue) && txtBrandSend.objNo.Text.Length > 255
                || "I".Equals(ddlSaleItemsSend.SelectedValue) && txtItemSend.objNo.Text.Length > 255)
            {
                RegisterJs2("SHOW3", "alert('赠送储值消费项超过最大长度，请重新选择！')", this.Page);
                return;
            }
            if (string.IsNullOrEmpty(txtSpecialSendStartDate.Text.Trim()) || string.IsNullOrEmpty(txtSpecialSendEndDate.Text.Trim()))
            {
                RegisterJs2("SHOW3", "alert('专项赠送储值起始日期或结束日期不能为空！')", this.Page);
                return;
            }
            DateTime startDate = DateTime.Now.Date;
            if (!DateTime.TryParse(txtSpecialSendStartDate.Text.Trim(), out startDate)
                || !DateTime.TryParse(txtSpecialSendEndDate.Text.Trim(), out startDate))
            {
                RegisterJs2("SHOW3", "alert('专项赠送储值起始日期或结束日期无效，请检查！')", this.Page);
                return;
            }
            if (SIString.TryDateTime(txtSpecialSendEndDate.Text) < SIString.TryDateTime(txtSpecialSendStartDate.Text))
            {
                RegisterJs2("SHOW3", "alert('专项赠送储值结束日期必须大于或等于起始日期！')", this.Page);
                return;
            }
        }
        #endregion

        #region 读取选择的支付类型，再决定是否要调支付宝支付

        // The card is read again rather than trusting the fields on screen, so the checks below
        // use its current status, dates and balance.
        bool isAreaOper = GVar.IsAreaOper;//没有区域操作权限时-isAreaOper=true
        string cBranchAearNo = GVar.CBranchAearNo;//区域编号
        Dictionary<string, string> paraDic = new Dictionary<string, string>();
        paraDic.Add("card_id", cardid.Text.Trim());
        paraDic.Add("isAreaLogin", GVar.IsAreaOper.ToString());
        paraDic.Add("vipManageByArea", VipManageByArea);
        paraDic.Add("isVipOnly", GVar.IsVipOnly);
        paraDic.Add("currentBranchTradeType", GVar.TradeType);
        paraDic.Add("loginBranchNo", GVar.LoginBranchNo);
        paraDic.Add("areaNo", GVar.CBranchAearNo);
        paraDic.Add("oper_id", GVar.OperId);
        paraDic.Add("sale_flag", GVar.Sale_flag.ToString());
        paraDic.Add("sale_id", GVar.Sale_id);
        t_rm_vip_info model = _objVipInfoBll.GetVipInfo(paraDic);
        if (model != null)
        {
            // Repeats the card-type and stored-value checks of btnQ_Click, then adds status, use
            // count, storage dates and area checks that apply only to saving.
            if (string.IsNullOrEmpty(model.Type_Name))
            {
                RegisterJs2("SHOW", "alert('此卡卡类别不存在！')", this.Page);
                cardid.Focus();
                return;
            }
            if (model.SavingFlag != "1")
            {
                RegisterJs2("SHOW", "alert('此卡不是储值卡！')", this.Page);
                card_type.Text = "";
                cardid.Focus();
                return;
            }

            //充值时需要判断卡状态
            if (model.card_status != "0")
            {
                RegisterJs2("SHOW6", "alert('会员卡状态不正常，不允许充值！')", this.Page);
                cardid.Focus();
                return;
            }

            // A null use count skips this check; a count of zero or less blocks the recharge.
            if (model.use_num <= 0 && model.use_num != null)
            {
                RegisterJs2("SHOW6", "alert('会员卡限用次数小于或等于零，不允许充值！')", this.Page);
                cardid.Focus();
                return;
            }

            // Either storage date may be null, which skips that side; otherwise the card is
            // refused before its start or after its end.
            if ((model.sav_start_date > DateTime.Now && model.sav_start_date != null) //卡的储值启用日期
            || (model.sav_end_date < DateTime.Now && model.sav_end_date != null)) //卡的储值结束日期
            {
                RegisterJs2("SHOW6", "alert('会员卡已过期！')", this.Page);
                cardid.Focus();
                return;
            }

            // Blocks an area-level operator logged in as branch "0000" when the current area does
            // not include the head office.
            if (isAreaOper && !this._objBranchBll.ExistBranchArear(cBranchAearNo) && GVar.LoginBranchNo.Trim().Equals("0000"))
            {
                RegisterJs2("SHOW1", "alert('当前区域不包含总部，请选择分店登录！')", this.Page);
                return;
            }
            //******附加参数************************储值限制start*****************************
            //充储值值上限
            decimal vipSaveToplimit = SIString.TryDec(CommonBLL.GetSystemValue("vip_save_toplimit").Trim(), 0);
            //储值卡余额上限
            decimal vipSavamtToplimit = SIString.TryDec(CommonBLL.GetSystemValue("vip_savamt_toplimit").Trim(), 0);

            //充值金额
            decimal vipSAveToplimitAmt = 0;
            //充值赠送额
            decimal vipSavamtTopSendAmt = 0;
            vipSAveToplimitAmt = Convert.ToDecimal(recharge_amt.Text.Trim());
            vipSavamtTopSendAmt = SIString.TryDec(txtSendAmt.Text, 0);//赠送额
            string vipSavamtTopSendCnt = SIString.TryStr(txtSendCnt.Value, "1");//次数

            //充值前储值卡余额
            decimal oldSaveAmount = _objVipInfoBll.Decrypt(model.residual_amt);
            //充值后储值卡余额=充值前余额+充值金额
            decimal newSaveAmount = 0;
            // Limits come from settings, where 0 or an unparseable value means no limit. The
            // single-recharge cap compares the recharge amount. The balance cap compares old
            // balance plus recharge, with the bonus not counted; for example, balance 900,
            // recharge 200 and cap 1000 is refused because 1100 exceeds 1000.
            newSaveAmount = oldSaveAmount + vipSAveToplimitAmt;
            //充值金额大于储值卡单次充值上限
            if (vipSaveToplimit > 0 && vipSAveToplimitAmt > vipSaveToplimit)
            {
                Alert(string.Format("充值金额不能大于储值卡单次充值上限 {0} !", vipSaveToplimit), this.Page);
                return;
            }
            //充值后余额大于储值卡余额上限
            if (vipSavamtToplimit > 0 && newSaveAmount > vipSavamtToplimit)
            {
                Alert(string.Format("充值后余额大于储值卡余额上限 {0} ，不能进行充值!", vipSavamtToplimit), this.Page);
                return;
            }
            //*******附加参数**************储值限制end******************

            string rechargePayWay = ddlPayType.SelectedValue.Trim();
            // Sheet number with prefix "PT" for the card's branch. It is stored in hidFlowId
            // because later postbacks read it: hidPayBack_Click passes it on as the flow number,
            // and btnPosCardPrint_Click looks up issued coupons by it.
            string siSheetNo = CommonBLL.GetSheetNo("PT", model.branch_no.Trim());
            hidFlowId.Text = siSheetNo; //别删除，后面还有使用

            // RMB, CRD and any unlisted payment code save the recharge now. ZFB and WXF only open
            // a payment dialog, and the recharge waits for hidPayBack_Click.
            switch (rechargePayWay)
            {
                case "RMB"://现金支付
                case "CRD":
                    UpdateResidualAmt(siSheetNo);
                    break;
                case "ZFB":
                    hidFlowId.Text = siSheetNo; //别删除，后面还有使用
                    OpenZFB(payAmount, siSheetNo, cardid.Text.Trim());
                    break;
                case "WXF":
                    hidFlowId.Text = siSheetNo; //别删除，后面还有使用
                    OpenWZF(payAmount, siSheetNo, cardid.Text.Trim());
                    break;
                default:
                    UpdateResidualAmt(siSheetNo);
                    break;
            }
        }
        else
        {
            // Card not found at save time: the whole form is cleared, including amounts, memo and
            // bonus fields.
            cardid.Focus();
            RegisterJs2("SHOW7", "alert('当前卡号无效！')", this.Page);
            ClearUI();
            pay_amt.Text = ""; recharge_amt.Text = "";txtMemo.Text = "";txtSendAmt.Text = "";txtSendCnt.Value = ""; txtSendAcc.Value = "";
            cardid.Focus();
        }


        #endregion
    }
    /// <summary>
    /// 支付宝支付
    /// </summary>
    /// <param name="payAmt">支付金额</param>
    /// <param name="flowNo">流水单号</param>
    /// <param name="vip">防止页面关闭时无法获取会员卡</param>
    protected void OpenZFB(decimal payAmt, string flowNo, string vip)
    {
        // The amount is encrypted before it goes into the dialog URL. The random filter value
        // makes every URL distinct, and the menuId from the current query string passes through
        // ScriptUrlParam before it is placed in the script.
        string payAm = _objVipInfoBll.Encrypt(payAmt.ToString());
        string paraHeight = "var iWidth=400;var iHeight=180;var iTop = (window.screen.availHeight-70-iHeight)/2;var iLeft = (window.screen.availWidth-210-iWidth)/2;";
        System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOW",
                               "<script> " + paraHeight + " window.showModalDialog('../../CommonPage/ZfbPay.aspx?menuId=" +
                               ScriptUrlParam(Request.QueryString["menuId"]) + "&zpa=" + payAm + "&flow=" + flowNo + "&vip=" +
                               vip + "&filter='+Math.random(), window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px; title=支付宝付款; center=yes; scroll=no; resizable=no; status=no');</script>", false);
        //先不执行充值动作，等待支付宝支付成功才充值
    }

    /// <summary>
    /// Works the same as OpenZFB but opens the WeChat Pay page, passing the encrypted amount as
    /// wpa; the recharge likewise waits for hidPayBack_Click.
    /// </summary>
    protected void OpenWZF(decimal payAmt, string flowNo, string vip)
    {
        string payAm = _objVipInfoBll.Encrypt(payAmt.ToString());
        string paraHeight = "var iWidth=400;var iHeight=180;var iTop = (window.screen.availHeight-70-iHeight)/2;var iLeft = (window.screen.availWidth-210-iWidth)/2;";
        System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOW",
                               "<script> " + paraHeight + " window.showModalDialog('../../CommonPage/WzfPay.aspx?menuId=" +
                               ScriptUrlParam(Request.QueryString["menuId"]) + "&wpa=" + payAm + "&flow=" + flowNo + "&vip=" +
                               vip + "&filter='+Math.random(), window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px; title=微信支付付款; center=yes; scroll=no; resizable=no; status=no');</script>", false);
        //先不执行充值动作，等待微信支付成功才充值
    }

    /// <summary>
    /// 储值充值
    /// </summary>
    /// <param name="flow_no"></param>
    /// <param name="tradeNo">支付宝交易流水,调本方法时传这个值-在UpdateResidualAmt方法中pos调会员充值将用于更新支付宝流水表与充值单据关联关系，不调则不用传</param>
    protected void UpdateResidualAmt(string flow_no, string tradeNo = "")
    {
        // Called directly for immediate payments and from hidPayBack_Click after online payment.
        // The card is looked up again so the new balance is built on the stored one, not on what
        // the screen shows.
        bool isAreaOper = GVar.IsAreaOper;//没有区域操作权限时-isAreaOper=true
        string cBranchAearNo = GVar.CBranchAearNo;//区域编号
        Dictionary<string, string> paraDic = new Dictionary<string, string>();
        paraDic.Add("card_id", cardid.Text.Trim());
        paraDic.Add("isAreaLogin", GVar.IsAreaOper.ToString());
        paraDic.Add("vipManageByArea", VipManageByArea);
        paraDic.Add("isVipOnly", GVar.IsVipOnly);
        paraDic.Add("currentBranchTradeType", GVar.TradeType);
        paraDic.Add("loginBranchNo", GVar.LoginBranchNo);
        paraDic.Add("areaNo", GVar.CBranchAearNo);
        paraDic.Add("oper_id", GVar.OperId);
        paraDic.Add("sale_flag", GVar.Sale_flag.ToString());
        paraDic.Add("sale_id", GVar.Sale_id);
        t_rm_vip_info model = _objVipInfoBll.GetVipInfo(paraDic);

        // Cleared first so a failed save leaves no receipt data, which makes the print handler
        // report nothing to print.
        hidPrintModel.Text = "";

        decimal vipSavamtTopSendAmt = SIString.TryDec(txtSendAmt.Text, 0);//赠送额
        string vipSavamtTopSendCnt = SIString.TryStr(txtSendCnt.Value, "1");//次数
        decimal paraAcc_amt = SIString.TryDec(recharge_amt.Text.Trim());
        decimal consumAmt = SIString.TryDec(pay_amt.Text.Trim());

        // The coupon field holds "[code]name" as written by InitPresentInfo. Substring(1, 4) keeps
        // the four characters after the opening bracket, so "[A001]Gift" gives "A001".
        string paraSend_Cert_code = txtSendCert.Value.Trim();
        if (!string.IsNullOrEmpty(paraSend_Cert_code))
        {
            paraSend_Cert_code = paraSend_Cert_code.Substring(1, 4);
        }
        int paraSend_cert_perqty = SIString.TryInt(txtSendCertQty.Value.Trim());
        int paraSend_cert_cnt = SIString.TryInt(txtSendCertCnt.Value.Trim());
        string certbagsCode = txtSendCertbagsID.Value.Trim();
        if (!string.IsNullOrEmpty(certbagsCode))
        {
            // The coupon-bag id is the text between the first '[' and the last ']', so "[CB12]Bag"
            // gives "CB12".
            certbagsCode = certbagsCode.Substring(certbagsCode.IndexOf('[') + 1, certbagsCode.LastIndexOf(']') - certbagsCode.IndexOf('[') - 1);
        }
        decimal certbagsPrice = SIString.TryDec(txtSendCertbagsPrice.Value.Trim());
        int certbagsSaleNum = SIString.TryInt(txtSendCertbagsSaleNum.Value.Trim());

        // New balance is the old balance plus recharge plus bonus; when the bonus count is not "1"
        // the bonus is taken back out. For example, with balance 100, recharge 200 and bonus 50,
        // count "1" gives 350 and count "3" gives 300.
        decimal newresidualAmount = _objVipInfoBll.Decrypt(model.residual_amt) + paraAcc_amt + vipSavamtTopSendAmt;
        if (!"1".Equals(vipSavamtTopSendCnt))
        {
            newresidualAmount -= vipSavamtTopSendAmt;
        }
        
        string paraResidual_amt = _objVipInfoBll.Encrypt(newresidualAmount.ToString());//余额

        #region 专项储值处理
        t_rm_vip_specsav specsavModel = null;
        t_rm_vip_specsav specsavsendModel = null;
        // save_amt collects what this recharge adds to the basic balance: the recharge itself
        // unless it is special-purpose, and the bonus only when it is basic with count "1".
        model.save_amt = 0;
        //专项储值
        if (!chkIsSpecial.Checked)//基础储值处理
        {
            // Only the basic path writes the new encrypted balance to the record. A
            // special-purpose recharge keeps the balance as read and puts the amount into a
            // separate record with value type "0".
            model.residual_amt = paraResidual_amt;
            model.save_amt += paraAcc_amt;
        }
        else//专项储值处理
        {
            //专项储值处理
            specsavModel = new t_rm_vip_specsav();
            specsavModel.card_id = model.card_id;
            specsavModel.acc_num = paraAcc_amt;
            specsavModel.real_num = consumAmt;
            specsavModel.memo = txtMemo.Text.Trim();
            specsavModel.check_flag = ddlSaleItems.SelectedValue;
            specsavModel.value_type = "0";
            if ("C".Equals(ddlSaleItems.SelectedValue))
            {
                specsavModel.check_items = txtClass.objNo.Text.Trim();
            }
            else if ("B".Equals(ddlSaleItems.SelectedValue))
            {
                specsavModel.check_items = txtBrand.objNo.Text.Trim();
            }
            else if ("I".Equals(ddlSaleItems.SelectedValue))
            {
                specsavModel.check_items = txtItem.objNo.Text.Trim();
            }
            specsavModel.start_date = txtSpecialStartDate.Text;
            specsavModel.end_date = txtSpecialEndDate.Text;
        }
        //专项赠送储值处理
        if (vipSavamtTopSendAmt > 0)
        {
            // The bonus goes either to the basic balance or to its own special record with value
            // type "1"; with a count other than "1", the amount recorded here nets to zero.
            if (!chkIsSpecialSend.Checked)//基础储值处理
            {
                model.save_amt += vipSavamtTopSendAmt;
                if (!"1".Equals(vipSavamtTopSendCnt))
                {
                    model.save_amt -= vipSavamtTopSendAmt;
                }
            }
            else//专项储值处理
            {
                //专项储值处理
                specsavsendModel = new t_rm_vip_specsav();
                specsavsendModel.card_id = model.card_id;
                specsavsendModel.real_num = 0;
                specsavsendModel.memo = txtMemo.Text.Trim();
                specsavsendModel.check_flag = ddlSaleItemsSend.SelectedValue;
                specsavsendModel.value_type = "1";
                specsavsendModel.acc_num = vipSavamtTopSendAmt;
                if (!"1".Equals(vipSavamtTopSendCnt))
                {
                    specsavsendModel.acc_num -= vipSavamtTopSendAmt;
                }
                if ("C".Equals(ddlSaleItemsSend.SelectedValue))
                {
                    specsavsendModel.check_items = txtClassSend.objNo.Text.Trim();
                }
                else if ("B".Equals(ddlSaleItemsSend.SelectedValue))
                {
                    specsavsendModel.check_items = txtBrandSend.objNo.Text.Trim();
                }
                else if ("I".Equals(ddlSaleItemsSend.SelectedValue))
                {
                    specsavsendModel.check_items = txtItemSend.objNo.Text.Trim();
                }
                specsavsendModel.start_date = txtSpecialSendStartDate.Text;
                specsavsendModel.end_date = txtSpecialSendEndDate.Text;
            }
        }
        #endregion

        // Bonus points from the form are added to both the current and the accumulated points on
        // the record before saving.
        decimal paraAccNum = SIString.TryDec(txtSendAcc.Value, 0);//积分
        decimal oldAccNum = SIString.TryDec(model.acc_num, 0);
        decimal newAccNum = oldAccNum + paraAccNum;
        model.acc_num = newAccNum;

        decimal oldNowAccNum = SIString.TryDec(model.now_acc_num, 0);//累积积分
        decimal newNowAccNum = oldNowAccNum + paraAccNum;
        model.now_acc_num = newNowAccNum;

        model.consum_amt = consumAmt;
        model.branch_no = GVar.LoginBranchNo;
        model.oper_id = GVar.OperId;
        model.memo = txtMemo.Text.Trim();
        // "9999" is used as the salesperson code when none is picked.
        model.sale_id = String.IsNullOrEmpty(txtSaleman.objNo.Text.Trim()) ? "9999" : txtSaleman.objNo.Text.Trim();

        string errMessage = "";

        string rechargePayWay = ddlPayType.SelectedValue.Trim();//充值方式
        model.branch_no = GVar.LoginBranchNo;//分店编号
        bool operFlag = false;

        // hideCardType "1", copied from the matched rule when open_gwqamt is on, sends the save
        // through UpdateResidualAmtNew, which takes no special-purpose records, trade number or
        // coupon-bag data. Otherwise everything goes in the DTO, and the error text is read back
        // from it.
        if (hideCardType.Text.Trim() == "1")
        {
            operFlag = _objVipInfoBll.UpdateResidualAmtNew(model, flow_no, 0, rechargePayWay, vipSavamtTopSendAmt, vipSavamtTopSendCnt,
                paraSend_Cert_code, paraSend_cert_perqty, paraSend_cert_cnt, paraAcc_amt, txtSendCertAmt.Value, ref errMessage, GVar.OperGuid);
        }
        else
        {
            UpdateResidualAmtDTO dto = new UpdateResidualAmtDTO()
            {
                specsav = specsavModel,
                specsavsend = specsavsendModel,
                model = model,
                flow_no = flow_no,
                favAmt = 0,
                payType = rechargePayWay,
                sendAmt = vipSavamtTopSendAmt,
                sendCnt = vipSavamtTopSendCnt,
                sendCertCode = paraSend_Cert_code,
                sendCertQty = paraSend_cert_perqty,
                sendCertCnt = paraSend_cert_cnt,
                tradeNo = tradeNo,
                certbags_id = certbagsCode,
                certbags_price = certbagsPrice,
                certbags_sale_num = certbagsSaleNum
            };
            operFlag = _objVipInfoBll.UpdateResidualAmt(dto, GVar.OperGuid);
            errMessage = dto.errMessage;
        }


        if (operFlag)
        {
            #region 积分和储值卡信息记录--打印参数保存
            #region 积分赠送
            //加储值赠送积分 
            decimal accNum = decimal.Parse(string.IsNullOrEmpty(txtSendAcc.Value.Trim()) ? "0" : txtSendAcc.Value.Trim());
            //当卡还在有效期内时才积分
            //2015-04-01 1、会员主表中Accumulate_flag和Accumulate_endTime字段废弃；
            //           2、积分副表Accumulate_flag字段使用0--不允许积分，1--允许积分；
            //           3、积分副表AccumulateEndTime字段废弃
            if (model.AccingFlag == "1" && model.vip_start_date < DateTime.Now && model.vip_end_date > DateTime.Now)
            {
                if (accNum != 0)
                {
                    model.memo = "充值优惠积分赠送";
                    _rmVipInfoBll.AddScore(model, accNum, ref errMessage, flow_no);
                }
            }
            else
            {
                accNum = 0;
                txtAccFlag.Value = "0";
            }
            #endregion

            #region 打印参数数据修改
            //打印参数数据修改
            decimal oldresidualAmount = _objVipInfoBll.Decrypt(model.residual_amt);
            decimal oldsavamt = 0;//当前充值的赠送额(充次充值时的金额)
            // Per-installment bonus is bonus divided by count, for example 50 / 3 = 16.666…
            decimal acc_num1 = vipSavamtTopSendAmt / (int.Parse(vipSavamtTopSendCnt));

            if (!chkIsSpecialSend.Checked)
            {
                if (!"1".Equals(vipSavamtTopSendCnt))
                {
                    // With several installments, the first share is added after cutting it to two
                    // decimals by scaling, truncating and dividing: 16.666… becomes 16.66, so a
                    // balance of 300 shows 316.66. It is stored encrypted on the record for
                    // display.
                    decimal residualAmount2 = oldresidualAmount + (decimal)((int)(acc_num1 * 100) / 100.00);
                    string acc_num2 = residualAmount2.ToString();
                    oldresidualAmount = decimal.Parse(acc_num2);
                    model.residual_amt = _objVipInfoBll.Encrypt(acc_num2); //更新存储值到最新值
                }
            }
            else if (!"1".Equals(vipSavamtTopSendCnt))
            {
                // For a special-purpose bonus, the receipt shows one installment share when the
                // count is not "1", and the whole bonus otherwise.
                oldsavamt = acc_num1;
            }
            else
            {
                oldsavamt = vipSavamtTopSendAmt;
            }

            // Comma-separated receipt record: 0 recharge, 1 bonus, 2 balance, 3 card id, 4 payment
            // name, 5 memo or a space, 6 points. Then come five special-purpose fields (flag, item
            // names, amount, start, end) and five special-bonus fields. An absent block is written
            // as "NONE" plus four empty fields, so the record has 17 fields.
            hidPrintModel.Text += paraAcc_amt.ToString() + ",";
            hidPrintModel.Text += vipSavamtTopSendAmt.ToString() + ",";
            hidPrintModel.Text += oldresidualAmount.ToString() + ",";
            hidPrintModel.Text += model.card_id + ",";
            hidPrintModel.Text += ddlPayType.SelectedItem.Text.Trim() + ",";
            hidPrintModel.Text += (txtMemo.Text != "" ? txtMemo.Text.Trim() : " ") + ",";
            hidPrintModel.Text += paraAccNum.ToString();//积分
            if (specsavModel != null)
            {
                hidPrintModel.Text += "," + specsavModel.check_flag;
                hidPrintModel.Text += "," + GetSpecCheckItemsName(specsavModel.check_flag, specsavModel.check_items);
                hidPrintModel.Text += "," + specsavModel.acc_num.ToString();
                hidPrintModel.Text += "," + specsavModel.start_date;
                hidPrintModel.Text += "," + specsavModel.end_date;
            }
            else
            {
                hidPrintModel.Text += ",NONE,,,,";
            }
            //专项赠送
            if (specsavsendModel != null)
            {
                hidPrintModel.Text += "," + specsavsendModel.check_flag;
                hidPrintModel.Text += "," + GetSpecCheckItemsName(specsavsendModel.check_flag, specsavsendModel.check_items);
                hidPrintModel.Text += "," + oldsavamt.ToString();
                hidPrintModel.Text += "," + specsavsendModel.start_date;
                hidPrintModel.Text += "," + specsavsendModel.end_date;
            }
            else
            {
                hidPrintModel.Text += ",NONE,,,,";
            }
            #endregion

            // Shows the updated record, then clears the amount, bonus, coupon and coupon-bag
            // inputs and resets the special controls, so the next recharge starts empty.
            ShowDataToUI(model);
            model = null;

            RegisterJs2("SHOW6", "alert('充值成功！')", this.Page);

            pay_amt.Text = "";
            recharge_amt.Text = "";
            txtMemo.Text = "";
            txtSendAmt.Text = "";
            txtSendAcc.Value = "";
            txtSendCnt.Value = "";

            txtSendCert.Value = "";
            txtSendCertQty.Value = "";
            txtSendCertCnt.Value = "";
            txtSendCertAmt.Value = "";

            txtSendCertbagsID.Value = "";
            txtSendCertbagsPrice.Value = "";
            txtSendCertbagsSaleNum.Value = "";
            txtSendCertbagsAmt.Value = "";

            ResetSpecialControls();
            cardid.Focus();

            //增加储值卡充值小票打印
            string btnPosCardPrintClick = this.btnPosCardPrint.ClientID;
            // Asks whether to print; confirming clicks the print button in the browser, which
            // posts back to btnPosCardPrint_Click.
            System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "divSale", "<script>if(confirm('是否打印充值凭证？')){document.getElementById('" + btnPosCardPrintClick + "').click();}</script>", false);
            #endregion
        }
        else
        {
            Alert(string.Format("充值失败！{0}", errMessage), this.Page);
        }
    }

    private string GetSpecCheckItemsName(string checkFlag, string specCheckItems)
    {
        if (string.IsNullOrWhiteSpace(checkFlag))
        {
            return string.Empty;
        }
        checkFlag = checkFlag.Trim().ToUpper();
        string showMessage = string.Empty;
        if (checkFlag == "C")
        {
            return _objVipInfoBll.GetItemClassNames(specCheckItems, ref showMessage);
        }
        else if (checkFlag == "B")
        {
            return _objVipInfoBll.GetItemBrandNames(specCheckItems, ref showMessage);
        }
        else if (checkFlag == "I")
        {
            return _objVipInfoBll.GetItemNames(specCheckItems, ref showMessage);
        }
        else if (checkFlag == "J")
        {
            return _objVipInfoBll.GetStoredNames(specCheckItems, GVar.LoginBranchNo, ref showMessage);
        }

        return string.Empty;
    }
    /// <summary>
    /// 重置专项储值控件
    /// </summary>
    private void ResetSpecialControls()
    {
        txtClass.objTextShow.Text = "";
        txtClass.objNo.Text = "";
        txtBrand.objTextShow.Text = "";
        txtBrand.objNo.Text = "";
        txtItem.objTextShow.Text = "";
        txtItem.objNo.Text = "";

        txtClassSend.objTextShow.Text = "";
        txtClassSend.objNo.Text = "";
        txtBrandSend.objTextShow.Text = "";
        txtBrandSend.objNo.Text = "";
        txtItemSend.objTextShow.Text = "";
        txtItemSend.objNo.Text = "";
        // Unchecking and then calling the change handler directly disables the special-purpose
        // pickers and dates, just as a user unchecking the box would.
        chkIsSpecial.Checked = false;
        chkIsSpecial_CheckedChanged(null, null);
    }
    private string GetCheckFlagDes(string checkFlag)
    {
        if (string.IsNullOrWhiteSpace(checkFlag))
        {
            return string.Empty;
        }
        checkFlag = checkFlag.Trim().ToUpper();
        switch (checkFlag)
        {
            case "C":
                return "类别";
            case "B":
                return "品牌";
            case "I":
                return "商品";
            case "J":
                return "计次";
            default:
                return string.Empty;
        }
    }
    #endregion

    /// <summary>
    /// 自动带出赠送额
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void recharge_amt_TextChanged(object sender, EventArgs e)
    {
        // The paid amount follows the recharge amount; the bonus amount is then calculated from it
        // by the rules, passing true when IsVipOnly is "1".
        pay_amt.Text = recharge_amt.Text; //收款金额

        decimal paraAmt = SIString.TryDec(pay_amt.Text);
        //相应回填赠送额
        txtSendAmt.Text = _saveBll.GetRecharge(paraAmt, GVar.LoginBranchNo, GVar.IsVipOnly == "1" ? true : false).ToString("#0.00");
        // Points are forced to 0.00 when the card may not earn points, as recorded in txtAccFlag
        // by btnQ_Click.
        if (txtAccFlag.Value.Equals("0"))
        {
            txtSendAcc.Value = "0.00";
        }
        else
        {
            txtSendAcc.Value = _saveBll.GetSendAcc(paraAmt, SIString.TryDec(txtSendAmt.Text), GVar.LoginBranchNo, GVar.IsVipOnly == "1" ? true : false).ToString("#0.00");//按赠送金额计算赠送积分
        }
        decimal decSendAmt = SIString.TryDec(txtSendAmt.Text);
        txtSendCnt.Value = _saveBll.GetSendCnt(paraAmt, decSendAmt, GVar.LoginBranchNo, GVar.IsVipOnly == "1" ? true : false);

        // With open_gwqamt "1", the rule is matched by the newer lookup and its card type is
        // copied to hideCardType, which picks the save path in UpdateResidualAmt. Otherwise
        // hideCardType changes only when no rule matches, which clears it.
        if (PubClass.GetSystemValue("open_gwqamt") == "1")
        {
            //在充值含税金额字段进行条件匹配赠送
            t_rm_vip_saveset model2 = _saveBll.GetRechargeSetNew(paraAmt, decSendAmt, GVar.LoginBranchNo, GVar.IsVipOnly == "1" ? true : false);
            InitPresentInfo(model2,true);
        }
        else
        {
            t_rm_vip_saveset model = _saveBll.GetRechargeSet(paraAmt, decSendAmt, GVar.LoginBranchNo, GVar.IsVipOnly == "1" ? true : false);
            InitPresentInfo(model);
        }
    }

    /// <summary>
    /// Fills the coupon or coupon-bag fields from a matched rule, as "[code]name" plus quantities.
    /// The two are exclusive, and if a rule has both, the coupon bag wins because it is set second.
    /// No rule clears all of them and hideCardType.
    /// </summary>
    private void InitPresentInfo(t_rm_vip_saveset saveSet,bool isSetHideCard=false)
    {
        if (saveSet != null)
        {
            if (!String.IsNullOrEmpty(saveSet.Send_Cert_code))
            {
                txtSendCert.Value = "[" + saveSet.Send_Cert_code + "]" + saveSet.Send_Cert_Name;
                txtSendCertQty.Value = saveSet.Send_cert_perqty.ToString();
                txtSendCertCnt.Value = saveSet.Send_cert_cnt.ToString();
                txtSendCertAmt.Value = saveSet.Send_Cert_Amt.ToString();
                txtSendCertbagsID.Value = string.Empty;
                txtSendCertbagsPrice.Value = string.Empty;
                txtSendCertbagsSaleNum.Value = string.Empty;
                txtSendCertbagsAmt.Value = string.Empty;
            }
            if (!String.IsNullOrEmpty(saveSet.certbags_id))
            {
                txtSendCert.Value = string.Empty;
                txtSendCertQty.Value = string.Empty;
                txtSendCertCnt.Value = string.Empty;
                txtSendCertAmt.Value = string.Empty;
                txtSendCertbagsID.Value = "[" + saveSet.certbags_id + "]" + saveSet.certbags_name;
                txtSendCertbagsPrice.Value = saveSet.certbags_price.ToString();
                txtSendCertbagsSaleNum.Value = saveSet.certbags_sale_num.ToString();
                txtSendCertbagsAmt.Value = saveSet.certbags_amt.ToString();
            }
            if (isSetHideCard)
            {
                hideCardType.Text = saveSet.card_type;
            }
        }
        else
        {
            txtSendCert.Value = string.Empty;
            txtSendCertQty.Value = string.Empty;
            txtSendCertCnt.Value = string.Empty;
            txtSendCertAmt.Value = string.Empty;
            txtSendCertbagsID.Value = string.Empty;
            txtSendCertbagsPrice.Value = string.Empty;
            txtSendCertbagsSaleNum.Value = string.Empty;
            txtSendCertbagsAmt.Value = string.Empty;
            hideCardType.Text = string.Empty;
        }
    }
    #region 热敏打印事件
    /// <summary>
    /// Builds the recharge receipt from hidPrintModel and prints it in the browser, either as an
    /// HTML table for the thermal style or as plain text lines for the printer style.
    /// </summary>
    protected void btnPosCardPrint_Click(object sender, EventArgs e)
    {
        #region  计算字体大小

        string width = "180px";
        string size = "12";
        string size1 = "15px";

        bool type = true;//打印方式：true热敏打印（处理），false使用打印机风格打印
        string cutPaperOrder = "";
        string scAppSFile = "";
        #region 动态读取文件路径名
        string filePath = Server.MapPath("~/eShop4POS.ini");
        StringBuilder sb = new StringBuilder(255);
        // print_fontsize comes from the [pos] section. For example, 10 gives font size 12 and
        // width 150px; an empty value keeps 12 and 180px.
        GetPrivateProfileString("pos", "print_fontsize", "", sb, 255, filePath);
        if (sb.ToString() != "")
        {
            size = (Convert.ToInt32(sb.ToString()) + 2).ToString();
            width = Convert.ToSingle(Convert.ToInt32(sb.ToString()) * 15) + "px";
        }

        #endregion
        DataTable table = new SheetManageBLL().GetPosPrintInfo(GVar.LoginBranchNo.ToString());
        if (table.Rows.Count > 0)
        {
            // print_type "2" selects the plain-text style; without a printer row the thermal style
            // stays.
            if (table.Rows[0]["print_type"].ToString().Trim() == "2")
            {
                type = false;
            }

            string comNo = table.Rows[0]["com_no"].ToString().Trim();
            string cutPaperOrderTemp = table.Rows[0]["cutpaper_order"].ToString().Trim();
            // Cut-paper codes such as "1,2" become
            // "+String.fromCharCode(1)+String.fromCharCode(2)".
            string[] cutPaperOrderAry = cutPaperOrderTemp.Split(',');
            foreach (var kk in cutPaperOrderAry)
            {
                cutPaperOrder += "+String.fromCharCode(" + kk + ")";
            }
        }

        #endregion

        #region 数据获取
        string[] aryPrintAppS = this.hidPrintModel.Text.Split(',');
        // An empty hidPrintModel splits into a single field, so this also catches a failed or
        // absent recharge.
        if (aryPrintAppS == null || aryPrintAppS.Length < 7)
        {
            Alert("无可打印数据！", this.Page);
            return;
        }

        string paidSiSheetNo = hidFlowId.Text;

        EVMETOR.ISHOP4.BLL.RMGiftCertificateBll bll = new EVMETOR.ISHOP4.BLL.RMGiftCertificateBll();
        // Coupons issued under this sheet number and card are listed at the end of the receipt.
        DataTable certTable = bll.GetGiftCertInfoList(paidSiSheetNo, aryPrintAppS[3]);

        StringBuilder parameter = new StringBuilder();
        #endregion
        // With pos_vipsav_branch "1", both styles add the login branch code and name.
        string showBranchInfo = PubClass.GetSystemValue("pos_vipsav_branch");////充值凭条是否显示分店信息

        #region 构造html文本
        string currenttime = DateTime.Now.ToString("yyyy-MM-dd HH：mm：ss");
        string scAppSType = string.Empty;
        if (type)
        {
            parameter.Append("<table border=\"0\"  style=\"width:" + width + ";font-size:" + size + ";\" cellpadding=\"0\" cellspacing=\"0\">");
            parameter.Append("<tr><td  colspan=\"2\" style=\"white-space: nowrap;\">---------------------------------------------</td></tr>");
            parameter.Append("<tr style=\"height:" + size1 + ";\"><td align=\"center\"  colspan=\"2\">储值卡充值</td></tr>");

            if (showBranchInfo == "1")//是否显示分店信息
            {
                parameter.Append("<tr><td  colspan=\"2\">分店: " + "[" + GVar.LoginBranchNo + "]" + GVar.LoginBranchName + "</td></tr>");
            }
            decimal accAmt = new decimal(0);
            // The HTML style prints the recharge with two decimals via "F"; the text style prints
            // the stored string as is.
            decimal.TryParse(aryPrintAppS[0], out accAmt);
            parameter.Append("<tr><td  colspan=\"2\">会员编号: " + aryPrintAppS[3] + "</td></tr>");
            parameter.Append("<tr><td  colspan=\"2\">充值金额: " + accAmt.ToString("F") + "</td></tr>");
            parameter.Append("<tr><td  colspan=\"2\">充值时间: " + currenttime + "</td></tr>");
            parameter.Append("<tr><td  colspan=\"2\">赠送金额: " + aryPrintAppS[1] + "</td></tr>");
            parameter.Append("<tr><td  colspan=\"2\">赠送积分: " + aryPrintAppS[6] + "</td></tr>");
            parameter.Append("<tr><td  colspan=\"2\">卡内余额: " + aryPrintAppS[2] + "</td></tr>");
            // The special-purpose block is read only when the record is long enough for fields 7
            // to 11, and is skipped when its flag is "NONE"; the bonus block uses fields 12 to 16
            // the same way.
            if (aryPrintAppS.Length >= 12)
            {
                scAppSType = aryPrintAppS[7];
                if (!"NONE".Equals(scAppSType))
                {
                    var scAppSTypeDes = GetCheckFlagDes(scAppSType);
                    var scItems = aryPrintAppS[8];
                    decimal scBalance = new decimal(0);
                    decimal.TryParse(aryPrintAppS[9], out scBalance);
                    parameter.AppendFormat("<tr><td  colspan=\"2\" style=\"max-width:200px;word-break: break-all;\">充值专项: {0}-{1}</td></tr>", scAppSTypeDes, scItems);
                    parameter.Append("<tr><td  colspan=\"2\">专项余额: " + scBalance.ToString("F") + "</td></tr>");
                    parameter.Append("<tr><td  colspan=\"2\">专项余额起始日期: " + aryPrintAppS[10] + "</td></tr>");
                    parameter.Append("<tr><td  colspan=\"2\">专项余额结束日期: " + aryPrintAppS[11] + "</td></tr>");
                }
            }
            if (aryPrintAppS.Length >= 17)
            {
                scAppSType = aryPrintAppS[12];
                if (!"NONE".Equals(scAppSType))
                {
                    var scAppSTypeDes = GetCheckFlagDes(scAppSType);
                    var scItems = aryPrintAppS[13];
                    decimal scBalance = new decimal(0);
                    decimal.TryParse(aryPrintAppS[14], out scBalance);
                    parameter.AppendFormat("<tr><td  colspan=\"2\" style=\"max-width:200px;word-break: break-all;\">充值赠送专项: {0}-{1}</td></tr>", scAppSTypeDes, scItems);
                    parameter.Append("<tr><td  colspan=\"2\">专项赠送余额: " + scBalance.ToString("F") + "</td></tr>");
                    parameter.Append("<tr><td  colspan=\"2\">专项赠送余额起始日期: " + aryPrintAppS[15] + "</td></tr>");
                    parameter.Append("<tr><td  colspan=\"2\">专项赠送余额结束日期: " + aryPrintAppS[16] + "</td></tr>");
                }
            }
            parameter.Append("<tr><td  colspan=\"2\">充值付款方式: " + aryPrintAppS[4] + "</td></tr>");
            parameter.Append("<tr><td  colspan=\"2\">备注: " + aryPrintAppS[5] + "</td></tr>");
            parameter.Append("<tr><td  colspan=\"2\" style=\"white-space: nowrap;\">---------------------------------------------</td></tr>");

            if (certTable != null && certTable.Rows.Count > 0)
            {
                parameter.Append("<tr><td  colspan=\"2\"></td></tr>");
                parameter.Append("<td align=\"center\"  colspan=\"2\">购物券</td></tr>");
                parameter.Append("<tr><td  colspan=\"2\">您本次充值获得以下购物券：</td></tr>");
                foreach (DataRow dr in certTable.Rows)
                {
                    var memo = dr["memo"].ToString().Trim();
                    var gift_money = dr["gift_money"].ToString().Trim();
                    var giftcert_no = dr["giftcert_no"].ToString().Trim();
                    var cert_type_type = dr["cert_type"].ToString().Trim() == "2" ? "折" : "元";
                    parameter.Append("<tr><td  colspan=\"2\">券号【" + giftcert_no + "】</td></tr>");
                    parameter.Append("<tr><td  colspan=\"2\">说明【" + memo + "】</td></tr>");
                    parameter.Append("<tr><td  colspan=\"2\">面额【" + gift_money + cert_type_type + "】</td></tr>");
                    var giftcert_day = dr["giftcert_day"].ToString().Trim();
                    parameter.Append("<tr><td  colspan=\"2\">有效期【" + giftcert_day + "】</td></tr>");
                    var week = dr["week"].ToString().Trim();
                    // A weekday list such as "1,3,5," becomes "星期1,3,5" by dropping the last
                    // character. It must contain a comma after the first character, or it prints
                    // as invalid.
                    if (!string.IsNullOrEmpty(week) && week.IndexOf(",") > 0)
                    {
                        week = "星期" + week.Substring(0, week.Length - 1);
                    }
                    else
                    {
                        week = "无效";
                    }
                    parameter.Append("<tr><td  colspan=\"2\">使用日【" + week + "】</td></tr>");
                    var consumeAmt = dr["consume_amt"].ToString().Trim();
                    // A blank or zero minimum spend prints as unlimited; otherwise it is rounded
                    // to two decimals, so 12.3456 prints as 12.35 followed by the yuan sign.
                    if (string.IsNullOrEmpty(consumeAmt))
                    {
                        consumeAmt = "不限制";
                    }
                    else if (decimal.Parse(consumeAmt) == 0)
                    {
                        consumeAmt = "不限制";
                    }
                    else
                    {
                        decimal amount = Math.Round(decimal.Parse(consumeAmt), 2);
                        consumeAmt = amount + "元";
                    }
                    parameter.Append("<tr><td  colspan=\"2\">最低使用消费额【" + consumeAmt + "】</td></tr>");
                    parameter.Append(" ");
                }
            }

            parameter.Append("</table>");
        }
        else
        {
            // In the text style, the doubled backslashes put \r\n escape sequences into the
            // generated JavaScript string, where they become line breaks.
            parameter.Append("--------------------------------\\r\\n");
            parameter.Append("         储值卡充值\\r\\n");
            if (showBranchInfo == "1")//是否显示分店信息
            {
                parameter.Append(" 分店: " + "[" + GVar.LoginBranchNo + "]" + GVar.LoginBranchName + "\\r\\n");
            }
            parameter.Append(" 会员编号: " + aryPrintAppS[3] + "\\r\\n");
            parameter.Append(" 充值金额: " + aryPrintAppS[0] + "\\r\\n");           
            parameter.Append(" 充值时间: " + currenttime + "\\r\\n");
            parameter.Append(" 赠送金额: " + aryPrintAppS[1] + "\\r\\n");
            parameter.Append(" 赠送积分: " + aryPrintAppS[6] + "\\r\\n");
            parameter.Append(" 卡内余额: " + aryPrintAppS[2] + "\\r\\n");
            if (aryPrintAppS.Length >= 12)
            {
                scAppSType = aryPrintAppS[7];
                if (!"NONE".Equals(scAppSType))
                {
                    string scAppSTypeDes = GetCheckFlagDes(scAppSType);
                    string scItems = aryPrintAppS[8];
                    decimal scBalance = new decimal(0);
                    decimal.TryParse(aryPrintAppS[9], out scBalance);

                    // Item names wrap at 16 characters on the first line and 30 on each later
                    // line; for example, 50 characters print as lines of 16, 30 and 4.
                    int length = 16;
                    string lineMessage = string.Empty;
                    string tempScTypeDes = scItems;
                    if (tempScTypeDes.Length <= length)
                    {
                        parameter.Append(string.Format(" 充值专项: {0}-{1}\\r\\n", scAppSTypeDes,tempScTypeDes));
                    }
                    else
                    {
                        parameter.Append(string.Format(" 充值专项: {0}-{1}\\r\\n", scAppSTypeDes, tempScTypeDes.Substring(0, length)));
                        lineMessage = tempScTypeDes.Substring(length);
                        length = 30;
                        while (true)
                        {
                            if (lineMessage.Length <= length)
                            {
                                parameter.Append(string.Format("  {0}\\r\\n", lineMessage));
                                break;
                            }
                            else
                            {
                                parameter.Append(string.Format("  {0}\\r\\n", lineMessage.Substring(0, length)));
                                lineMessage = lineMessage.Substring(length);
                            }
                        }
                    }                   
                    parameter.Append(" 专项余额: " + scBalance.ToString("F") + "\\r\\n");
                    parameter.Append("<tr><td  colspan=\"2\">专项余额起始日期: " + aryPrintAppS[10] + "</td></tr>");
                    parameter.Append("<tr><td  colspan=\"2\">专项余额结束日期: " + aryPrintAppS[11] + "</td></tr>");
                }
            }
            if (aryPrintAppS.Length >= 17)
            {
                scAppSType = aryPrintAppS[12];
                if (!"NONE".Equals(scAppSType))
                {
                    string scAppSTypeDes = GetCheckFlagDes(scAppSType);
                    string scItems = aryPrintAppS[13];
                    decimal scBalance = new decimal(0);
                    decimal.TryParse(aryPrintAppS[14], out scBalance);

                    // The first cut for the bonus line is 12 characters, since its label is
                    // longer; later lines still take 30.
                    int length = 12;
                    string lineMessage = string.Empty;
                    string tempScTypeDes = scItems;
                    if (tempScTypeDes.Length <= length)
                    {
                        parameter.Append(string.Format(" 充值赠送专项: {0}-{1}\\r\\n", scAppSTypeDes, tempScTypeDes));
                    }
                    else
                    {
                        parameter.Append(string.Format(" 充值赠送专项: {0}-{1}\\r\\n", scAppSTypeDes, tempScTypeDes.Substring(0, length)));
                        lineMessage = tempScTypeDes.Substring(length); 
                        length = 30;
                        while (true)
                        {
                            if (lineMessage.Length <= length)
                            {
                                parameter.Append(string.Format("  {0}\\r\\n", lineMessage));
                                break;
                            }
                            else
                            {
                                parameter.Append(string.Format("  {0}\\r\\n", lineMessage.Substring(0, length)));
                                lineMessage = lineMessage.Substring(length);
                            }
                        }
                    }                   
                    parameter.Append(" 专项赠送余额: " + scBalance.ToString("F") + "\\r\\n");
                    parameter.Append("<tr><td  colspan=\"2\">专项赠送余额起始日期: " + aryPrintAppS[15] + "</td></tr>");
                    parameter.Append("<tr><td  colspan=\"2\">专项赠送余额结束日期: " + aryPrintAppS[16] + "</td></tr>");
                }
            }
            parameter.Append(" 充值付款方式: " + aryPrintAppS[4] + "\\r\\n");
            parameter.Append(" 备注: " + aryPrintAppS[5] + "\\r\\n");
            parameter.Append("--------------------------------\\r\\n");

            if (certTable != null && certTable.Rows.Count > 0)
            {
                parameter.Append("\\r\\n");
                parameter.Append("          购物券\\r\\n");
                parameter.Append("您本次充值获得以下购物券：\\r\\n");
                foreach (DataRow dr in certTable.Rows)
                {
                    var memo = dr["memo"].ToString().Trim();
                    var gift_money = dr["gift_money"].ToString().Trim();
                    var giftcert_no = dr["giftcert_no"].ToString().Trim();
                    var cert_type_type = dr["cert_type"].ToString().Trim() == "2" ? "折" : "元";
                    parameter.Append("券号【" + giftcert_no + "】");
                    parameter.Append("说明【" + memo + "】");
                    parameter.Append("面额【" + gift_money + cert_type_type + "】");
                    var giftcert_day = dr["giftcert_day"].ToString().Trim();
                    parameter.Append("有效期【" + giftcert_day + "】");
                    var week = dr["week"].ToString().Trim();
                    if (!string.IsNullOrEmpty(week) && week.IndexOf(",") > 0)
                    {
                        week = "星期" + week.Substring(0, week.Length - 1);
                    }
                    else
                    {
                        week = "无效";
                    }
                    parameter.Append("使用日【" + week + "】");
                    var consumeAmt = dr["consume_amt"].ToString().Trim();
                    if (string.IsNullOrEmpty(consumeAmt))
                    {
                        consumeAmt = "不限制";
                    }
                    else if (decimal.Parse(consumeAmt) == 0)
                    {
                        consumeAmt = "不限制";
                    }
                    else
                    {
                        decimal amount = Math.Round(decimal.Parse(consumeAmt), 2);
                        consumeAmt = amount + "元";
                    }
                    parameter.Append("最低使用消费额【" + consumeAmt + "】");
                    parameter.Append(" ");
                }
            }

            parameter.Append("\\r\\n\\r\\n\\r\\n");
        }
        #endregion

        #region 执行打印脚本

        // The receipt text is put into a jQuery div and sent to jqprint. The script key uses the
        // current millisecond so that repeated prints register separate scripts.
        scAppSFile = string.Format("var div=$('<div></div>'); div.html('{0}');div.jqprint();", parameter.ToString());
        RegisterJs2(DateTime.Now.Millisecond.ToString(), scAppSFile, this.Page);

        #endregion
    }
    #endregion

    #region 第三方支付支付回调事件

    /// <summary>
    /// 第三方支付付款回调事件，支付成功后进行充值
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void hidPayBack_Click(object sender, EventArgs e)
    {
        // Reads the sheet number and payment trade number saved by the payment step, clears both
        // fields, and then applies the recharge with the trade number so the business layer can
        // link the payment to the recharge.
        string flow_no = hidFlowId.Text;
        string tradeNo = hidTradeNo.Text;
        hidFlowId.Text = "";
        hidTradeNo.Text = "";
        UpdateResidualAmt(flow_no, tradeNo);
    }
    #endregion

    #region 提示：未查询到有效会员
    /// <summary>
    /// 提示：未查询到有效会员
    /// 增加目的，减少浏览器在非登录情况下，打印出如下错误：
    /// 运行时错误
    /// 描述: 在尝试对services.MemberInfo.Query进行GetType调用时位于System.Object的当前运行时类型上，HTML 文档中的服务器错误。GetType()  返回未知类型。
    /// 备注: 有关此错误的更多信息，请查看错误日志或启用详细消息。
    /// 详细信息: 尝试在GetType()对services.MemberInfo.Query的System.Object运行时类型调用之后。HTML 文件中，服务器错误。GetType返回未知类型。
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnZero_Click(object sender, EventArgs e)
    {
        // Only shows a no-member alert; its id is passed to the member-selection dialog opened by
        // btnQ_Click.
        Alert("未查询到有效会员", this.Page);
    }
    #endregion

    #region 绑定专项选择项目
    protected void chkIsSpecial_CheckedChanged(object sender, EventArgs e)
    {
        // When checked, enables the special-purpose pickers and dates; checking also reapplies the
        // item-type dropdown so the matching picker shows.
        bool isSpecial = chkIsSpecial.Checked;
        ddlSaleItems.Enabled = isSpecial;
        txtClass.ctlEnabled = isSpecial;
        txtBrand.ctlEnabled = isSpecial;
        txtItem.ctlEnabled = isSpecial;
        if (isSpecial)
        {
            ddlSaleItems_SelectedIndexChanged(null, null);
        }

        txtSpecialStartDate.Enabled = isSpecial;
        txtSpecialEndDate.Enabled = isSpecial;
    }
    protected void ddlSaleItems_SelectedIndexChanged(object sender, EventArgs e)
    {
        switch (ddlSaleItems.SelectedValue)
        {
            case "C":
                {
                    txtClass.Visible = true;
                    txtBrand.Visible = false;
                    txtItem.Visible = false;
                    break;
                }
            case "B":
                {
                    txtClass.Visible = false;
                    txtBrand.Visible = true;
                    txtItem.Visible = false;
                    break;
                }
            case "I":
                {
                    txtClass.Visible = false;
                    txtBrand.Visible = false;
                    txtItem.Visible = true;
                    break;
                }
            case "J":
                {
                    txtClass.Visible = false;
                    txtBrand.Visible = false;
                    txtItem.Visible = false;
                    break;
                }
        }

    }
    #endregion

    #region 绑定专项赠送储值选择项目
    protected void chkIsSpecialSend_CheckedChanged(object sender, EventArgs e)
    {
        // Enables the special-bonus pickers and dates when checked, and reapplies the bonus
        // item-type dropdown so the matching picker shows.
        bool isSpecialSend = chkIsSpecialSend.Checked;
        bool isSpecialSend1 = chkIsSpecialSend.Checked;
        ddlSaleItemsSend.Enabled = isSpecialSend && isSpecialSend1;
        txtClassSend.ctlEnabled = isSpecialSend && isSpecialSend1;
        txtBrandSend.ctlEnabled = isSpecialSend && isSpecialSend1;
        txtItemSend.ctlEnabled = isSpecialSend && isSpecialSend1;
        if (isSpecialSend)
        {
            this.ddlSaleItemsSend_SelectedIndexChanged(null, null);
        }
        txtSpecialSendStartDate.Enabled = isSpecialSend;
        txtSpecialSendEndDate.Enabled = isSpecialSend;
    }
    protected void ddlSaleItemsSend_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Same visibility rules as ddlSaleItems_SelectedIndexChanged, applied to the bonus
        // pickers.
        switch (ddlSaleItemsSend.SelectedValue)
        {
            case "C":
                {
                    txtClassSend.Visible = true;
                    txtBrandSend.Visible = false;
                    txtItemSend.Visible = false;
                    break;
                }
            case "B":
                {
                    txtClassSend.Visible = false;
                    txtBrandSend.Visible = true;
                    txtItemSend.Visible = false;
                    break;
                }
            case "I":
                {
                    txtClassSend.Visible = false;
                    txtBrandSend.Visible = false;
                    txtItemSend.Visible = true;
                    break;
                }
            case "J":
                {
                    txtClassSend.Visible = false;
                    txtBrandSend.Visible = false;
                    txtItemSend.Visible = false;
                    break;
                }
        }
    }
    #endregion
}
