/*
 * Loads, edits, saves and resets the member settings page. showData reads each setting key through
 * CommonBLL or PubClass into radio-button pairs, text boxes and drop-downs. btnSave_Click writes
 * the controls back as "1"/"0" flags, numbers or slash-joined strings, and logs each change
 * through PubClass.GetOperLog. The ten custom properties and three special dates are stored twice:
 * as annex_property/vip_spec_date system values and as code types through BDBaseCodeBll. Page_Load
 * fills the controls only on the first request so a postback keeps the user's edits, and saving
 * and restoring defaults both end by calling showData to redisplay what is stored.
 */
using System;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.Common;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Microsoft.Reporting.WebForms;


public partial class ProCode_Vip_VipSetting : BasePage
{
    /// <summary>
    /// Business-layer object used only by UpdateCodeType in this class. It is created with each
    /// page instance, so every request gets its own instance.
    /// </summary>
    EVMETOR.ISHOP4.BLL.BDBaseCodeBll _objBaseCodeBll = new EVMETOR.ISHOP4.BLL.BDBaseCodeBll();

    #region 变量

    /// <summary>
    /// Becomes true only when the TradeVersions system value, trimmed, is "2". It is assigned on
    /// every request, postbacks included, because the check in Page_Load sits outside the
    /// IsPostBack branch. Any other version leaves it at its initial false.
    /// </summary>
    public bool isMom = false;

    #endregion
    
    /// <summary>
    /// Runs on every request. Control values are loaded once; visibility rules and the client
    /// script are applied each time, because hidden styles and registered scripts must be set again
    /// on every render.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

        // On a postback the controls already hold the user's edits from view state and form data.
        // Reloading here would overwrite those edits before btnSave_Click could read them.
        if (!Page.IsPostBack)
        {
            // First request only: fills every control from the stored settings.
            showData();
        }

        // Read on every request. Each comparison below trims it, so a stored " A " still counts as
        // version "A".
        string tradeVersion = PubClass.GetSystemValue("TradeVersions");
        if (tradeVersion.Trim() == "2")
        {
            // Version "2" only sets the flag. It then also falls into the non-"A" branch below, so
            // its quick-card rows are hidden as well.
            isMom = true;
        }
        else if (tradeVersion.Trim() == "A")
        {
            // Version "A" hides the rows for the "card number and phone equal card ID" option and
            // the limited special-price option. The values of those radio buttons are still saved
            // by btnSave_Click, because the controls exist even when hidden.
            IdeqTelShow.Style["Display"]="none";
            SpePrice.Style["Display"] = "none";
        }

        // Applies to every version other than "A", including "2" and an empty value. The quick
        // card issue row and the "prompt top-up after card creation" row are shown only for
        // version "A".
        if (tradeVersion.Trim() != "A")
        {
            trQuickMakeCard.Style["Display"] = "none";
            trAfterSuccessSavAlert.Style["Display"] = "none";
        }

        // Registered on every request, including postbacks, so the client-side sizing runs again
        // after each round trip redraws the page.
        RegisterJs("SetDivHegith(2, '', 'divQuery',50);$('#divTree').height(window.screen.availHeight-window.screenTop - 80);", Page);
    }

    //保存
    public void btnSave_Click(object sender, EventArgs e)
    {
        // Every write below is its own call, so nothing is rolled back. If a later write throws,
        // the settings already written stay saved, and the catch shows the exception message.
        try
        {
            // These five values are shared by every log entry in this method. Only the content and
            // value fields change between entries, and the module code "U" is the same throughout.
            string strOperTitle = "会员业务设置";
            string strOperConten = "";
            string strOperModel = "U";
            string strOldValue = "";
            string strTableName = "t_rm_vip_reference";

            // Pattern for every on/off setting below: the Y radio button's state is stored as "1"
            // or "0", then one log line records the setting's label and its state as enabled or
            // not enabled text.
            SetValueByPramId("pos_vipno_visible", rdo3.Checked == true ? "1" : "0");
            strOperConten = "前台会员号不可见：" + (rdo3.Checked == true ? "启用" : "不启用");
            // The value field receives the same enabled/disabled text as the content. Each log
            // entry therefore carries the state just saved, not the state before the save.
            strOldValue = rdo3.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            SetValueByPramId("pos_vip_password", rdo5.Checked == true ? "1" : "0");
            strOperConten = "会员卡消费不需要输入密码：" + (rdo5.Checked == true ? "启用" : "不启用");
            strOldValue = rdo5.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            SetValueByPramId("IsScorePwd", rdoScorePwdY.Checked == true ? "1" : "0");
            strOperConten = "会员积分付款输入密码：" + (rdoScorePwdY.Checked == true ? "启用" : "不启用");
            strOldValue = rdoScorePwdY.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            SetValueByPramId("pos_vip_pay_password", rdoPayPwdY.Checked == true ? "1" : "0");
            strOperConten = "前台储值卡付款输入密码：" + (rdoPayPwdY.Checked == true ? "启用" : "不启用");
            strOldValue = rdoPayPwdY.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            SetValueByPramId("auto_vip_pay", rdo7.Checked == true ? "1" : "0");
            strOperConten = "自动弹出积分付款窗口：" + (rdo7.Checked == true ? "启用" : "不启用");
            strOldValue = rdo7.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            SetValueByPramId("jf_change_zero", rdo8.Checked == true ? "1" : "0");
            strOperConten = "允许0积分兑换礼品：" + (rdo8.Checked == true ? "启用" : "不启用");
            strOldValue = rdo8.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            // The reminder-day fields share one rule. Non-empty text is converted with
            // SIString.TryDec and the decimal's string form is stored. Empty or whitespace-only
            // text stores an empty string, so the key is overwritten rather than left unchanged.
            decimal birthDays = 0;
            if (!string.IsNullOrEmpty(txtVipBrith.Text.Trim()))
            {
                // The text is trimmed before conversion, so an entry of " 7 " is passed to TryDec
                // as "7".
                birthDays = SIString.TryDec(txtVipBrith.Text.Trim());
                SetValueByPramId("vip_bthtip_days", birthDays.ToString());
                strOperConten = "允许0生日会员提醒包含天数：" + birthDays.ToString();
                strOldValue = birthDays.ToString();
            }
            else
            {
                // Reached only when the trimmed text is empty, so the value written here is always
                // the empty string.
                SetValueByPramId("vip_bthtip_days", txtVipBrith.Text.Trim());
                // Logs the untrimmed box text, so a box holding only spaces writes spaces into the
                // log content while an empty string is stored.
                strOperConten = "允许0生日会员提醒包含天数：" + txtVipBrith.Text;
                strOldValue = txtVipBrith.Text;
            }
            // One log entry per numeric setting, written after either branch has set the content
            // and value fields.
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            // Same empty/non-empty handling as the birthday days, for the expected-due-date
            // reminder key vip_pre_days.
            decimal preProudctDays = 0;
            if (!string.IsNullOrEmpty(txtPreProduction.Text.Trim()))
            {
                preProudctDays = SIString.TryDec(txtPreProduction.Text.Trim());
                SetValueByPramId("vip_pre_days", preProudctDays.ToString());
                strOperConten = "预产期提醒包含天数：" + preProudctDays.ToString();
                strOldValue = preProudctDays.ToString();
            }
            else
            {
                SetValueByPramId("vip_pre_days", txtPreProduction.Text.Trim());
                strOperConten = "预产期提醒包含天数：" + txtPreProduction.Text;
                strOldValue = txtPreProduction.Text;
            }
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            // Same handling for the baby birthday reminder key vip_babyBrith_days.
            decimal babyDays = 0;
            if (!string.IsNullOrEmpty(txtBabyBrith.Text.Trim()))
            {
                babyDays = SIString.TryDec(txtBabyBrith.Text.Trim());
                SetValueByPramId("vip_babyBrith_days", babyDays.ToString());
                strOperConten = "宝宝生日提醒包含天数：" + babyDays.ToString();
                strOldValue = babyDays.ToString();
            }
            else
            {
                SetValueByPramId("vip_babyBrith_days", txtBabyBrith.Text.Trim());
                strOperConten = "宝宝生日提醒包含天数：" + txtBabyBrith.Text;
                strOldValue = txtBabyBrith.Text;
            }
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            #region  提示超日关怀费天数


            // Days before the predicted end of use at which a reminder is raised. Declared without
            // an initial value because each branch assigns it before use.
            decimal tsDays;
            if (!string.IsNullOrEmpty(txtTSDays.Text.Trim()))
            {
                tsDays = SIString.TryDec(txtTSDays.Text.Trim());
                SetValueByPramId("vip_usedays_tsdays", tsDays.ToString());
                strOperConten = "会员购买商品后预计" + tsDays.ToString() + "天内将使用完时进行提示";
                strOldValue = tsDays.ToString();
            }
            else
            {
                // Empty input stores an empty string here too. showData later copies that empty
                // value back into txtTSDays unchanged.
                SetValueByPramId("vip_usedays_tsdays", txtTSDays.Text.Trim());
                strOperConten = "会员购买商品后预计" + txtTSDays.Text + "天内将使用完时进行提示";
                strOldValue = txtTSDays.Text;
            }
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            #endregion

            // Default validity of points, logged with the year unit. It is stored as a decimal
            // string, but showData reads it back with int.TryParse. An input of "1.5" is therefore
            // stored as the decimal's text, fails the integer parse on reload and is shown as 2.
            decimal jfDays;
            if (!string.IsNullOrEmpty(txtVipValidDay.Text.Trim()))
            {
                jfDays = SIString.TryDec(txtVipValidDay.Text.Trim());
                SetValueByPramId("pos_vip_valid_day", jfDays.ToString());
                strOperConten = "积分默认有效期：" + jfDays.ToString() + "年";
                strOldValue = jfDays.ToString();
            }
            else
            {
                // An empty entry stores an empty string. On reload, TryParse fails, tmp_num stays
                // 0 and the box shows 2.
                SetValueByPramId("pos_vip_valid_day", txtVipValidDay.Text.Trim());
                strOperConten = "积分默认有效期：" + txtVipValidDay.Text + "年";
                strOldValue = txtVipValidDay.Text;
            }
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            // Default validity of stored value, in years. It is read back through the same
            // integer-or-2 rule in showData as the points validity.
            decimal savDays;
            if (!string.IsNullOrEmpty(txtSaveValidDay.Text.Trim()))
            {
                savDays = SIString.TryDec(txtSaveValidDay.Text.Trim());
                SetValueByPramId("pos_save_valid_day", savDays.ToString());
                strOperConten = "储值默认有效期：" + savDays.ToString() + "年";
                strOldValue = savDays.ToString();
            }
            else
            {
                SetValueByPramId("pos_save_valid_day", txtSaveValidDay.Text.Trim());
                strOperConten = "储值默认有效期：" + txtSaveValidDay.Text + "年";
                strOldValue = txtSaveValidDay.Text;
            }
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);
            
            // Each remaining flag follows the same write-then-log pattern. Only the key, the radio
            // button and the log label differ.
            SetValueByPramId("can_vip_tel_same", rdo9.Checked == true ? "1" : "0");
            strOperConten = "会员手机号不允许重复：" + (rdo9.Checked == true ? "启用" : "不启用");
            strOldValue = rdo9.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            SetValueByPramId("can_vip_social_same", rdoSocialY.Checked == true ? "1" : "0");
            strOperConten = "会员证件号不允许重复：" + (rdoSocialY.Checked == true ? "启用" : "不启用");
            strOldValue = rdoSocialY.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            SetValueByPramId("can_vip_card_change", rdo10Y.Checked == true ? "1" : "0");
            strOperConten = "会员卡挂失后和废卡才能进行换卡：" + (rdo10Y.Checked == true ? "启用" : "不启用");
            strOldValue = rdo10Y.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            SetValueByPramId("vip_otherbranch_qty", rdoOtherBranchQtyY.Checked == true ? "1" : "0");
            strOperConten = "会员消费支持跨店查询：" + (rdoOtherBranchQtyY.Checked == true ? "启用" : "不启用");
            strOldValue = rdoOtherBranchQtyY.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            SetValueByPramId("vip_manage_by_area", rdoSetVipLevelAreaY.Checked == true ? "1" : "0");
            // This entry and a few below test Checked directly instead of comparing it with true.
            // The result is the same.
            strOperConten = "会员按区域管理：" + (rdoSetVipLevelAreaY.Checked ? "启用" : "不启用");
            strOldValue = rdoSetVipLevelAreaY.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            SetValueByPramId("vip_notice_gift", rdoPosNoticeGiftY.Checked == true ? "1" : "0");
            strOperConten = "前台输入会员后提醒会员礼券信息：" + (rdoPosNoticeGiftY.Checked == true ? "启用" : "不启用");
            strOldValue = rdoPosNoticeGiftY.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            SetValueByPramId("vip_has_saleman", rdoSaleManY.Checked == true ? "1" : "0");
            strOperConten = "营业员必选：" + (rdoSaleManY.Checked == true ? "启用" : "不启用");
            strOldValue = rdoSaleManY.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            SetValueByPramId("vip_change_branch", rdoSetCardBranchY.Checked == true ? "1" : "0");
            strOperConten = "允许0会员档案允许修改发卡门店：" + (rdoSetCardBranchY.Checked == true ? "启用" : "不启用");
            strOldValue = rdoSetCardBranchY.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            SetValueByPramId("pos_QHPwd", rdoQHPwdY.Checked == true ? "1" : "0");
            strOperConten = "会员取货输入密码：" + (rdoQHPwdY.Checked == true ? "启用" : "不启用");
            strOldValue = rdoQHPwdY.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            // Stored as three slash-separated parts: price drop-down value, type drop-down value,
            // discount text. Selecting "1", "0" and entering 90 stores "1/0/90". showData splits
            // on "/" in the same order.
            SetValueByPramId("vip_birthday_price", ddlVipPrice.SelectedValue.Trim() + "/" + ddlVipType.SelectedValue.Trim() + "/" + txtVipZK.Text.ToString().Trim());
            // The log text uses the drop-downs' display texts, not their values, joined with the
            // discount as "type*discount".
            strOperConten = "会员生日" + ddlVipPrice.SelectedItem.Text + "享受：" + ddlVipType.SelectedItem.Text.Trim() + "*" + txtVipZK.Text.ToString().Trim() + "折扣";
            // Only the type drop-down's value is recorded as the log value. The price choice and
            // the discount appear only in the content text.
            strOldValue = ddlVipType.SelectedValue.Trim();
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            SetValueByPramId("vip_accpay_tip", rdoVipPayY.Checked == true ? "1" : "0");
            strOperConten = "可以使用积分付款时给予提醒：" + (rdoVipPayY.Checked == true ? "启用" : "不启用");
            strOldValue = rdoVipPayY.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            // Points payment ratio as an amount/points pair. Either box left empty is stored as
            // "0" instead of an empty string, matching the "0" default showData uses when reading
            // these keys.
            SetValueByPramId("vip_pay_rmb", string.IsNullOrEmpty(txtVipRMB.Text.Trim()) == true ? "0" : txtVipRMB.Text.Trim());
            SetValueByPramId("vip_pay_acc", string.IsNullOrEmpty(txtVipAcc.Text.Trim()) == true ? "0" : txtVipAcc.Text.Trim());
            strOperConten = "积分付款按比例金额" + txtVipRMB.Text + "积分" + txtVipAcc.Text + "进行付款";
            // The log value uses the raw trimmed text. With an empty amount box and 100 points it
            // reads ":100", while the stored pair is "0" and "100".
            strOldValue = txtVipRMB.Text.Trim() + ":" + txtVipAcc.Text.Trim();
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            // Stored-value payment ratio, with the same empty-to-"0" rule and the same
            // "amount:value" log format as the points ratio.
            SetValueByPramId("vip_pay_srmb", string.IsNullOrEmpty(txtVipSRMB.Text.Trim()) == true ? "0" : txtVipSRMB.Text.Trim());
            SetValueByPramId("vip_pay_sav", string.IsNullOrEmpty(txtVipSav.Text.Trim()) == true ? "0" : txtVipSav.Text.Trim());
            strOperConten = "储值付款按比例金额" + txtVipSRMB.Text + "储值" + txtVipSav.Text + "进行付款";
            strOldValue = txtVipSRMB.Text.Trim() + ":" + txtVipSav.Text.Trim();
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            // This and the special-price flag are saved even when Page_Load has hidden their rows
            // for version "A".
            SetValueByPramId("vip_IdeqTel", rdoIdeqTelY.Checked == true ? "1" : "0");
            strOperConten = "会员发卡卡号及手机号等于卡ID：" + (rdoIdeqTelY.Checked == true ? "启用" : "不启用");
            strOldValue = rdoIdeqTelY.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);


            // The quick card flag and the top-up prompt flag below are saved for every version,
            // even when their rows are hidden.
            SetValueByPramId("quick_makecard", rdoQuickMakeCardY.Checked == true ? "1" : "0");
            strOperConten = "快速发卡：" + (rdoQuickMakeCardY.Checked == true ? "启用" : "不启用");
            strOldValue = rdoQuickMakeCardY.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            SetValueByPramId("mc_success_sav_alert", rdoAftSuccessSavAlertY.Checked == true ? "1" : "0");
            strOperConten = "办卡成功后提示充值：" + (rdoAftSuccessSavAlertY.Checked == true ? "启用" : "不启用");
            strOldValue = rdoAftSuccessSavAlertY.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            SetValueByPramId("vip_spe_price", rdoSpePriceY.Checked == true ? "1" : "0");
            strOperConten = "会员限量特价单：" + (rdoSpePriceY.Checked == true ? "启用" : "不启用");
            strOldValue = rdoSpePriceY.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            SetValueByPramId("auto_vip_sale_jc", rdoAutoVipSaleJCY.Checked ? "1" : "0");
            strOperConten = "计次充值时自动选取会员营业员：" + (rdoAutoVipSaleJCY.Checked ? "启用" : "不启用");
            strOldValue = rdoAutoVipSaleJCY.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            SetValueByPramId("set_vip_retAmt", rdoPosBalanceY.Checked == true ? "1" : "0");
            strOperConten = "会员前台登录显示储值余额：" + (rdoPosBalanceY.Checked == true ? "启用" : "不启用");
            strOldValue = rdoPosBalanceY.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            SetValueByPramId("vip_wxd_tips", rdoVipWxdTips_Y.Checked == true ? "1" : "0");
            strOperConten = "前台未绑定微小店的会员登录时弹提示框：" + (rdoVipWxdTips_Y.Checked == true ? "启用" : "不启用");
            strOldValue = rdoVipWxdTips_Y.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            // The rebate flag goes through the separate rebate setter, not SetValueByPramId.
            // showData reads it back through the matching rebate getter.
            SetRebateValueByPramId("sale_vip_rebate", radoVipSaleRebate_Y.Checked == true ? "1" : "0");
            strOperConten = "会员消费返利：" + (radoVipSaleRebate_Y.Checked == true ? "启用" : "不启用");
            strOldValue = radoVipSaleRebate_Y.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            // The display default for this key in showData is "1". Until a value has been saved,
            // the Y button is therefore checked.
            SetValueByPramId("plus_stop_has_right", rdoPlusStopHasRightY.Checked == true ? "1" : "0");
            strOperConten = "PLUS方案作废后，会员原购买方案仍享受PLUS权益：" + (rdoPlusStopHasRightY.Checked == true ? "启用" : "不启用");
            strOldValue = rdoPlusStopHasRightY.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            #region 登录前台设置积分

            // Receipt printing options for member sales. Each one is a plain "1"/"0" flag with one
            // log entry.
            SetValueByPramId("pos_vipno_print", rdoVipNo.Checked == true ? "1" : "0");
            strOperConten = "会员前台消费打印会员卡号：" + (rdoVipNo.Checked == true ? "启用" : "不启用");
            strOldValue = rdoVipNo.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            SetValueByPramId("pos_vipname_print", rdoVipName.Checked == true ? "1" : "0");
            strOperConten = "会员前台消费打印会员姓名：" + (rdoVipName.Checked == true ? "启用" : "不启用");
            strOldValue = rdoVipName.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            SetValueByPramId("pos_print_jf_bc", rdoVipCurPoints.Checked == true ? "1" : "0");
            strOperConten = "会员前台消费打印本次积分：" + (rdoVipCurPoints.Checked == true ? "启用" : "不启用");
            strOldValue = rdoVipCurPoints.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);


            SetValueByPramId("pos_vip_consume", rdoVipConsumePoints.Checked == true ? "1" : "0");
            strOperConten = "会员前台消费打印积分合计：" + (rdoVipConsumePoints.Checked == true ? "启用" : "不启用");
            strOldValue = rdoVipConsumePoints.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            // The Y button here means reprints leave out the stored-value balance and remaining
            // points. A stored "1" enables that omission.
            SetValueByPramId("pos_vip_reprint", rdoVipReprint.Checked == true ? "1" : "0");
            strOperConten = "重打印不打印储值余额和剩余积分：" + (rdoVipReprint.Checked == true ? "启用" : "不启用");
            strOldValue = rdoVipReprint.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            SetValueByPramId("pos_vip_usenum", rdoVipVipUseNum.Checked == true ? "1" : "0");
            strOperConten = "会员前台消费打印可用次数：" + (rdoVipVipUseNum.Checked == true ? "启用" : "不启用");
            strOldValue = rdoVipVipUseNum.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            SetValueByPramId("pos_vip_validdate", rdoVipValiadDate.Checked == true ? "1" : "0");
            strOperConten = "会员前台消费打印有效期限：" + (rdoVipValiadDate.Checked == true ? "启用" : "不启用");
            strOldValue = rdoVipValiadDate.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            SetValueByPramId("pos_vip_address", rdoVipAddress.Checked == true ? "1" : "0");
            strOperConten = "会员前台消费打印地址：" + (rdoVipAddress.Checked == true ? "启用" : "不启用");
            strOldValue = rdoVipAddress.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            SetValueByPramId("pos_vip_tel", rdoVipTel.Checked == true ? "1" : "0");
            strOperConten = "会员前台消费打印手机号码：" + (rdoVipTel.Checked == true ? "启用" : "不启用");
            strOldValue = rdoVipTel.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            // Makes the member phone number mandatory when set to "1". This is separate from the
            // can_vip_tel_same duplicate check above.
            SetValueByPramId("must_vip_tel_in", rdoVipTelNotNull_Y.Checked == true ? "1" : "0");
            strOperConten = "会员手机号不允许为空：" + (rdoVipTelNotNull_Y.Checked == true ? "启用" : "不启用");
            strOldValue = rdoVipTelNotNull_Y.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            SetValueByPramId("pos_print_plusprice", rdoPosPrintPlusPrice_Y.Checked == true ? "1" : "0");
            strOperConten = "前台会员消费打印PLUS节省差价：" + (rdoPosPrintPlusPrice_Y.Checked == true ? "启用" : "不启用");
            strOldValue = rdoPosPrintPlusPrice_Y.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            SetValueByPramId("pos_print_plusqrcode", rdoPosPrintPlusQRCode_Y.Checked == true ? "1" : "0");
            strOperConten = "前台会员消费打印PLUS购买二维码：" + (rdoPosPrintPlusQRCode_Y.Checked == true ? "启用" : "不启用");
            strOldValue = rdoPosPrintPlusQRCode_Y.Checked == true ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);
            #endregion
            #region 属性值
            // Each of the ten properties and three dates becomes either "0" when disabled or
            // "1/name" when enabled. Enabling property 1 with the name "Color" gives "1/Color".
            // showData relies on the name being the second "/"-separated part.
            string Property1 = string.Empty;
            string Property2 = string.Empty;
            string Property3 = string.Empty;
            string Property4 = string.Empty;
            string Property5 = string.Empty;
            string Property6 = string.Empty;
            string Property7 = string.Empty;
            string Property8 = string.Empty;
            string Property9 = string.Empty;
            string Property10 = string.Empty;
            string Date1 = string.Empty;
            string Date2 = string.Empty;
            string Date3 = string.Empty;
            //属性1
            if (rdoPro1Y.Checked)
            {
                //属性值名称不可为空
                if (txtTypeName1.Text.Trim() != "")
                {
                    // Starts from the empty initial value, so the three appends produce exactly
                    // "1/" followed by the trimmed name.
                    string strProName = txtTypeName1.Text.Trim();
                    Property1 += "1";
                    Property1 += "/";
                    Property1 += strProName;
                }
                else
                {
                    // An enabled property with a blank name stops the whole save here. All flags
                    // and numbers above have already been written and logged, while none of the
                    // annex values or code types below are written. The focus call puts the cursor
                    // back in the offending box.
                    Alert("自定义属性启用后，名称不可为空！", Page);
                    txtTypeName1.Focus();
                    return;
                }
            }
            else
                Property1 = "0";

            //属性2
            if (rdoPro2Y.Checked)
            {
                //属性值名称不可为空
                if (txtTypeName2.Text.Trim() != "")
                {
                    // Same "1/name" construction and blank-name check for property 2. The
                    // validation runs in order 1 to 10, then dates 1 to 3, and only the first
                    // failure is reported.
                    string strProName = txtTypeName2.Text.Trim();
                    Property2 += "1";
                    Property2 += "/";
                    Property2 += strProName;
                }
                else
                {
                    Alert("自定义属性启用后，名称不可为空！", Page);
                    txtTypeName2.Focus();
                    return;
                }
            }
            else
                Property2 = "0";

            //属性3
            if (rdoPro3Y.Checked)
            {
                //属性值名称不可为空
                if (txtTypeName3.Text.Trim() != "")
                {
                    string strProName = txtTypeName3.Text.Trim();
                    Property3 += "1";
                    Property3 += "/";
                    Property3 += strProName;
                }
                else
                {
                    Alert("自定义属性启用后，名称不可为空！", Page);
                    txtTypeName3.Focus();
                    return;
                }
            }
            else
                Property3 = "0";

            //属性4
            if (rdoPro4Y.Checked)
            {
                //属性值名称不可为空
                if (txtTypeName4.Text.Trim() != "")
                {
                    string strProName = txtTypeName4.Text.Trim();
                    Property4 += "1";
                    Property4 += "/";
                    Property4 += strProName;
                }
                else
                {
                    Alert("自定义属性启用后，名称不可为空！", Page);
                    txtTypeName4.Focus();
                    return;
                }
            }
            else
                Property4 = "0";
            //属性5
            if (rdoPro5Y.Checked)
            {
                //属性值名称不可为空
                if (txtTypeName5.Text.Trim() != "")
                {
                    string strProName = txtTypeName5.Text.Trim();
                    Property5 += "1";
                    Property5 += "/";
                    Property5 += strProName;
                }
                else
                {
                    Alert("自定义属性启用后，名称不可为空！", Page);
                    txtTypeName5.Focus();
                    return;
                }
            }
            else
                Property5 = "0";
            //属性6
            if (rdoPro6Y.Checked)
            {
                //属性值名称不可为空
                if (txtTypeName6.Text.Trim() != "")
                {
                    string strProName = txtTypeName6.Text.Trim();
                    Property6 += "1";
                    Property6 += "/";
                    Property6 += strProName;
                }
                else
                {
                    Alert("自定义属性启用后，名称不可为空！", Page);
                    txtTypeName6.Focus();
                    return;
                }
            }
            else
                Property6 = "0";
            //属性7
            if (rdoPro7Y.Checked)
            {
                //属性值名称不可为空
                if (txtTypeName7.Text.Trim() != "")
                {
                    string strProName = txtTypeName7.Text.Trim();
                    Property7 += "1";
                    Property7 += "/";
                    Property7 += strProName;
                }
                else
                {
                    Alert("自定义属性启用后，名称不可为空！", Page);
                    txtTypeName7.Focus();
                    return;
                }
            }
            else
                Property7 = "0";
            //属性8
            if (rdoPro8Y.Checked)
            {
                //属性值名称不可为空
                if (txtTypeName8.Text.Trim() != "")
                {
                    string strProName = txtTypeName8.Text.Trim();
                    Property8 += "1";
                    Property8 += "/";
                    Property8 += strProName;
                }
                else
                {
                    Alert("自定义属性启用后，名称不可为空！", Page);
                    txtTypeName8.Focus();
                    return;
                }
            }
            else
                Property8 = "0";
            //属性9
            if (rdoPro9Y.Checked)
            {
                //属性值名称不可为空
                if (txtTypeName9.Text.Trim() != "")
                {
                    string strProName = txtTypeName9.Text.Trim();
                    Property9 += "1";
                    Property9 += "/";
                    Property9 += strProName;
                }
                else
                {
                    Alert("自定义属性启用后，名称不可为空！", Page);
                    txtTypeName9.Focus();
                    return;
                }
            }
            else
                Property9 = "0";
            //属性10
            if (rdoPro10Y.Checked)
            {
                //属性值名称不可为空
                if (txtTypeName10.Text.Trim() != "")
                {
                    string strProName = txtTypeName10.Text.Trim();
                    Property10 += "1";
                    Property10 += "/";
                    Property10 += strProName;
                }
                else
                {
                    // The tenth property's failure path stops the save just like the others,
                    // before any property or date value is stored.
                    Alert("自定义属性启用后，名称不可为空！", Page);
                    txtTypeName10.Focus();
                    return;
                }
            }
            else
                Property10 = "0";
            //d1
            if (rdoDate1Y.Checked)
            {
                //属性值名称不可为空
                if (txtDateName1.Text.Trim() != "")
                {
                    // Special dates use the same "1/name" or "0" format and have their own alert
                    // text for a blank name.
                    string strProName = txtDateName1.Text.Trim();
                    Date1 += "1";
                    Date1 += "/";
                    Date1 += strProName;
                }
                else
                {
                    Alert("自定义特殊日期启用后，名称不可为空！", Page);
                    txtDateName1.Focus();
                    return;
                }
            }
            else
                Date1 = "0";
            //d2
            if (rdoDate2Y.Checked)
            {
                //属性值名称不可为空
                if (txtDateName2.Text.Trim() != "")
                {
                    string strProName = txtDateName2.Text.Trim();
                    Date2 += "1";
                    Date2 += "/";
                    Date2 += strProName;
                }
                else
                {
                    Alert("自定义特殊日期启用后，名称不可为空！", Page);
                    txtDateName2.Focus();
                    return;
                }
            }
            else
                Date2 = "0";
            //d3
            if (rdoDate3Y.Checked)
            {
                //属性值名称不可为空
                if (txtDateName3.Text.Trim() != "")
                {
                    string strProName = txtDateName3.Text.Trim();
                    Date3 += "1";
                    Date3 += "/";
                    Date3 += strProName;
                }
                else
                {
                    // The last validation step. Once past this block, all thirteen values are
                    // non-empty and well formed.
                    Alert("自定义特殊日期启用后，名称不可为空！", Page);
                    txtDateName3.Focus();
                    return;
                }
            }
            else
                Date3 = "0";
            #endregion

            // Reached only after all thirteen entries have passed validation, so every annex or
            // date key gets either "0" or "1/name" and never an empty string.
            PubClass.SetSystemValue("annex_property1", Property1);
            PubClass.SetSystemValue("annex_property2", Property2);
            PubClass.SetSystemValue("annex_property3", Property3);
            PubClass.SetSystemValue("annex_property4", Property4);
            PubClass.SetSystemValue("annex_property5", Property5);
            PubClass.SetSystemValue("annex_property6", Property6);
            PubClass.SetSystemValue("annex_property7", Property7);
            PubClass.SetSystemValue("annex_property8", Property8);
            PubClass.SetSystemValue("annex_property9", Property9);
            PubClass.SetSystemValue("annex_property10", Property10);
            PubClass.SetSystemValue("vip_spec_date1", Date1); 
            PubClass.SetSystemValue("vip_spec_date2", Date2); 
            PubClass.SetSystemValue("vip_spec_date3", Date3); 

            // Logs the untrimmed box text and omits the value suffix when the box is empty.
            // Disabling a property through its N handler clears the box, so the log then shows
            // only the property number with the disabled state.
            strOperConten = "设置 -- 属性1" + (string.IsNullOrEmpty(txtTypeName1.Text) ? "" : ",值为：" + txtTypeName1.Text);
            strOldValue = rdoPro1Y.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);
            strOperConten = "设置 -- 属性2" + (string.IsNullOrEmpty(txtTypeName2.Text) ? "" : ",值为：" + txtTypeName2.Text);
            strOldValue = rdoPro2Y.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);
            strOperConten = "设置 -- 属性3" + (string.IsNullOrEmpty(txtTypeName3.Text) ? "" : ",值为：" + txtTypeName3.Text);
            strOldValue = rdoPro3Y.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);
            strOperConten = "设置 -- 属性4" + (string.IsNullOrEmpty(txtTypeName4.Text) ? "" : ",值为：" + txtTypeName4.Text);
            strOldValue = rdoPro4Y.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);
            strOperConten = "设置 -- 属性5" + (string.IsNullOrEmpty(txtTypeName5.Text) ? "" : ",值为：" + txtTypeName5.Text);
            strOldValue = rdoPro5Y.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            // The log value field again holds the enabled/disabled text of the state being saved.
            strOperConten = "设置 -- 属性6" + (string.IsNullOrEmpty(txtTypeName6.Text) ? "" : ",值为：" + txtTypeName6.Text);
            strOldValue = rdoPro6Y.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);
            strOperConten = "设置 -- 属性7" + (string.IsNullOrEmpty(txtTypeName7.Text) ? "" : ",值为：" + txtTypeName7.Text);
            strOldValue = rdoPro7Y.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);
            strOperConten = "设置 -- 属性8" + (string.IsNullOrEmpty(txtTypeName8.Text) ? "" : ",值为：" + txtTypeName8.Text);
            strOldValue = rdoPro8Y.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);
            strOperConten = "设置 -- 属性9" + (string.IsNullOrEmpty(txtTypeName9.Text) ? "" : ",值为：" + txtTypeName9.Text);
            strOldValue = rdoPro9Y.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);
            strOperConten = "设置 -- 属性10" + (string.IsNullOrEmpty(txtTypeName10.Text) ? "" : ",值为：" + txtTypeName10.Text);
            strOldValue = rdoPro10Y.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(strOperTitle, strOperConten, strOperModel, strOldValue, strTableName);

            // Mirrors each property into the code-type store: the type code, "1" or "0" for
            // enabled, and the trimmed name. Properties 1 to 9 use V1 to V9, the tenth uses "V0",
            // and the dates use d1 to d3. The returned row count is not checked.
            UpdateCodeType("V1", rdoPro1Y.Checked ? "1" : "0", txtTypeName1.Text.Trim());
            UpdateCodeType("V2", rdoPro2Y.Checked ? "1" : "0", txtTypeName2.Text.Trim());
            UpdateCodeType("V3", rdoPro3Y.Checked ? "1" : "0", txtTypeName3.Text.Trim());
            UpdateCodeType("V4", rdoPro4Y.Checked ? "1" : "0", txtTypeName4.Text.Trim());
            UpdateCodeType("V5", rdoPro5Y.Checked ? "1" : "0", txtTypeName5.Text.Trim());
            UpdateCodeType("V6", rdoPro6Y.Checked ? "1" : "0", txtTypeName6.Text.Trim());
            UpdateCodeType("V7", rdoPro7Y.Checked ? "1" : "0", txtTypeName7.Text.Trim());
            UpdateCodeType("V8", rdoPro8Y.Checked ? "1" : "0", txtTypeName8.Text.Trim());
            UpdateCodeType("V9", rdoPro9Y.Checked ? "1" : "0", txtTypeName9.Text.Trim());
            UpdateCodeType("V0", rdoPro10Y.Checked ? "1" : "0", txtTypeName10.Text.Trim());
            UpdateCodeType("d1", rdoDate1Y.Checked ? "1" : "0", txtDateName1.Text.Trim());
            UpdateCodeType("d2", rdoDate2Y.Checked ? "1" : "0", txtDateName2.Text.Trim());
            UpdateCodeType("d3", rdoDate3Y.Checked ? "1" : "0", txtDateName3.Text.Trim());

            // The startup script shows a success alert once the response reaches the browser. It
            // is registered before showData runs, so a later display error adds its own alert
            // under a different key.
            ScriptManager.RegisterStartupScript(Page, GetType(), "SHOW15", "<script>alert('保存成功!');</script>", false);


            // Reloads every control from storage so the page shows what was actually saved, for
            // example the decimal form produced by TryDec, or 2 for a validity entry that is not a
            // positive integer.
            showData();
        }

        catch (Exception ex)
        {
            // The exception message is JavaScript-encoded so quotes or line breaks in it cannot
            // end the alert string early. The doubled backslash in the C# literal puts "\n" into
            // the script, which the browser turns into a line break.
            ScriptManager.RegisterStartupScript(Page, GetType(), "SHOW16", "<script>alert('保存失败!\\n" + HttpUtility.JavaScriptStringEncode(ex.Message) + "');</script>", false);
        }
    }
    
    //还原默认值
    protected void btnDefault_Click(object sender, EventArgs e)
    {
        // Delegates to SetDefault, which stores the defaults and reloads the controls itself.
        SetDefault();
    }
    /// <summary>
    /// Thin wrapper over BDBaseCodeBll.UpdateCodeType. Both callers in this class discard the
    /// returned integer.
    /// </summary>
    private int UpdateCodeType(string typeno, string values, string name)
    {
        return _objBaseCodeBll.UpdateCodeType(typeno, values, name);
    }
    /// <summary>
    /// Writes fixed default values for the 26 keys listed first. Keys such as vip_pre_days, the
    /// payment ratios, the rebate flag and the PLUS options are not written and keep their stored
    /// values. The property and date entries are rebuilt from the current controls rather than
    /// reset.
    /// </summary>
    public void SetDefault()
    {
        try
        {
            // Every value here is a fixed literal. Validity defaults of 2 years for points and 3
            // for stored value survive showData's reload because both are positive integers.
            SetValueByPramId("pos_vipno_visible", "0");
            SetValueByPramId("pos_vip_password", "0");
            SetValueByPramId("IsScorePwd", "0");
            SetValueByPramId("pos_vip_pay_password", "1");
            SetValueByPramId("auto_vip_pay", "0");
            SetValueByPramId("jf_change_zero", "1");
            SetValueByPramId("vip_bthtip_days", "0");
            SetValueByPramId("pos_vip_valid_day", "2");
            SetValueByPramId("pos_save_valid_day", "3");
            SetValueByPramId("can_vip_tel_same", "0");
            SetValueByPramId("can_vip_social_same", "0");
            SetValueByPramId("can_vip_card_change", "0");
            SetValueByPramId("vip_otherbranch_qty", "0");
            SetValueByPramId("vip_change_branch", "0");
            // Decomposes as price "1", type "0" and discount "100". showData splits this back into
            // the two drop-downs and the discount box.
            SetValueByPramId("vip_birthday_price", "1/0/100");
            SetValueByPramId("vip_accpay_tip", "0");
            SetValueByPramId("pos_vipno_print", "1");
            SetValueByPramId("pos_vipname_print", "0");
            SetValueByPramId("pos_print_jf_bc", "1");
            SetValueByPramId("pos_vip_consume", "1");
            SetValueByPramId("pos_vip_reprint", "1");
            SetValueByPramId("pos_vip_usenum", "0");
            SetValueByPramId("pos_vip_validdate", "0");
            SetValueByPramId("pos_vip_address", "0");
            SetValueByPramId("pos_vip_tel", "0");
            SetValueByPramId("must_vip_tel_in", "0");
            // Uses the same "1/name" or "0" format as btnSave_Click but without the blank-name
            // check. An enabled property with an empty name keeps its empty initial value and is
            // stored as "", which showData then shows as disabled.
            string Property1 = string.Empty;
            string Property2 = string.Empty;
            string Property3 = string.Empty;
            string Property4 = string.Empty;
            string Property5 = string.Empty;
            string Property6 = string.Empty;
            string Property7 = string.Empty;
            string Property8 = string.Empty;
            string Property9 = string.Empty;
            string Property10 = string.Empty;
            string Date1 = string.Empty;
            string Date2 = string.Empty;
            string Date3 = string.Empty;

            //属性1
            if (rdoPro1Y.Checked)
            {
                //属性值名称不可为空
                if (txtTypeName1.Text.Trim() != "")
                {
                    // If the name is blank, nothing is appended and no alert or early return
                    // happens, unlike the save path.
                    string strProName = txtTypeName1.Text.Trim();
                    Property1 += "1";
                    Property1 += "/";
                    Property1 += strProName;
                }
            }
            else
                Property1 = "0";


            //属性2
            if (rdoPro2Y.Checked)
            {
                //属性值名称不可为空
                if (txtTypeName2.Text.Trim() != "")
                {
                    string strProName = txtTypeName2.Text.Trim();
                    Property2 += "1";
                    Property2 += "/";
                    Property2 += strProName;
                }
            }
            else
                Property2 = "0";


            //属性3
            if (rdoPro3Y.Checked)
            {
                //属性值名称不可为空
                if (txtTypeName3.Text.Trim() != "")
                {
                    string strProName = txtTypeName3.Text.Trim();
                    Property3 += "1";
                    Property3 += "/";
                    Property3 += strProName;
                }
            }
            else
                Property3 = "0";


            //属性4
            if (rdoPro4Y.Checked)
            {
                //属性值名称不可为空
                if (txtTypeName4.Text.Trim() != "")
                {
                    string strProName = txtTypeName4.Text.Trim();
                    Property4 += "1";
                    Property4 += "/";
                    Property4 += strProName;
                }
            }
            else
                Property4 = "0";
            //属性5
            if (rdoPro5Y.Checked)
            {
                //属性值名称不可为空
                if (txtTypeName5.Text.Trim() != "")
                {
                    string strProName = txtTypeName5.Text.Trim();
                    Property5 += "1";
                    Property5 += "/";
                    Property5 += strProName;
                }
            }
            else
                Property5 = "0";
            //属性6
            if (rdoPro6Y.Checked)
            {
                //属性值名称不可为空
                if (txtTypeName6.Text.Trim() != "")
                {
                    string strProName = txtTypeName6.Text.Trim();
                    Property6 += "1";
                    Property6 += "/";
                    Property6 += strProName;
                }
            }
            else
                Property6 = "0";
            //属性7
            if (rdoPro7Y.Checked)
            {
                //属性值名称不可为空
                if (txtTypeName7.Text.Trim() != "")
                {
                    string strProName = txtTypeName7.Text.Trim();
                    Property7 += "1";
                    Property7 += "/";
                    Property7 += strProName;
                }
            }
            else
                Property7 = "0";
            //属性8
            if (rdoPro8Y.Checked)
            {
                //属性值名称不可为空
                if (txtTypeName8.Text.Trim() != "")
                {
                    string strProName = txtTypeName8.Text.Trim();
                    Property8 += "1";
                    Property8 += "/";
                    Property8 += strProName;
                }
            }
            else
                Property8 = "0";
            //属性9
            if (rdoPro9Y.Checked)
            {
                //属性值名称不可为空
                if (txtTypeName9.Text.Trim() != "")
                {
                    string strProName = txtTypeName9.Text.Trim();
                    Property9 += "1";
                    Property9 += "/";
                    Property9 += strProName;
                }
            }
            else
                Property9 = "0";
            //属性10
            if (rdoPro10Y.Checked)
            {
                //属性值名称不可为空
                if (txtTypeName10.Text.Trim() != "")
                {
                    string strProName = txtTypeName10.Text.Trim();
                    Property10 += "1";
                    Property10 += "/";
                    Property10 += strProName;
                }
            }
            else
                Property10 = "0";
            //d1
            if (rdoDate1Y.Checked)
            {
                //属性值名称不可为空
                if (txtDateName1.Text.Trim() != "")
                {
                    string strProName = txtDateName1.Text.Trim();
                    Date1 += "1";
                    Date1 += "/";
                    Date1 += strProName;
                }
            }
            else
                Date1 = "0";
            //d2
            if (rdoDate2Y.Checked)
            {
                //属性值名称不可为空
                if (txtDateName2.Text.Trim() != "")
                {
                    string strProName = txtDateName2.Text.Trim();
                    Date2 += "1";
                    Date2 += "/";
                    Date2 += strProName;
                }
            }
            else
                Date2 = "0";
            //d3
            if (rdoDate3Y.Checked)
            {
                //属性值名称不可为空
                if (txtDateName3.Text.Trim() != "")
                {
                    string strProName = txtDateName3.Text.Trim();
                    Date3 += "1";
                    Date3 += "/";
                    Date3 += strProName;
                }
            }
            else
                Date3 = "0";

            // Writes all thirteen values even when some are empty strings, since nothing here
            // stops on a blank name.
            PubClass.SetSystemValue("annex_property1", Property1);
            PubClass.SetSystemValue("annex_property2", Property2);
            PubClass.SetSystemValue("annex_property3", Property3);
            PubClass.SetSystemValue("annex_property4", Property4);
            PubClass.SetSystemValue("annex_property5", Property5);
            PubClass.SetSystemValue("annex_property6", Property6);
            PubClass.SetSystemValue("annex_property7", Property7);
            PubClass.SetSystemValue("annex_property8", Property8);
            PubClass.SetSystemValue("annex_property9", Property9);
            PubClass.SetSystemValue("annex_property10", Property10);
            PubClass.SetSystemValue("vip_spec_date1", Date1);
            PubClass.SetSystemValue("vip_spec_date2", Date2);
            PubClass.SetSystemValue("vip_spec_date3", Date3);

            // Same code-type mapping as the save path, V0 for the tenth property included. No log
            // entries are written for any step of the default restore.
            UpdateCodeType("V1", rdoPro1Y.Checked?"1":"0", txtTypeName1.Text.Trim());
            UpdateCodeType("V2", rdoPro2Y.Checked ? "1" : "0", txtTypeName2.Text.Trim());
            UpdateCodeType("V3", rdoPro3Y.Checked ? "1" : "0", txtTypeName3.Text.Trim());
            UpdateCodeType("V4", rdoPro4Y.Checked ? "1" : "0", txtTypeName4.Text.Trim());
            UpdateCodeType("V5", rdoPro5Y.Checked ? "1" : "0", txtTypeName5.Text.Trim());
            UpdateCodeType("V6", rdoPro6Y.Checked ? "1" : "0", txtTypeName6.Text.Trim());
            UpdateCodeType("V7", rdoPro7Y.Checked ? "1" : "0", txtTypeName7.Text.Trim());
            UpdateCodeType("V8", rdoPro8Y.Checked ? "1" : "0", txtTypeName8.Text.Trim());
            UpdateCodeType("V9", rdoPro9Y.Checked ? "1" : "0", txtTypeName9.Text.Trim());
            UpdateCodeType("V0", rdoPro10Y.Checked ? "1" : "0", txtTypeName10.Text.Trim());
            UpdateCodeType("d1", rdoDate1Y.Checked ? "1" : "0", txtDateName1.Text.Trim());
            UpdateCodeType("d2", rdoDate2Y.Checked ? "1" : "0", txtDateName2.Text.Trim());
            UpdateCodeType("d3", rdoDate3Y.Checked ? "1" : "0", txtDateName3.Text.Trim());

            // Reloads the controls from storage before the success alert is registered, so the
            // alert reports after the page already reflects the defaults.
            showData();

            Alert("还原默认成功！", Page);
        }
        catch (Exception ex)
        {
            // An exception from any step above lands here. Values written before the failure
            // remain stored.
            Alert("还原默认失败！\\n" + HttpUtility.JavaScriptStringEncode(ex.Message), Page);
        }
    }



    #region 属性名称
    //属性1
    protected void rdoPro1Y_CheckedChanged(object sender, EventArgs e)
    {
        // Re-enables the name box when a property is switched on. The existing text is kept, so a
        // name typed earlier reappears if it was not cleared.
        txtTypeName1.Enabled = true;
    }
    protected void rdoPro1N_CheckedChanged(object sender, EventArgs e)
    {
        // Switching a property off disables its box and clears the name. A later save then stores
        // "0", logs without a name and passes an empty name to UpdateCodeType.
        txtTypeName1.Enabled = false;
        txtTypeName1.Text = "";
    }
    //属性2
    protected void rdoPro2Y_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName2.Enabled = true;
    }
    protected void rdoPro2N_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName2.Enabled = false;
        txtTypeName2.Text = "";
    }
    //属性3
    protected void rdoPro3Y_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName3.Enabled = true;
    }
    protected void rdoPro3N_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName3.Enabled = false;
        txtTypeName3.Text = "";
    }
    //属性4
    protected void rdoPro4Y_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName4.Enabled = true;
    }
    protected void rdoPro4N_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName4.Enabled = false;
        txtTypeName4.Text = "";
    }
    //属性5
    protected void rdoPro5Y_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName5.Enabled = true;
    }
    protected void rdoPro5N_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName5.Enabled = false;
        txtTypeName5.Text = "";
    }
    //属性6
    protected void rdoPro6Y_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName6.Enabled = true;
    }
    protected void rdoPro6N_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName6.Enabled = false;
        txtTypeName6.Text = "";
    }
    //属性7
    protected void rdoPro7Y_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName7.Enabled = true;
    }
    protected void rdoPro7N_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName7.Enabled = false;
        txtTypeName7.Text = "";
    }
    //属性8
    protected void rdoPro8Y_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName8.Enabled = true;
    }
    protected void rdoPro8N_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName8.Enabled = false;
        txtTypeName8.Text = "";
    }
    //属性9
    protected void rdoPro9Y_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName9.Enabled = true;
    }
    protected void rdoPro9N_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName9.Enabled = false;
        txtTypeName9.Text = "";
    }
    //属性10
    protected void rdoPro10Y_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName10.Enabled = true;
    }
    protected void rdoPro10N_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName10.Enabled = false;
        txtTypeName10.Text = "";
    }
    //特殊日期1
    protected void rdoDate1Y_CheckedChanged(object sender, EventArgs e)
    {
        txtDateName1.Enabled = true;
    }
    protected void rdoDate1N_CheckedChanged(object sender, EventArgs e)
    {
        txtDateName1.Enabled = false;
        txtDateName1.Text = "";
    }
    //特殊日期2
    protected void rdoDate2Y_CheckedChanged(object sender, EventArgs e)
    {
        txtDateName2.Enabled = true;
    }
    protected void rdoDate2N_CheckedChanged(object sender, EventArgs e)
    {
        txtDateName2.Enabled = false;
        txtDateName2.Text = "";
    }
    //特殊日期3
    protected void rdoDate3Y_CheckedChanged(object sender, EventArgs e)
    {
        txtDateName3.Enabled = true;
    }
    protected void rdoDate3N_CheckedChanged(object sender, EventArgs e)
    {
        txtDateName3.Enabled = false;
        txtDateName3.Text = "";
    }
    #endregion

    //属性值取出展示
    private void showData()
    {
        // Each on/off setting is shown as a complementary pair: the Y button is checked only when
        // the trimmed stored value equals "1" exactly, and the N button gets the opposite. A
        // stored "true" or " 1" after trimming would match only in the second case.
        try
        {

            //积分付款
            rdo7.Checked = GetValueByPramId("auto_vip_pay").Equals("1") ? true : false;
            rdo7_2.Checked = !rdo7.Checked;

            rdo5.Checked = GetValueByPramId("pos_vip_password").Equals("1") ? true : false;
            rdo5_2.Checked = !rdo5.Checked;

            rdoScorePwdY.Checked = GetValueByPramId("IsScorePwd").Equals("1") ? true : false;
            rdoScorePwdN.Checked = !rdoScorePwdY.Checked;

            // Uses the overload with a default. "1" is passed for this key, so the Y button is
            // checked when the store supplies that default instead of a saved value.
            rdoPayPwdY.Checked = GetValueByPramId("pos_vip_pay_password", "1").Equals("1") ? true : false;
            rdoPayPwdN.Checked = !rdoPayPwdY.Checked;

            rdo3.Checked = GetValueByPramId("pos_vipno_visible").Equals("1") ? true : false;
            rdo3_2.Checked = !rdo3.Checked;

            rdo9.Checked = GetValueByPramId("can_vip_tel_same", "0").Equals("1") ? true : false;
            rdo9_2.Checked = !rdo9.Checked;

            rdoSocialY.Checked = GetValueByPramId("can_vip_social_same").Equals("1") ? true : false;
            rdoSocialN.Checked = !rdoSocialY.Checked;

            rdo10Y.Checked = GetValueByPramId("can_vip_card_change", "0").Equals("1") ? true : false;
            rdo10N.Checked = !rdo10Y.Checked;

            rdo8.Checked = GetValueByPramId("jf_change_zero").Equals("1") ? true : false;
            rdo8_2.Checked = !rdo8.Checked;

            // The reminder-day boxes show the stored strings as they are, without parsing or
            // fallback. An empty stored value leaves an empty box.
            txtVipBrith.Text = GetValueByPramId("vip_bthtip_days");
            txtPreProduction.Text = GetValueByPramId("vip_pre_days");
            txtBabyBrith.Text = GetValueByPramId("vip_babyBrith_days");
            txtTSDays.Text = GetValueByPramId("vip_usedays_tsdays");


            // Converts the stored validity to an int and shows 2 when it is missing, not an
            // integer or not positive. Stored "3" shows 3, stored "" shows 2 because TryParse
            // leaves 0, stored "-1" shows 2.
            int tmp_num = 0;
            int.TryParse(GetValueByPramId("pos_vip_valid_day"), out tmp_num);
            if (tmp_num <= 0)
                tmp_num = 2;
            txtVipValidDay.Text = tmp_num.ToString();

            // Same rule for the stored-value validity. The fallback here is also 2, while
            // SetDefault writes 3 for this key.
            tmp_num = 0;
            int.TryParse(GetValueByPramId("pos_save_valid_day"), out tmp_num);
            if (tmp_num <= 0)
                tmp_num = 2;
            txtSaveValidDay.Text = tmp_num.ToString();

            //允许跨店查询消费记录
            rdoOtherBranchQtyY.Checked = GetValueByPramId("vip_otherbranch_qty").Equals("1") ? true : false;
            // Complementary N button for cross-store consumption queries, following the Y/N
            // pairing rule.
            rdoOtherBranchQtyN.Checked = !rdoOtherBranchQtyY.Checked;

            rdoSetVipLevelAreaY.Checked = GetValueByPramId("vip_manage_by_area").Equals("1") ? true : false;
            rdoSetVipLevelAreaN.Checked = !rdoSetVipLevelAreaY.Checked;

            rdoSaleManY.Checked = GetValueByPramId("vip_has_saleman").Equals("1") ? true : false;
            rdoSaleManN.Checked = !rdoSaleManY.Checked;

            rdoSetCardBranchY.Checked = GetValueByPramId("vip_change_branch").Equals("1") ? true : false;
            rdoSetCardBranchN.Checked = !rdoSetCardBranchY.Checked;

            rdoPosNoticeGiftY.Checked = GetValueByPramId("vip_notice_gift", "1").Equals("1") ? true : false;
            rdoPosNoticeGiftN.Checked = !rdoPosNoticeGiftY.Checked;

            rdoQHPwdY.Checked = GetValueByPramId("pos_QHPwd").Equals("1") ? true : false;
            rdoQHPwdN.Checked = !rdoQHPwdY.Checked;


            // Parses the "price/type/discount" string written by btnSave_Click. A value without
            // "/" leaves the three controls untouched. "1/0/90" selects 1 and 0 and shows 90,
            // while a two-part "1/0" shows 100 as the discount.
            string strVipBirthPrice = GetValueByPramId("vip_birthday_price");
            if (strVipBirthPrice != "" && strVipBirthPrice.Contains("/"))
            {
                string[] temp = strVipBirthPrice.Split('/');
                if (temp.Length > 1)
                {
                    try
                    {
                        // Setting SelectedValue to a value missing from a drop-down's items
                        // throws. The inner catch swallows that, leaving the remaining birthday
                        // controls as they were without triggering the page-level error alert.
                        ddlVipPrice.SelectedValue = temp[0].ToString();
                        ddlVipType.SelectedValue = temp[1].ToString();
                        if (temp.Length < 3)
                        {
                            txtVipZK.Text = "100";
                        }
                        else
                        {
                            txtVipZK.Text = temp[2].ToString();
                        }
                    }
                    catch (Exception)
                    { }
                }
            }

            rdoVipPayY.Checked = GetValueByPramId("vip_accpay_tip").Equals("1") ? true : false;
            rdoVipPayN.Checked = !rdoVipPayY.Checked;
            // The ratio boxes fall back to "0", matching the "0" that btnSave_Click stores for an
            // empty ratio box.
            txtVipRMB.Text = GetValueByPramId("vip_pay_rmb", "0");
            txtVipAcc.Text = GetValueByPramId("vip_pay_acc", "0");
            txtVipSRMB.Text = GetValueByPramId("vip_pay_srmb", "0");
            txtVipSav.Text = GetValueByPramId("vip_pay_sav", "0");



            rdoIdeqTelY.Checked = GetValueByPramId("vip_IdeqTel").Equals("1") ? true : false;
            rdoIdeqTelN.Checked = !rdoIdeqTelY.Checked;

            rdoQuickMakeCardY.Checked = GetValueByPramId("quick_makecard").Equals("1") ? true : false;
            rdoQuickMakeCardN.Checked = !rdoQuickMakeCardY.Checked;

            rdoAftSuccessSavAlertY.Checked = GetValueByPramId("mc_success_sav_alert").Equals("1") ? true : false;
            rdoAftSuccessSavAlertN.Checked = !rdoAftSuccessSavAlertY.Checked;

            rdoSpePriceY.Checked = GetValueByPramId("vip_spe_price", "0").Equals("1") ? true : false;
            rdoSpePriceN.Checked = !rdoSpePriceY.Checked;

            rdoAutoVipSaleJCY.Checked = GetValueByPramId("auto_vip_sale_jc", "0").Equals("1") ? true : false;
            rdoAutoVipSaleJCN.Checked = !rdoAutoVipSaleJCY.Checked;

            rdoPosBalanceY.Checked = GetValueByPramId("set_vip_retAmt", "0").Equals("1") ? true : false;
            rdoPosBalanceN.Checked = !rdoPosBalanceY.Checked;

            rdoVipWxdTips_Y.Checked = GetValueByPramId("vip_wxd_tips","1").Equals("1") ? true : false;
            rdoVipWxdTips_N.Checked = !rdoVipWxdTips_Y.Checked;

            // Read through the rebate getter, the counterpart of the setter used for this key in
            // btnSave_Click.
            radoVipSaleRebate_Y.Checked = GetRebateValueByPramId("sale_vip_rebate", "0").Equals("1") ? true : false;
            radoVipSaleRebate_N.Checked = !radoVipSaleRebate_Y.Checked;

            rdoPlusStopHasRightY.Checked = GetValueByPramId("plus_stop_has_right", "1").Equals("1") ? true : false;
            rdoPlusStopHasRightN.Checked = !rdoPlusStopHasRightY.Checked;

            #region 登录前台设置积分
            // The second argument is the default passed to CommonBLL for each printing option.
            // These display defaults are not all the same as the literals SetDefault writes;
            // pos_vipname_print, for example, falls back to "1" here and is reset to "0" there.
            rdoVipNo.Checked = GetValueByPramId("pos_vipno_print", "1").Equals("1") ? true : false;
            rdoVipNo_2.Checked = !rdoVipNo.Checked;

            rdoVipName.Checked = GetValueByPramId("pos_vipname_print", "1").Equals("1") ? true : false;
            rdoVipName_2.Checked = !rdoVipName.Checked;

            rdoVipCurPoints.Checked = GetValueByPramId("pos_print_jf_bc", "1").Equals("1") ? true : false;
            rdoVipCurPoints_2.Checked = !rdoVipCurPoints.Checked;

            rdoVipConsumePoints.Checked = GetValueByPramId("pos_vip_consume", "1").Equals("1") ? true : false;
            rdoVipConsumePoints_2.Checked = !rdoVipConsumePoints.Checked;

            rdoVipVipUseNum.Checked = GetValueByPramId("pos_vip_usenum", "0").Equals("1") ? true : false;
            rdoVipVipUseNum_2.Checked = !rdoVipVipUseNum.Checked;

            rdoVipReprint.Checked = GetValueByPramId("pos_vip_reprint", "1").Equals("1") ? true : false;
            rdoVipReprint_2.Checked = !rdoVipReprint.Checked;

            rdoVipValiadDate.Checked = GetValueByPramId("pos_vip_validdate", "0").Equals("1") ? true : false;
            rdoVipValiadDate_2.Checked = !rdoVipValiadDate.Checked;

            rdoVipAddress.Checked = GetValueByPramId("pos_vip_address", "0").Equals("1") ? true : false;
            rdoVipAddress_2.Checked = !rdoVipAddress.Checked;

            rdoVipTel.Checked = GetValueByPramId("pos_vip_tel", "1").Equals("1") ? true : false;
            rdoVipTel_2.Checked = !rdoVipTel.Checked;

            rdoVipTelNotNull_Y.Checked = GetValueByPramId("must_vip_tel_in", "0").Equals("1") ? true : false;
            rdoVipTelNotNull_N.Checked = !rdoVipTelNotNull_Y.Checked;

            rdoPosPrintPlusPrice_Y.Checked = GetValueByPramId("pos_print_plusprice", "0").Equals("1") ? true : false;
            rdoPosPrintPlusPrice_N.Checked = !rdoPosPrintPlusPrice_Y.Checked;

            rdoPosPrintPlusQRCode_Y.Checked = GetValueByPramId("pos_print_plusqrcode", "0").Equals("1") ? true : false;
            rdoPosPrintPlusQRCode_N.Checked = !rdoPosPrintPlusQRCode_Y.Checked;
            #endregion
            #region 属性值
            // The property and date values are read with PubClass, the same class that wrote them,
            // each with "0" (disabled) as the default.
            string strProp1 = PubClass.GetSystemValue("annex_property1", "0");
            string strProp2 = PubClass.GetSystemValue("annex_property2", "0");
            string strProp3 = PubClass.GetSystemValue("annex_property3", "0");
            string strProp4 = PubClass.GetSystemValue("annex_property4", "0");
            string strProp5 = PubClass.GetSystemValue("annex_property5", "0");
            string strProp6 = PubClass.GetSystemValue("annex_property6", "0");
            string strProp7 = PubClass.GetSystemValue("annex_property7", "0");
            string strProp8 = PubClass.GetSystemValue("annex_property8", "0");
            string strProp9 = PubClass.GetSystemValue("annex_property9", "0");
            string strProp10 = PubClass.GetSystemValue("annex_property10", "0");
            string strDate1 = PubClass.GetSystemValue("vip_spec_date1", "0");
            string strDate2 = PubClass.GetSystemValue("vip_spec_date2", "0");
            string strDate3 = PubClass.GetSystemValue("vip_spec_date3", "0");
            // Any value other than "0" or empty counts as enabled, so "1/Color" checks the Y
            // button and fills the name box.
            if (!strProp1.Equals("0") && !string.IsNullOrEmpty(strProp1))
            {
                rdoPro1Y.Checked = true;
                rdoPro1N.Checked = false;
                // Splitting "1/Color" gives ["1","Color"], and index 1 is the name. A name
                // containing "/" shows only its first segment, so "1/A/B" displays "A". A
                // non-empty value without "/" makes index 1 throw, which ends showData in the
                // outer catch.
                string[] temp = strProp1.Split('/');
                txtTypeName1.Text = temp[1];
                txtTypeName1.Enabled = true;
            }
            else
            {
                // Only the Y button is cleared in this branch. The N button and the box's enabled
                // state stay as the markup or view state left them.
                rdoPro1Y.Checked = false;
                txtTypeName1.Text = "";
            }
            if (!strProp2.Equals("0") && !string.IsNullOrEmpty(strProp2))
            {
                rdoPro2Y.Checked = true;
                rdoPro2N.Checked = false;
                string[] temp = strProp2.Split('/');
                txtTypeName2.Text = temp[1];
                txtTypeName2.Enabled = true;
            }
            else
            {
                rdoPro2Y.Checked = false;
                txtTypeName2.Text = "";
            }
            if (!strProp3.Equals("0") && !string.IsNullOrEmpty(strProp3))
            {
                rdoPro3Y.Checked = true;
                rdoPro3N.Checked = false;
                string[] temp = strProp3.Split('/');
                txtTypeName3.Text = temp[1];
                txtTypeName3.Enabled = true;
            }
            else
            {
                rdoPro3Y.Checked = false;
                txtTypeName3.Text = "";
            }
            if (!strProp4.Equals("0") && !string.IsNullOrEmpty(strProp4))
            {
                rdoPro4Y.Checked = true;
                rdoPro4N.Checked = false;
                string[] temp = strProp4.Split('/');
                txtTypeName4.Text = temp[1];
                txtTypeName4.Enabled = true;
            }
            else
            {
                rdoPro4Y.Checked = false;
                txtTypeName4.Text = "";
            }
            if (!strProp5.Equals("0") && !string.IsNullOrEmpty(strProp5))
            {
                rdoPro5Y.Checked = true;
                rdoPro5N.Checked = false;
                string[] temp = strProp5.Split('/');
                txtTypeName5.Text = temp[1];
                txtTypeName5.Enabled = true;
            }
            else
            {
                rdoPro5Y.Checked = false;
                txtTypeName5.Text = "";
            }
            if (!strProp6.Equals("0") && !string.IsNullOrEmpty(strProp6))
            {
                rdoPro6Y.Checked = true;
                rdoPro6N.Checked = false;
                string[] temp = strProp6.Split('/');
                txtTypeName6.Text = temp[1];
                txtTypeName6.Enabled = true;
            }
            else
            {
                rdoPro6Y.Checked = false;
                txtTypeName6.Text = "";
            }
            if (!strProp7.Equals("0") && !string.IsNullOrEmpty(strProp7))
            {
                rdoPro7Y.Checked = true;
                rdoPro7N.Checked = false;
                string[] temp = strProp7.Split('/');
                txtTypeName7.Text = temp[1];
                txtTypeName7.Enabled = true;
            }
            else
            {
                rdoPro7Y.Checked = false;
                txtTypeName7.Text = "";
            }
            if (!strProp8.Equals("0") && !string.IsNullOrEmpty(strProp8))
            {
                rdoPro8Y.Checked = true;
                rdoPro8N.Checked = false;
                string[] temp = strProp8.Split('/');
                txtTypeName8.Text = temp[1];
                txtTypeName8.Enabled = true;
            }
            else
            {
                rdoPro8Y.Checked = false;
                txtTypeName8.Text = "";
            }
            if (!strProp9.Equals("0") && !string.IsNullOrEmpty(strProp9))
            {
                rdoPro9Y.Checked = true;
                rdoPro9N.Checked = false;
                string[] temp = strProp9.Split('/');
                txtTypeName9.Text = temp[1];
                txtTypeName9.Enabled = true;
            }
            else
            {
                rdoPro9Y.Checked = false;
                txtTypeName9.Text = "";
            }
            if (!strProp10.Equals("0") && !string.IsNullOrEmpty(strProp10))
            {
                rdoPro10Y.Checked = true;
                rdoPro10N.Checked = false;
                string[] temp = strProp10.Split('/');
                txtTypeName10.Text = temp[1];
                txtTypeName10.Enabled = true;
            }
            else
            {
                rdoPro10Y.Checked = false;
                txtTypeName10.Text = "";
            }
            if (!strDate1.Equals("0") && !string.IsNullOrEmpty(strDate1))
            {
                rdoDate1Y.Checked = true;
                rdoDate1N.Checked = false;
                string[] temp = strDate1.Split('/');
                txtDateName1.Text = temp[1];
                txtDateName1.Enabled = true;
            }
            else
            {
                rdoDate1Y.Checked = false;
                txtDateName1.Text = "";
            }
            if (!strDate2.Equals("0") && !string.IsNullOrEmpty(strDate2))
            {
                rdoDate2Y.Checked = true;
                rdoDate2N.Checked = false;
                string[] temp = strDate2.Split('/');
                txtDateName2.Text = temp[1];
                txtDateName2.Enabled = true;
            }
            else
            {
                rdoDate2Y.Checked = false;
                txtDateName2.Text = "";
            }
            if (!strDate3.Equals("0") && !string.IsNullOrEmpty(strDate3))
            {
                rdoDate3Y.Checked = true;
                rdoDate3N.Checked = false;
                string[] temp = strDate3.Split('/');
                txtDateName3.Text = temp[1];
                txtDateName3.Enabled = true;
            }
            else
            {
                rdoDate3Y.Checked = false;
                txtDateName3.Text = "";
            }
            #endregion
        }
        catch
        {
            // Any exception, such as a missing "/" in a property value, stops the remaining
            // assignments. Controls not yet reached keep their previous values, and one generic
            // alert is shown.
            ScriptManager.RegisterStartupScript(Page, GetType(), "SHOW", "<script>alert('数据展示出错!');</script>", false);
        }
    }


    #region
    /// <summary>
    /// Returns the stored system value with surrounding spaces removed, which is why showData can
    /// compare flags against "1" directly.
    /// </summary>
    private string GetValueByPramId(string pramId)
    {
        return CommonBLL.GetSystemValue(pramId).Trim();
    }

    /// <summary>
    /// Overload that passes a default to CommonBLL, then trims the result in the same way.
    /// </summary>
    private string GetValueByPramId(string pramId, string defValue)
    {
        return CommonBLL.GetSystemValue(pramId, defValue).Trim();
    }

    /// <summary>
    /// Writes one system value. The returned success flag is ignored by every caller in this class,
    /// so a false result does not stop a save.
    /// </summary>
    private bool SetValueByPramId(string key, string value)
    {
        return CommonBLL.SetSystemValue(key, value);
    }

    /// <summary>
    /// Reads from the rebate settings store through its own CommonBLL method, trimming the result
    /// like the other getters.
    /// </summary>
    private string GetRebateValueByPramId(string pramId, string defValue)
    {
        return CommonBLL.GetRebateSystemValue(pramId, defValue).Trim();
    }

    /// <summary>
    /// Rebate counterpart of SetValueByPramId. Only sale_vip_rebate goes through it in this class.
    /// </summary>
    private bool SetRebateValueByPramId(string key, string value)
    {
        return CommonBLL.SetRebateSystemValue(key, value);
    }
    #endregion
}
