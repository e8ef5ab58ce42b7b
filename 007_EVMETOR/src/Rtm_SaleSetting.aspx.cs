/*
 * Web Forms code-behind for a sales settings page that edits point-of-sale options kept as system
 * values. On the first request Page_Load runs GetData, which reads each value through
 * PubClass.GetSystemValue into a radio pair, checkbox, drop-down or text box. On every request
 * Page_Load also registers client script that hides rows by edition and feature settings.
 * btnSave_Click checks the member search checkboxes and then calls SaveData. SaveData writes every
 * control back under the same key, writes one operation-log entry per setting, and finally stores
 * the optional server fields. The CheckedChanged handlers repeat GetData's enable and force rules
 * on postback, so dependent pairs stay consistent with their controlling pair.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;

public partial class ProCode_Rtm_SaleSetting : BasePage
{
    /// <summary>
    /// Most settings are a Y/N radio pair over one system key. GetData sets the N button to the
    /// negation of the Y button. For most pairs SaveData reads only the Y button, writing "1" when
    /// it is checked and "0" otherwise, so the N button only completes the choice shown to the
    /// user.
    /// </summary>
    protected RadioButton rdoSpePriceSingleY;
    protected RadioButton rdoSpePriceSingleN;
    protected RadioButton rdoSpePriceAllY;
    protected RadioButton rdoSpePriceAllN;
    protected RadioButton rdoPriceNewAllY;
    protected RadioButton rdoPriceNewAllN;
    protected RadioButton rdoDisNewAllY;
    protected RadioButton rdoDisNewAllN;
    protected RadioButton rdoVipDctItemY;
    protected RadioButton rdoVipDctItemN;
    protected RadioButton rdoSingleAmtReduceY;
    protected RadioButton rdoSingleAmtReduceN;
    protected RadioButton rdoAllAmtReduceY;
    protected RadioButton rdoAllAmtReduceN;
    protected RadioButton rdoDisOnSourcePrcY;
    protected RadioButton rdoDisOnSourcePrcN;
    protected RadioButton rdoFullAmtOnSourceY;
    protected RadioButton rdoFullAmtOnSourceN;
    protected RadioButton rdoFullOnSourceY;
    protected RadioButton rdoFullOnSourceN;
    protected RadioButton rdoSpePriceJoinFullY;
    protected RadioButton rdoSpePriceJoinFullN;
    protected RadioButton rdoSaleJszY;
    protected RadioButton rdoSaleJszN;
    protected RadioButton radYCTJY;
    protected RadioButton radYCTJN;
    protected RadioButton radSelectMoreCXY;
    protected RadioButton radSelectMoreCXN;
    protected RadioButton radPromotionOddOnSaleOn;
    protected RadioButton radPromotionOddOnSaleOff;
    protected RadioButton RadioSendBranchY;
    protected RadioButton RadioSendBranchN;
    protected RadioButton radSendGWQeffectY;
    protected RadioButton radSendGWQeffectN;
    protected RadioButton radVipAccPayFlagY;
    protected RadioButton radVipAccPayFlagN;
    protected RadioButton radVipGivingFlagY;
    protected RadioButton radVipGivingFlagN;


    /// <summary>
    /// Controls the PLUS limit check key chk_plus_limit_all.
    /// </summary>
    protected RadioButton rdoCheckPlusLimitY;
    protected RadioButton rdoCheckPlusLimitN;
    /// <summary>
    /// Holds pos_dct_max. GetData selects the stored value only when it is one of a fixed set of
    /// values. SaveData writes back whatever item is selected, trimmed.
    /// </summary>
    protected DropDownList ddlMoneyType;


    /// <summary>
    /// This pair is stored inverted. Key pos_non_stock_sale "1" checks the N button, and SaveData
    /// writes "1" when N is checked. While Y is selected the rdoStoteTip pair is disabled.
    /// </summary>
    protected RadioButton rdoStoteSaleY;
    protected RadioButton rdoStoteSaleN;
    protected RadioButton rdoStoteTipY;
    protected RadioButton rdoStoteTipN;
    protected RadioButton rdoPriceZeroY;
    protected RadioButton rdoPriceZeroN;
    /// <summary>
    /// Three buttons over one key, pos_neg_prc_alert: Y is "1", N is "0" and Not is "2".
    /// </summary>
    protected RadioButton rdoRetPrcAlertN;
    protected RadioButton rdoRetPrcAlertY;
    protected RadioButton rdoRetPrcAlertNot;
    protected RadioButton rdoSaleManInputY;
    protected RadioButton rdoSaleManInputN;
    protected RadioButton rdoTendSaleManInputY;
    protected RadioButton rdoTendSaleManInputN;



    /// <summary>
    /// The quick record row is hidden by Page_Load unless TradeVersions is "A".
    /// </summary>
    protected RadioButton rdoQuickSheetY;
    protected RadioButton rdoQuickSheetN;

    protected RadioButton rdoMoreSaleManY;
    protected RadioButton rdoMoreSaleManN;
	protected RadioButton rdoCusOrderCrossBranch_Y;
    protected RadioButton rdoCusOrderCrossBranch_N;
	protected RadioButton rdoRetCHACrossBranch_Y;
    protected RadioButton rdoRetCHACrossBranch_N;
    protected RadioButton rdReturnBySheetY;
    protected RadioButton rdReturnBySheetN;
    protected RadioButton rdRetPlanY;
    protected RadioButton rdRetPlanN;
    protected RadioButton rdoExitSheetY;
    protected RadioButton rdoExitSheetN;
    protected RadioButton rdoAllExitY;
    protected RadioButton rdoAllExitN;
    protected RadioButton rdoExitOnlyY;
    protected RadioButton rdoExitOnlyN;
    /// <summary>
    /// Three-way choice over pos_savpay_savRet: Y is "1", YN is "2", and N covers "0" and any other
    /// stored value.
    /// </summary>
    protected RadioButton rdoSavPaySavReturnY;
    protected RadioButton rdoSavPaySavReturnYN;
    protected RadioButton rdoSavPaySavReturnN;
    protected RadioButton rdoScorePayRetY;
    protected RadioButton rdoScorePayRetN;
    protected RadioButton rdoReturnChangePriceY;
    protected RadioButton rdoReturnChangePriceN;

    /// <summary>
    /// This pair decides whether the rdoAccontTime pair or the rdoDZPrint pair can be edited.
    /// GetData and RecAcctime_CheckedChanged apply the same rule.
    /// </summary>
    protected RadioButton rdorRecAcctimeY;
    protected RadioButton rdorRecAcctimeN;

    protected RadioButton rdoDZPrintY;
    protected RadioButton rdoDZPrintN;

    protected RadioButton rdoAccontTimeY;
    protected RadioButton rdoAccontTimeN;

    protected RadioButton rdoRmbPayAllY;
    protected RadioButton rdoRmbPayAllN;
    protected RadioButton rdoTotRollBackY;
    protected RadioButton rdoTotRollBackN;
    /// <summary>
    /// In the rdoVipNo, rdoChuzhiNo and rdoIsLike pairs the Y button stands for a stored "0", the
    /// reverse of most other pairs.
    /// </summary>
    protected RadioButton rdoVipNoInputY;
    protected RadioButton rdoVipNoInputN;
    protected RadioButton rdoVipNoY;
    protected RadioButton rdoVipNoN;
    protected RadioButton rdoChuzhiNoY;
    protected RadioButton rdoChuzhiNoN;
    protected RadioButton rdoIsLikeY;
    protected RadioButton rdoIsLikeN;
    /// <summary>
    /// The six checkboxes, in declaration order, map to positions 0 to 5 of the pipe-separated key
    /// pos_viplike_range_new. btnSave_Click and chkCardID_CheckedChanged both require at least one
    /// of them to stay checked.
    /// </summary>
    protected CheckBox chkCardID;
    protected CheckBox chkCardNo;
    protected CheckBox chkMobile;
    protected CheckBox chkTel;
    protected CheckBox chkVipName;
    protected CheckBox chkVipZJM;

    protected RadioButton rdoVipSavSameY;
    protected RadioButton rdoVipSavSameN;
    protected RadioButton rdoPosChgSavY;
    protected RadioButton rdoPosChgSavN;
    protected RadioButton rdoShpPayChgN;
    protected RadioButton rdoShpPayChgY;
    protected RadioButton rdoCheckShpY;
    protected RadioButton rdoCheckShpN;
    protected RadioButton rdosPosApproveY;
    protected RadioButton rdosPosApproveN;

    protected RadioButton rdosZJMY;
    protected RadioButton rdosZJMN;
    protected RadioButton rdoAutoCardY;
    protected RadioButton rdoAutoCardN;
    protected RadioButton rdoCjAccKeyY;
    protected RadioButton rdoCjAccKeyN;
    /// <summary>
    /// Holds pos_query_item. Unlike ddlMoneyType, GetData assigns the stored value straight to
    /// SelectedValue with no list check, so the stored value must match one of the list's items.
    /// </summary>
    protected DropDownList ddlSaleKey;

    protected RadioButton rdoScalQtyModifyY;
    protected RadioButton rdoScalQtyModifyN;
    protected RadioButton rdoVipPosSalemanY;
    protected RadioButton rdoVipPosSalemanN;

    protected RadioButton rdoDetainGoodsY;
    protected RadioButton rdoDetainGoodsN;

    protected RadioButton rdoYFHYQKY;
    protected RadioButton rdoYFHYQKN;
    protected RadioButton rdoBBSRQKY;
    protected RadioButton rdoBBSRQKN;
    /// <summary>
    /// Free text for pos_tx_ycqtxsj. It is saved trimmed, with no format check in this class.
    /// </summary>
    protected TextBox txtYCQTXSJ;
    protected RadioButton rdoPOSCashierBillY;
    protected RadioButton rdoPOSCashierBillN;

    protected RadioButton rdoCustOrderSavPayReturnSavY;
    protected RadioButton rdoCustOrderSavPayReturnSavN;
    protected RadioButton rdoDJQServalUseY;
    protected RadioButton rdoDJQServalUseN;
    protected RadioButton rdoCKSQY;
    protected RadioButton rdoCKSQN;
    /// <summary>
    /// Holds pos_chg_amt, passed through PubClass.FormatAmount both when shown and when saved. The
    /// label next to it only shows FormatAmount(0).
    /// </summary>
    protected TextBox txtPosChgAmt;
    protected Label lbPosChgNoLimitAmt;

    protected RadioButton rdoPosVipScanCodeY;
    protected RadioButton rdoPosVipScanCodeN;
    protected RadioButton rdoPromptOfInsufficientBalY;
    protected RadioButton rdoPromptOfInsufficientBalN;
    protected RadioButton rdOnlyMembersDebtsY;
    protected RadioButton rdOnlyMembersDebtsN;
    protected RadioButton rdNoJCEnterY;
    protected RadioButton rdNoJCEnterN;
    protected RadioButton rdOpenDrawerByPayWayY;
    protected RadioButton rdOpenDrawerByPayWayN;
    
    protected RadioButton rdPosCashierAllBranchUse_Y;
    protected RadioButton rdPosCashierAllBranchUse_N;
    protected RadioButton rdPosKZVipOffline_Y;
    protected RadioButton rdPosKZVipOffline_N;
    protected RadioButton rdPosSrchStockByItemNo_Y;
    protected RadioButton rdPosSrchStockByItemNo_N;

    protected RadioButton rdPosSrchStockNoLikeItemNo_Y;
    protected RadioButton rdPosSrchStockNoLikeItemNo_N;
    protected RadioButton rdPosSrchStockAllBranch_Y;
    protected RadioButton rdPosSrchStockAllBranch_N;
    protected RadioButton rdPosSrchStockShowBarcode_Y;
    protected RadioButton rdPosSrchStockShowBarcode_N;
    protected RadioButton rdoGWQSelect_Y;
    protected RadioButton rdoGWQSelect_N;
    protected RadioButton rdoOnceMobilePayAll_Y;
    protected RadioButton rdoOnceMobilePayAll_N;
    protected RadioButton rdoWxOrderSaleMan_Y;
    protected RadioButton rdoWxOrderSaleMan_N;
    protected RadioButton rdoWxRefundByRMB_Y;
    protected RadioButton rdoWxRefundByRMB_N;
    
    /// <summary>
    /// Number of days for pos_flow_query_day. It is saved as trimmed text, with no numeric check in
    /// this class.
    /// </summary>
    protected TextBox txtQueryDays;

    /// <summary>
    /// Each cash-deposit threshold is an amount box plus three radios, N, Y and Y1, stored in the
    /// jk_*_alert key as "0", "1" and "2".
    /// </summary>
    protected TextBox txtJKAmtDown;
    protected RadioButton rdoJKAmtDownN;
    protected RadioButton rdoJKAmtDownY;
    protected RadioButton rdoJKAmtDownY1;

    protected TextBox txtJKAmtUp;
    protected RadioButton rdoJKAmtUpN;
    protected RadioButton rdoJKAmtUpY;
    protected RadioButton rdoJKAmtUpY1;
    protected RadioButton rdoJKAmtFsY;
    protected RadioButton rdoJKAmtFsN;

    /// <summary>
    /// Plain HTML radio inputs rather than Web controls. Their Checked property is set in both
    /// branches of GetData, so exactly one of each pair starts checked.
    /// </summary>
    protected HtmlInputRadioButton ChangSalePriceY;
    protected HtmlInputRadioButton ChangSalePriceN;
    protected HtmlInputRadioButton TakeGoodsY;
    protected HtmlInputRadioButton TakeGoodsN;
	/// <summary>
	/// Server connection inputs for the ChangeSalePrice and TakeGoods features. SaveData stores
	/// them only when at least one of those two features is enabled.
	/// </summary>
	protected HtmlInputText txtServerName;
    protected HtmlInputText txtServerPort;
    protected HtmlInputText txtServerLoginName;
    protected HtmlInputText txtServerLoginPassword;
    protected HtmlInputText txtDbName;
    protected Button btnSave;
    protected Button Button2;

    /// <summary>
    /// Loads the settings into the controls on the first request, then shows or hides page rows
    /// through registered client script on every request.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // GetData runs only on the first request. On a postback the controls keep the user's
        // posted choices, which btnSave_Click and the CheckedChanged handlers then read. Running
        // GetData again here would overwrite those edits with the stored values before the save.
        if (!IsPostBack)
        {
            AddCheckData();
            GetData();
        }

        // Row visibility is set up again on every request, postbacks included. Here the change
        // sale price block is shown only when the system value SetChangeSalePrice is "1".
        if (PubClass.GetSystemValue("SetChangeSalePrice", "0") == "1")
        {
            RegisterJs("$(\"#setChangeSalePrice\").css(\"display\", \"\");", this.Page);
        }

        // With the default "false", an absent new_pay_kezhi key hides the offline member sale row
        // as well.
        if (PubClass.GetSystemValue("new_pay_kezhi", "false") == "false")
        {
            RegisterJs2("sss", "$(\"#trPosKZVipOffline\").css(\"display\",\"none\");", this.Page);
        }

        // This layout script is registered on every request.
        RegisterJs("SetDivHegith(0, '', 'divQuery',50);", this.Page);

        // TradeVersions drives two independent checks. With "2", only the second check's else
        // branch hides rows. With "A", both the three rows under the first check and the two rows
        // under the second are hidden.
        string sTradeVersions = PubClass.GetSystemValue("TradeVersions", "0");
        if (sTradeVersions != "2")
        {
            RegisterJs2("sdf", "$(\"#trYFHY\").css(\"display\",\"none\");$(\"#trBBSR\").css(\"display\",\"none\");$(\"#trYCQTXSJ\").css(\"display\",\"none\");", this.Page);
        }
        // The else branch also covers "2" and the default "0", so the quick sheet, insufficient
        // balance and drawer rows show only for "A".
        if (sTradeVersions == "A")
        {
            RegisterJs2("hps", "$(\"#trProjectSave\").css(\"display\",\"none\");", this.Page);
            RegisterJs2("hps", "$(\"#trPosCashierAllBranchUse\").css(\"display\",\"none\");", this.Page);
        }
        else
        {
            RegisterJs2("bqs", "$(\"#trQuickSheet\").css(\"display\",\"none\");", this.Page);
            RegisterJs2("djq", "$(\"#trPromptOfInsufficientBal\").css(\"display\",\"none\");", this.Page);
            RegisterJs2("odp", "$(\"#trOpenDrawerByPayWay\").css(\"display\",\"none\");", this.Page);
        }
    }

    /// <summary>
    /// Copies every stored setting into its control. For each pair it compares the stored string
    /// with "1", or "0" for the inverted pairs, using the default given with each key when the key
    /// is absent. It also sets the Enabled and forced states of dependent pairs.
    /// </summary>
    public void GetData()
    {
        // Holds only the pos_dct_max value, which needs the list check below.
        string parsSingle = string.Empty;

        #region 折扣议价
        // With default "0", an absent key shows the N button. For example, a missing
        // pos_speprice_single leaves rdoSpePriceSingleN checked.
        rdoSpePriceSingleY.Checked = PubClass.GetSystemValue("pos_speprice_single", "0") == "1";
        rdoSpePriceSingleN.Checked = !rdoSpePriceSingleY.Checked;

        rdoSpePriceAllY.Checked = PubClass.GetSystemValue("pos_speprice_all", "0") == "1";
        rdoSpePriceAllN.Checked = !rdoSpePriceAllY.Checked;

        rdoPriceNewAllY.Checked = PubClass.GetSystemValue("pos_price_new_all", "0") == "1";
        rdoPriceNewAllN.Checked = !rdoPriceNewAllY.Checked;

        rdoDisNewAllY.Checked = PubClass.GetSystemValue("pos_dis_new_all", "0") == "1";
        rdoDisNewAllN.Checked = !rdoDisNewAllY.Checked;

        rdoVipDctItemY.Checked = PubClass.GetSystemValue("pos_vip_dct_item", "0") == "1";
        rdoVipDctItemN.Checked = !rdoVipDctItemY.Checked;

        rdoSingleAmtReduceY.Checked = PubClass.GetSystemValue("pos_single_amt_rec", "0") == "1";
        rdoSingleAmtReduceN.Checked = !rdoSingleAmtReduceY.Checked;

        rdoAllAmtReduceY.Checked = PubClass.GetSystemValue("pos_all_amt_rec", "0") == "1";
        rdoAllAmtReduceN.Checked = !rdoAllAmtReduceY.Checked;

        rdoDisOnSourcePrcY.Checked = PubClass.GetSystemValue("pos_dis_on_source", "0") == "1";
        rdoDisOnSourcePrcN.Checked = !rdoDisOnSourcePrcY.Checked;

        RadioSendBranchY.Checked = PubClass.GetSystemValue("send_tax_input", "0") == "1";
        RadioSendBranchN.Checked = !RadioSendBranchY.Checked;
        #endregion 折扣议价

        #region 促销方案
        rdoFullAmtOnSourceY.Checked = PubClass.GetSystemValue("pos_amt_on_source", "0") == "1";
        rdoFullAmtOnSourceN.Checked = !rdoFullAmtOnSourceY.Checked;

        rdoFullOnSourceY.Checked = PubClass.GetSystemValue("pos_sale_on_source", "0") == "1";
        rdoFullOnSourceN.Checked = !rdoFullOnSourceY.Checked;

        // This key defaults to "1", so when it is absent the Y button is shown and a save writes
        // "1".
        rdoSpePriceJoinFullY.Checked = PubClass.GetSystemValue("pos_amt_join_full", "1") == "1";
        rdoSpePriceJoinFullN.Checked = !rdoSpePriceJoinFullY.Checked;

        //积分
        radVipAccPayFlagY.Checked = PubClass.GetSystemValue("pos_accpay_flag", "0") == "1";
        radVipAccPayFlagN.Checked = !radVipAccPayFlagY.Checked;

        radVipGivingFlagY.Checked = PubClass.GetSystemValue("pos_giving_flag", "0") == "1";
        radVipGivingFlagN.Checked = !radVipGivingFlagY.Checked;
        #endregion 促销方案

        #region 金额
        // 金额
        rdoCheckPlusLimitY.Checked = PubClass.GetSystemValue("chk_plus_limit_all", "0") == "1";
        rdoCheckPlusLimitN.Checked = !rdoCheckPlusLimitY.Checked;

        parsSingle = PubClass.GetSystemValue("pos_dct_max", "0");
        // Only these six strings are accepted, because the drop-down is set by value. A stored
        // "0.2" is shown as "0", and the next save then writes "0".
        if (parsSingle == "0" || parsSingle == "1.0" || parsSingle == "0.1" || parsSingle == "0.5" || parsSingle == "0.05" || parsSingle == "0.9")
        {
            ddlMoneyType.SelectedValue = parsSingle;
        }
        else
        {
            ddlMoneyType.SelectedValue = "0";
        }
        #endregion 金额

        #region 商品
        // 商品
        rdoStoteTipY.Checked = PubClass.GetSystemValue("pos_non_stock_alert", "0") == "1";
        rdoStoteTipN.Checked = !rdoStoteTipY.Checked;

        // Inverted mapping: a stored or default "1" checks the N button, and "0" checks Y.
        rdoStoteSaleN.Checked = PubClass.GetSystemValue("pos_non_stock_sale", "1") == "1";
        rdoStoteSaleY.Checked = !rdoStoteSaleN.Checked;
        // Selecting Y makes the zero-stock tip pair read-only, the same rule
        // rdoStoteSaleY_CheckedChanged applies on postback.
        if (rdoStoteSaleY.Checked)
        {
            rdoStoteTipY.Enabled = rdoStoteTipN.Enabled = false;
        }

        rdoPriceZeroY.Checked = PubClass.GetSystemValue("pos_prc_zero_sale", "0") == "1";
        rdoPriceZeroN.Checked = !rdoPriceZeroY.Checked;

        // Three separate comparisons against one key. At most one can match, and any value other
        // than "0", "1" or "2" leaves all three buttons unchecked. A save then writes "2", because
        // neither Y nor N is checked.
        rdoRetPrcAlertY.Checked = PubClass.GetSystemValue("pos_neg_prc_alert", "0") == "1";
        rdoRetPrcAlertN.Checked = PubClass.GetSystemValue("pos_neg_prc_alert", "0") == "0";
        rdoRetPrcAlertNot.Checked = PubClass.GetSystemValue("pos_neg_prc_alert", "0") == "2";

        #endregion 商品

        #region 营业员
        rdoSaleManInputY.Checked = PubClass.GetSystemValue("pos_saleman_input", "0") == "1";
        rdoSaleManInputN.Checked = !rdoSaleManInputY.Checked;

        rdoTendSaleManInputY.Checked = PubClass.GetSystemValue("pos_p_saleman_input", "0") == "1";
        rdoTendSaleManInputN.Checked = !rdoTendSaleManInputY.Checked;

        #endregion 营业员

        #region 退货        
        // 快速录单
        rdoQuickSheetY.Checked = PubClass.GetSystemValue("quick_record", "0") == "1";
        rdoQuickSheetN.Checked = !rdoQuickSheetY.Checked;

        //跨店退换货
        rdoRetCHACrossBranch_Y.Checked = PubClass.GetSystemValue("pos_backitem_cross_branch", "1") == "1";
        rdoRetCHACrossBranch_N.Checked = !rdoRetCHACrossBranch_Y.Checked;

        //订货跨店
        rdoCusOrderCrossBranch_Y.Checked = PubClass.GetSystemValue("pos_cusorder_cross_branch", "0") == "1";
        rdoCusOrderCrossBranch_N.Checked = !rdoCusOrderCrossBranch_Y.Checked;

        rdReturnBySheetY.Checked = PubClass.GetSystemValue("pos_return_bysheet", "0") == "1";
        rdReturnBySheetN.Checked = !rdReturnBySheetY.Checked;
        // When return-by-sheet is on, the return plan is forced to N and both of its buttons are
        // disabled. is_pos_ret_plan is then not read, and SaveData will write "0" for it.
        if (rdReturnBySheetY.Checked)
        {
            rdRetPlanY.Checked = !rdReturnBySheetY.Checked;
            rdRetPlanN.Checked = !rdRetPlanY.Checked;
            rdRetPlanY.Enabled = rdRetPlanN.Enabled = false;
        }
        else
        {
            rdRetPlanY.Checked = PubClass.GetSystemValue("is_pos_ret_plan", "0") == "1";
            rdRetPlanN.Checked = !rdRetPlanY.Checked;
            // Buttons disabled on an earlier pass are enabled again here.
            rdRetPlanY.Enabled = rdRetPlanN.Enabled = true;
        }

        //按单退货时，弹出选择商品窗口
        rdoExitSheetY.Checked = PubClass.GetSystemValue("pos_ri_open_select", "1") == "1";
        rdoExitSheetN.Checked = !rdoExitSheetY.Checked;

        //一单允许反复（循环）退货
        rdoAllExitY.Checked = PubClass.GetSystemValue("pos_ret_more", "1") == "1";
        rdoAllExitN.Checked = !rdoAllExitY.Checked;

        //退货商品不允许单笔议价/折扣
        rdoReturnChangePriceY.Checked = PubClass.GetSystemValue("pos_ret_change_price", "0") == "1";
        rdoReturnChangePriceN.Checked = !rdoReturnChangePriceY.Checked;


        //单退：是否只能按原单退货
        rdoExitOnlyY.Checked = PubClass.GetSystemValue("pos_ret_only", "1") == "1";
        rdoExitOnlyN.Checked = !rdoExitOnlyY.Checked;

        #endregion 退货

        #region 收银对账
        //是否启用收银对账
        rdorRecAcctimeY.Checked = PubClass.GetSystemValue("pos_rec_acctime", "0") == "1";
        rdorRecAcctimeN.Checked = !rdorRecAcctimeY.Checked;

        // When cash reconciliation is on, the reconciliation time may not be edited. That pair is
        // forced to N and disabled, while the print pair is loaded from pos_dzprint.
        if (rdorRecAcctimeY.Checked)
        {
            //启用收银对账则不允许修改对账时间
            rdoAccontTimeY.Checked = false;
            rdoAccontTimeN.Checked = true;
            rdoAccontTimeY.Enabled = false;
            rdoAccontTimeN.Enabled = false;

            rdoDZPrintY.Checked = PubClass.GetSystemValue("pos_dzprint", "0") == "1";
            rdoDZPrintN.Checked = !rdoDZPrintY.Checked;
        }
        else
        {
            //收银对账允许修改对账
            rdoAccontTimeY.Checked = PubClass.GetSystemValue("is_modify_acc_time", "0") == "1";
            rdoAccontTimeN.Checked = !rdoAccontTimeY.Checked;
            rdoAccontTimeY.Enabled = true;
            rdoAccontTimeN.Enabled = true;

            // When reconciliation is off, printing after reconciliation is forced to N and locked,
            // and the time pair is loaded from is_modify_acc_time.
            rdoDZPrintY.Checked = false;
            rdoDZPrintN.Checked = true;
            rdoDZPrintY.Enabled = false;
            rdoDZPrintN.Enabled = false;
        }

        //按金额键退全款
        rdoRmbPayAllY.Checked = PubClass.GetSystemValue("pos_pay_all", "0") == "1";
        rdoRmbPayAllN.Checked = !rdoRmbPayAllY.Checked;

        rdoTotRollBackY.Checked = PubClass.GetSystemValue("pos_tot_rollback", "0") == "1";
        rdoTotRollBackN.Checked = !rdoTotRollBackY.Checked;
        #endregion 收银对账


        #region 会员储值 
        rdoVipNoInputY.Checked = PubClass.GetSystemValue("pos_vipno_input", "0") == "1";
        rdoVipNoInputN.Checked = !rdoVipNoInputY.Checked;
        // Inverted pair: a stored "0", also the default, checks Y. SaveData writes "0" for Y and
        // "1" for N.
        rdoVipNoY.Checked = PubClass.GetSystemValue("pos_key_input", "0") == "0";
        rdoVipNoN.Checked = !rdoVipNoY.Checked;
        // Same inverted mapping as the key above, for pos_key_input_sav.
        rdoChuzhiNoY.Checked = PubClass.GetSystemValue("pos_key_input_sav", "0") == "0";
        rdoChuzhiNoN.Checked = !rdoChuzhiNoY.Checked;
        // Inverted with a default of "1", so an absent key shows N. Y stands for a stored "0".
        rdoIsLikeY.Checked = PubClass.GetSystemValue("pos_vip_IsLike", "1") == "0";
        rdoIsLikeN.Checked = !rdoIsLikeY.Checked;

        //会员模糊检索范围
        string parsViplikeRange = PubClass.GetSystemValue("pos_viplike_range_new", "1|0|1|0|0|0");
        string[] parsViplikeRangex = parsViplikeRange.Split('|');
        // Each position is on only when it equals "1". For example, "1|0|1|0|0|0" checks chkCardID
        // and chkMobile only.
        chkCardID.Checked = parsViplikeRangex[0] == "1";
        chkCardNo.Checked = parsViplikeRangex[1] == "1";
        chkMobile.Checked = parsViplikeRangex[2] == "1";
        chkTel.Checked = parsViplikeRangex[3] == "1";
        chkVipName.Checked = parsViplikeRangex[4] == "1";
        chkVipZJM.Checked = parsViplikeRangex[5] == "1";

        rdoVipSavSameY.Checked = PubClass.GetSystemValue("pos_vip_sav", "1") == "1";
        rdoVipSavSameN.Checked = !rdoVipSavSameY.Checked;

        rdoPosChgSavY.Checked = PubClass.GetSystemValue("pos_chg_sav", "0") == "1";
        rdoPosChgSavN.Checked = !rdoPosChgSavY.Checked;

        rdoShpPayChgY.Checked = PubClass.GetSystemValue("pos_getnum_gwj", "0") == "1";
        rdoShpPayChgN.Checked = !rdoShpPayChgY.Checked;

        rdoCheckShpY.Checked = PubClass.GetSystemValue("pos_check_shp", "0") == "1";
        rdoCheckShpN.Checked = !rdoCheckShpY.Checked;

        rdosPosApproveY.Checked = PubClass.GetSystemValue("pos_reg_approve", "0") == "1";
        rdosPosApproveN.Checked = !rdosPosApproveY.Checked;
        #endregion

        #region 其他功能


        rdosZJMY.Checked = PubClass.GetSystemValue("pos_zjm_input", "0") == "1" ? true : false;
        rdosZJMN.Checked = !rdosZJMY.Checked;

        // Equals("1") compares the same way as the == checks on other keys. The default here is
        // "1".
        rdoAutoCardY.Checked = PubClass.GetSystemValue("pos_auto_savcard", "1").Equals("1");
        rdoAutoCardN.Checked = !rdoAutoCardY.Checked;

        //会员冲减积分禁止键盘输入会员卡号
        rdoCjAccKeyY.Checked = PubClass.GetSystemValue("pos_cj_acc_key", "0").Equals("1");
        rdoCjAccKeyN.Checked = !rdoCjAccKeyY.Checked;

        // Assigned with no list check, so the stored value must match a ddlSaleKey item.
        string parsSaleKey = PubClass.GetSystemValue("pos_query_item", "0");
        ddlSaleKey.SelectedValue = parsSaleKey;

        //销售中是否允许修改数量
        rdoScalQtyModifyY.Checked = PubClass.GetSystemValue("pos_scalqty_modify", "0") == "1" ? true : false;
        rdoScalQtyModifyN.Checked = !rdoScalQtyModifyY.Checked;

        //会员消费使用会员自身的营业员
        rdoVipPosSalemanY.Checked = PubClass.GetSystemValue("pos_vip_saleman", "0") == "1" ? true : false;
        rdoVipPosSalemanN.Checked = !rdoVipPosSalemanY.Checked;

        // The stored value "1" checks Y and "2" checks YN. "0" and any other value fall through to
        // N, so exactly one of the three buttons ends up checked.
        string savpay_saleRetValue = PubClass.GetSystemValue("pos_savpay_savRet", "0");
        if (savpay_saleRetValue == "1")
        {
            rdoSavPaySavReturnY.Checked = true;
            rdoSavPaySavReturnN.Checked = false;
            rdoSavPaySavReturnYN.Checked = false;
        }
        else if (savpay_saleRetValue == "2")
        {
            rdoSavPaySavReturnY.Checked = false;
            rdoSavPaySavReturnN.Checked = false;
            rdoSavPaySavReturnYN.Checked = true;
        }
        else
        {
            rdoSavPaySavReturnY.Checked = false;
            rdoSavPaySavReturnN.Checked = true;
            rdoSavPaySavReturnYN.Checked = false;
        }

        //储值卡付款的按单退货，是否退储值卡
        rdoScorePayRetY.Checked = PubClass.GetSystemValue("pos_scorepay_Ret", "0") == "1" ? true : false;
        rdoScorePayRetN.Checked = !rdoScorePayRetY.Checked;

        //寄存取货时若此单有欠款则扣留等额的寄存商品
        rdoDetainGoodsY.Checked = PubClass.GetSystemValue("pos_detain_goods", "0") == "1" ? true : false;
        rdoDetainGoodsN.Checked = !rdoDetainGoodsY.Checked;

        rdoYFHYQKY.Checked = PubClass.GetSystemValue("pos_tx_yhhyqk", "0") == "1" ? true : false;
        rdoYFHYQKN.Checked = !rdoYFHYQKY.Checked;

        rdoBBSRQKY.Checked = PubClass.GetSystemValue("pos_tx_bbsrqk", "0") == "1" ? true : false;
        rdoBBSRQKN.Checked = !rdoBBSRQKY.Checked;

        // Shown as the raw stored text, empty when the key is absent.
        txtYCQTXSJ.Text = PubClass.GetSystemValue("pos_tx_ycqtxsj", "");

        rdoSaleJszY.Checked = PubClass.GetSystemValue("pos_jtjsz", "0") == "1" ? true : false;
        rdoSaleJszN.Checked = !rdoSaleJszY.Checked;

        radYCTJY.Checked = PubClass.GetSystemValue("pos_yctj", "0") == "1" ? true : false;
        radYCTJN.Checked = !radYCTJY.Checked;

        radSelectMoreCXY.Checked = PubClass.GetSystemValue("pos_selectmorecx", "0") == "1" ? true: false;
        radSelectMoreCXN.Checked = !radSelectMoreCXY.Checked;

        radPromotionOddOnSaleOn.Checked = PubClass.GetSystemValue("pos_promotion_odd", "0") == "1" ? true : false;
        radPromotionOddOnSaleOff.Checked = !radPromotionOddOnSaleOn.Checked;

        radSendGWQeffectY.Checked = PubClass.GetSystemValue("pos_GWQ_effect", "0") == "1" ? true : false;
        radSendGWQeffectN.Checked = !radSendGWQeffectY.Checked;

        // These two settings default to "1", unlike most keys in this region.
        rdoPOSCashierBillY.Checked = PubClass.GetSystemValue("pos_cashierbill", "1") == "1" ? true : false;
        rdoPOSCashierBillN.Checked = !rdoPOSCashierBillY.Checked;

        rdoCustOrderSavPayReturnSavY.Checked = PubClass.GetSystemValue("pos_custorder_savret", "0") == "1" ? true : false;
        rdoCustOrderSavPayReturnSavN.Checked = !rdoCustOrderSavPayReturnSavY.Checked;

        rdoDJQServalUseY.Checked = PubClass.GetSystemValue("limit_use_cert_num", "1") == "1" ? true : false;
        rdoDJQServalUseN.Checked = !rdoDJQServalUseY.Checked;

        rdoCKSQY.Checked = PubClass.GetSystemValue("pos_tx_cksq", "0") == "1" ? true : false;
        rdoCKSQN.Checked = !rdoCKSQY.Checked;

        // With the default "1", the stored change limit is shown through PubClass.FormatAmount.
        // The label shows that formatter's output for zero.
        txtPosChgAmt.Text = PubClass.FormatAmount(PubClass.GetSystemValue("pos_chg_amt", "1"));
        lbPosChgNoLimitAmt.Text = PubClass.FormatAmount(0);

        txtQueryDays.Text = PubClass.GetSystemValue("pos_flow_query_day", "0");

        rdoPosVipScanCodeY.Checked = PubClass.GetSystemValue("pos_vip_scan_code", "0") == "1";
        rdoPosVipScanCodeN.Checked = !rdoPosVipScanCodeY.Checked;

        rdoPromptOfInsufficientBalY.Checked = PubClass.GetSystemValue("savecd_pmp_insuffbal", "0") == "1";
        rdoPromptOfInsufficientBalN.Checked = !rdoPromptOfInsufficientBalY.Checked;

        rdOnlyMembersDebtsY.Checked = PubClass.GetSystemValue("only_members_debts", "0") == "1";
        rdOnlyMembersDebtsN.Checked = !rdOnlyMembersDebtsY.Checked;
        rdNoJCEnterY.Checked = PubClass.GetSystemValue("no_jc_ente", "0") == "1";
        rdNoJCEnterN.Checked = !rdNoJCEnterY.Checked;
        rdOpenDrawerByPayWayY.Checked = PubClass.GetSystemValue("open_drawer_bypayway", "0") == "1";
        rdOpenDrawerByPayWayN.Checked = !rdOpenDrawerByPayWayY.Checked;


        rdPosCashierAllBranchUse_Y.Checked = PubClass.GetSystemValue("cashier_all_use", "0") == "1";
        rdPosCashierAllBranchUse_N.Checked = !rdPosCashierAllBranchUse_Y.Checked;
        rdPosSrchStockByItemNo_Y.Checked = PubClass.GetSystemValue("pos_item_select_old", "0") == "1";
        rdPosSrchStockByItemNo_N.Checked = !rdPosSrchStockByItemNo_Y.Checked;
        rdPosKZVipOffline_Y.Checked = PubClass.GetSystemValue("kz_vip_offline", "0") == "1";
        rdPosKZVipOffline_N.Checked = !rdPosKZVipOffline_Y.Checked;

        rdPosSrchStockNoLikeItemNo_Y.Checked = PubClass.GetSystemValue("pos_stock_query_nolike_itemno", "0") == "1";
        rdPosSrchStockNoLikeItemNo_N.Checked = !rdPosSrchStockNoLikeItemNo_Y.Checked;
        rdPosSrchStockAllBranch_Y.Checked = PubClass.GetSystemValue("pos_stock_query_allbranch", "0") == "1";
        rdPosSrchStockAllBranch_N.Checked = !rdPosSrchStockAllBranch_Y.Checked;
        rdPosSrchStockShowBarcode_Y.Checked = PubClass.GetSystemValue("pos_stock_query_show_barcode", "0") == "1";
        rdPosSrchStockShowBarcode_N.Checked = !rdPosSrchStockShowBarcode_Y.Checked;
        rdoGWQSelect_Y.Checked = PubClass.GetSystemValue("gwq_select", "0") == "1";
        rdoGWQSelect_N.Checked = !rdoGWQSelect_Y.Checked;

        rdoOnceMobilePayAll_Y.Checked = PubClass.GetSystemValue("pos_once_mobile_payall", "0") == "1";
        rdoOnceMobilePayAll_N.Checked = !rdoOnceMobilePayAll_Y.Checked;

        rdoWxOrderSaleMan_Y.Checked = PubClass.GetSystemValue("pos_get_wxorder_vipsaleman", "0") == "1";
        rdoWxOrderSaleMan_N.Checked = !rdoWxOrderSaleMan_Y.Checked;

        rdoWxRefundByRMB_Y.Checked = PubClass.GetSystemValue("pos_wxrefundbyrmb", "0") == "1";
        rdoWxRefundByRMB_N.Checked = !rdoWxRefundByRMB_Y.Checked;
        
        
        // Both thresholds default to "0" and are shown formatted. Each alert mode maps "1" to Y
        // and "2" to Y1, and any other value to N.
        txtJKAmtDown.Text = PubClass.FormatAmount(PubClass.GetSystemValue("jk_down_amt", "0"));
        txtJKAmtUp.Text = PubClass.FormatAmount(PubClass.GetSystemValue("jk_up_amt", "0"));
        string jk_down = PubClass.GetSystemValue("jk_down_alert", "0");
        string jk_up = PubClass.GetSystemValue("jk_up_alert", "0");
        // For example, jk_down_alert "2" checks only rdoJKAmtDownY1. An absent key checks
        // rdoJKAmtDownN.
        if (jk_down.Equals("1")) rdoJKAmtDownY.Checked = true;
        else if (jk_down.Equals("2")) rdoJKAmtDownY1.Checked = true;
        else rdoJKAmtDownN.Checked = true;
        if (jk_up.Equals("1")) rdoJKAmtUpY.Checked = true;
        else if (jk_up.Equals("2")) rdoJKAmtUpY1.Checked = true;
        else rdoJKAmtUpN.Checked = true;

        rdoJKAmtFsY.Checked = PubClass.GetSystemValue("jk_amt_fs", "0").Equals("1");
        rdoJKAmtFsN.Checked = !rdoJKAmtFsY.Checked;

        // Both branches set both buttons, so the HTML pair never starts with two or zero choices.
        if (PubClass.GetSystemValue("ChangeSalePrice", "0") == "1")
        {
            ChangSalePriceY.Checked = true;
            ChangSalePriceN.Checked = false;
        }
        else
        {
            ChangSalePriceY.Checked = false;
            ChangSalePriceN.Checked = true;
        }


        if (PubClass.GetSystemValue("TakeGoods", "0") == "1")
        {
            TakeGoodsY.Checked = true;
            TakeGoodsN.Checked = false;
        }
        else
        {
            TakeGoodsY.Checked = false;
            TakeGoodsN.Checked = true;
        }
        // 从连接字符串获取
        string strb64 = System.Text.Encoding.ASCII.GetString(Convert.FromBase64String(ConfigurationManager.ConnectionStrings["issESHOP5"].ConnectionString));
        if (!string.IsNullOrEmpty(strb64))
        {
            string[] strSplit = strb64.Split(';');
            for (int i = 0; i < strSplit.Length; i++)
            {
                // The key is matched after ToUpper but without trimming, so only a part that
                // starts exactly with "user id" in any case matches. The text between the first
                // and second '=' becomes the login name, and if several parts match, the last one
                // wins.
                if (strSplit[i].Split('=')[0].ToUpper() == "USER ID")
                {
                    txtServerLoginName.Value = strSplit[i].Split('=')[1];
                }
            }
        }

        // 从系统变量中获取
        txtServerName.Value = PubClass.GetSystemValue("ChangeSalePriceSN", "");
        txtServerPort.Value = PubClass.GetSystemValue("ChangeSalePriceSP", "");
        txtDbName.Value = PubClass.GetSystemValue("ChangeSalePriceDBN", "");

        #endregion 其他功能
    }

    public void AddCheckData()
    {
    }

    /// <summary>
    /// Returns the password from the same Base64 connection string that GetData parses. SaveData
    /// uses it when the password box is left empty. It decodes the string, splits it on ';', and
    /// takes the value of the last part whose upper-cased key is PASSWORD. The result is an empty
    /// string when no part matches.
    /// </summary>
    private static string GetConnectionPassword()
    {
        string strb64 = System.Text.Encoding.ASCII.GetString(Convert.FromBase64String(ConfigurationManager.ConnectionStrings["issESHOP5"].ConnectionString));
        string sPassword = string.Empty;
        foreach (string sPart in strb64.Split(';'))
        {
            if (sPart.Split('=')[0].ToUpper() == "PASSWORD")
            {
                // Only the text between the first and second '=' is kept, so a value that itself
                // contains '=' comes back cut short.
                sPassword = sPart.Split('=')[1];
            }
        }
        return sPassword;
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    public void SaveData()
    {
        // The whole save is one try block. An exception from any write or log call stops the
        // remaining steps and shows the error message. Values written before the failure are not
        // undone by this method.
        try
        {
            // 折扣议价
            PubClass.SetSystemValue("pos_speprice_single", rdoSpePriceSingleY.Checked ? "1" : "0"); //优惠的商品允许单笔折扣

            PubClass.SetSystemValue("pos_speprice_all", rdoSpePriceAllY.Checked ? "1" : "0"); //优惠后的商品允许整笔折扣
            PubClass.SetSystemValue("pos_price_new_all", rdoPriceNewAllY.Checked ? "1" : "0"); //禁止议价的商品可整笔议价
            PubClass.SetSystemValue("pos_dis_new_all", rdoDisNewAllY.Checked ? "1" : "0");//禁止指定的商品可整笔指定折扣
            PubClass.SetSystemValue("pos_vip_dct_item", rdoVipDctItemY.Checked ? "1" : "0"); //禁止折扣的商品可按会员折扣
            PubClass.SetSystemValue("pos_single_amt_rec", rdoSingleAmtReduceY.Checked ? "1" : "0"); //单笔议价可按金额折让
            PubClass.SetSystemValue("pos_all_amt_rec", rdoAllAmtReduceY.Checked ? "1" : "0"); //整笔议价可按金额折让
            PubClass.SetSystemValue("pos_dis_on_source", rdoDisOnSourcePrcY.Checked ? "1" : "0"); //在原价基础上打折
            PubClass.SetSystemValue("send_tax_input", RadioSendBranchY.Checked ? "1" : "0"); //允许总部为门店发放礼券

            // 促销方案
            PubClass.SetSystemValue("pos_amt_on_source", rdoFullAmtOnSourceY.Checked ? "1" : "0"); //买满促销金额按原价计算
            PubClass.SetSystemValue("pos_sale_on_source", rdoFullOnSourceY.Checked ? "1" : "0"); //买满促销的售价按原价计算
            PubClass.SetSystemValue("pos_amt_join_full", rdoSpePriceJoinFullY.Checked ? "1" : "0"); //优惠后的商品允许买满优惠
            PubClass.SetSystemValue("pos_accpay_flag", radVipAccPayFlagY.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_giving_flag", radVipGivingFlagY.Checked ? "1" : "0");

            // 金额
            PubClass.SetSystemValue("chk_plus_limit_all", rdoCheckPlusLimitY.Checked ? "1" : "0");
            // Writes the selected item, which GetData limited to the six accepted values.
            PubClass.SetSystemValue("pos_dct_max", ddlMoneyType.SelectedValue.Trim());

            // 商品
            PubClass.SetSystemValue("pos_non_stock_alert", rdoStoteTipY.Checked ? "1" : "0"); //销售零(负)库存商品时提示
            // Inverted write to match GetData: a checked N button stores "1".
            PubClass.SetSystemValue("pos_non_stock_sale", rdoStoteSaleN.Checked ? "1" : "0"); //前台禁止销售零(负)库存商品
            PubClass.SetSystemValue("pos_prc_zero_sale", rdoPriceZeroY.Checked ? "1" : "0"); //是否销售单价为零的商品
            // Nested choice for the three-state key. For example, with only rdoRetPrcAlertNot
            // checked, neither test matches and "2" is stored.
            PubClass.SetSystemValue("pos_neg_prc_alert", rdoRetPrcAlertY.Checked ? "1" : rdoRetPrcAlertN.Checked ? "0" : "2"); //单笔议价后单价低于进价是否提示

            // 营业员
            PubClass.SetSystemValue("pos_saleman_input", rdoSaleManInputY.Checked ? "1" : "0"); //每单必须输入营业员
            PubClass.SetSystemValue("pos_p_saleman_input", rdoTendSaleManInputY.Checked ? "1" : "0"); //项目储值消费每单必须输入营业员

            // 退货
            PubClass.SetSystemValue("quick_record", rdoQuickSheetY.Checked ? "1" : "0");  //快速录单
            PubClass.SetSystemValue("pos_ri_open_select", rdoExitSheetY.Checked ? "1" : "0");//按单退货时，弹出选择商品窗口
            PubClass.SetSystemValue("pos_ret_more", rdoAllExitY.Checked ? "1" : "0");//一单允许反复（循环）退货
            PubClass.SetSystemValue("pos_ret_change_price", rdoReturnChangePriceY.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_ret_only", rdoExitOnlyY.Checked ? "1" : "0");//单退：是否只能退该单商品

            // 收银对账
            PubClass.SetSystemValue("pos_rec_acctime", rdorRecAcctimeY.Checked ? "1" : "0");
            // When reconciliation is on, the time pair was forced to N by GetData or
            // RecAcctime_CheckedChanged, so this write stores "0".
            PubClass.SetSystemValue("is_modify_acc_time", rdoAccontTimeY.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_pay_all", rdoRmbPayAllY.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_tot_rollback", rdoTotRollBackY.Checked ? "1" : "0");

            // 会员储值
            PubClass.SetSystemValue("pos_vipno_input", rdoVipNoInputY.Checked ? "1" : "0");
            // These three keys are written inverted: Y stores "0" and N stores "1", matching how
            // GetData read them.
            PubClass.SetSystemValue("pos_key_input", rdoVipNoY.Checked ? "0" : "1");
            PubClass.SetSystemValue("pos_key_input_sav", rdoChuzhiNoY.Checked ? "0" : "1");
            PubClass.SetSystemValue("pos_vip_IsLike", rdoIsLikeY.Checked ? "0" : "1");

            // Rebuilds the six-field pipe string in the same order GetData reads it. For example,
            // with chkCardNo and chkVipName checked it becomes "0|1|0|0|1|0". btnSave_Click has
            // already made sure at least one field is "1".
            string cbxMHCXFW = (chkCardID.Checked ? "1" : "0") + "|"
            +(chkCardNo.Checked ? "1" : "0") + "|"
            + (chkMobile.Checked ? "1" : "0") + "|"
            + (chkTel.Checked ? "1" : "0") + "|"
            + (chkVipName.Checked ? "1" : "0") + "|"
            + (chkVipZJM.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_viplike_range_new", cbxMHCXFW);

            PubClass.SetSystemValue("pos_vip_sav", rdoVipSavSameY.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_chg_sav", rdoPosChgSavY.Checked ? "1" : "0");

            PubClass.SetSystemValue("pos_getnum_gwj", rdoShpPayChgY.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_check_shp", rdoCheckShpY.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_reg_approve", rdosPosApproveY.Checked ? "1" : "0");
            
            PubClass.SetSystemValue("pos_backitem_cross_branch", rdoRetCHACrossBranch_Y.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_cusorder_cross_branch", rdoCusOrderCrossBranch_Y.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_return_bysheet", rdReturnBySheetY.Checked ? "1" : "0");
            // While return-by-sheet is on, the plan pair is forced to N, so this writes "0".
            PubClass.SetSystemValue("is_pos_ret_plan", rdRetPlanY.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_zjm_input", rdosZJMY.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_auto_savcard", rdoAutoCardY.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_cj_acc_key", rdoCjAccKeyY.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_query_item", ddlSaleKey.SelectedValue.Trim());
            PubClass.SetSystemValue("pos_scalqty_modify", rdoScalQtyModifyY.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_vip_saleman", rdoVipPosSalemanY.Checked ? "1" : "0");
            // Reverse of GetData's three-way read: Y stores "1", YN stores "2", and N stores "0".
            PubClass.SetSystemValue("pos_savpay_savRet", rdoSavPaySavReturnY.Checked ? "1" : rdoSavPaySavReturnYN.Checked ? "2" : "0");
            PubClass.SetSystemValue("pos_scorepay_Ret", rdoScorePayRetY.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_detain_goods", rdoDetainGoodsY.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_tx_yhhyqk", rdoYFHYQKY.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_tx_bbsrqk", rdoBBSRQKY.Checked ? "1" : "0");
            // The reminder time text is stored trimmed but otherwise unchanged.
            PubClass.SetSystemValue("pos_tx_ycqtxsj", txtYCQTXSJ.Text.Trim());
            PubClass.SetSystemValue("pos_jtjsz", rdoSaleJszY.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_yctj", radYCTJY.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_selectmorecx", radSelectMoreCXY.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_promotion_odd", radPromotionOddOnSaleOn.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_GWQ_effect", radSendGWQeffectY.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_cashierbill", rdoPOSCashierBillY.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_custorder_savret", rdoCustOrderSavPayReturnSavY.Checked ? "1" : "0");
            PubClass.SetSystemValue("limit_use_cert_num", rdoDJQServalUseY.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_tx_cksq", rdoCKSQY.Checked ? "1" : "0");
            // The amount text is passed through PubClass.FormatAmount before it is stored, so what
            // is stored is the formatter's output.
            PubClass.SetSystemValue("pos_chg_amt", PubClass.FormatAmount(txtPosChgAmt.Text.Trim()));
            // Stored as trimmed text, the same value the log entry below uses.
            PubClass.SetSystemValue("pos_flow_query_day", txtQueryDays.Text.Trim());
            PubClass.SetSystemValue("pos_vip_scan_code", rdoPosVipScanCodeY.Checked ? "1" : "0");
            // When reconciliation is off, the print pair was forced to N, so this writes "0".
            PubClass.SetSystemValue("pos_dzprint", rdoDZPrintY.Checked ? "1" : "0");
            PubClass.SetSystemValue("savecd_pmp_insuffbal", rdoPromptOfInsufficientBalY.Checked ? "1" : "0");

            PubClass.SetSystemValue("only_members_debts", rdOnlyMembersDebtsY.Checked ? "1" : "0");
            PubClass.SetSystemValue("no_jc_ente", rdNoJCEnterY.Checked ? "1" : "0");
            PubClass.SetSystemValue("open_drawer_bypayway", rdOpenDrawerByPayWayY.Checked ? "1" : "0");


            PubClass.SetSystemValue("cashier_all_use", rdPosCashierAllBranchUse_Y.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_item_select_old", rdPosSrchStockByItemNo_Y.Checked ? "1" : "0");
            PubClass.SetSystemValue("kz_vip_offline", rdPosKZVipOffline_Y.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_stock_query_nolike_itemno", rdPosSrchStockNoLikeItemNo_Y.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_stock_query_allbranch", rdPosSrchStockAllBranch_Y.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_stock_query_show_barcode", rdPosSrchStockShowBarcode_Y.Checked ? "1" : "0");
            PubClass.SetSystemValue("gwq_select", rdoGWQSelect_Y.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_once_mobile_payall", rdoOnceMobilePayAll_Y.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_get_wxorder_vipsaleman", rdoWxOrderSaleMan_Y.Checked ? "1" : "0");
            PubClass.SetSystemValue("pos_wxrefundbyrmb", rdoWxRefundByRMB_Y.Checked ? "1" : "0");

            // The formatted threshold strings are kept in local variables because the log entries
            // near the end reuse them.
            string jk_down_amt = PubClass.FormatAmount(txtJKAmtDown.Text.Trim());
            string jk_up_amt = PubClass.FormatAmount(txtJKAmtUp.Text.Trim());
            PubClass.SetSystemValue("jk_down_amt", jk_down_amt);
            PubClass.SetSystemValue("jk_up_amt", jk_up_amt);
            // Starts at "0" and moves to "1" or "2" depending on which alert radio is checked. For
            // example, with rdoJKAmtDownY1 checked the result is "2". The buttons form one group,
            // so the two ifs do not both match.
            string jk_down_val = "0";
            if (rdoJKAmtDownY.Checked) jk_down_val = "1";
            if (rdoJKAmtDownY1.Checked) jk_down_val = "2";
            PubClass.SetSystemValue("jk_down_alert", jk_down_val);

            string jk_up_val = "0";
            if (rdoJKAmtUpY.Checked) jk_up_val = "1";
            if (rdoJKAmtUpY1.Checked) jk_up_val = "2";
            PubClass.SetSystemValue("jk_up_alert", jk_up_val);

            PubClass.SetSystemValue("jk_amt_fs", rdoJKAmtFsY.Checked ? "1" : "0");
            // ================操作日志记录================
            // 操作模块
            string sOperMode = "销售设置";
            // 操作内容
            string sContent = "";
            // 操作类型(U修改 D删除)
            string sOperType = "U";
            // 操作类型值
            string sOperValue = "";
            // 数据表名
            string sTableName = "t_sys_system";
            // Each log entry pairs a label with "启用" or "不启用", from the same control that was just
            // written, so the log describes the submitted state.
            sContent = "优惠过的商品允许单笔折扣/议价：" +
                (rdoSpePriceSingleY.Checked ? "启用" : "不启用");
            sOperValue = rdoSpePriceSingleY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "优惠过的商品允许整笔折扣/议价：" +
                (rdoSpePriceAllY.Checked ? "启用" : "不启用");
            sOperValue = rdoSpePriceAllY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "禁止议价的商品可整笔议价：" +
                (rdoPriceNewAllY.Checked ? "启用" : "不启用");
            sOperValue = rdoPriceNewAllY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "禁止议价的商品可整笔议价：" +
                (rdoDisNewAllY.Checked ? "启用" : "不启用");
            sOperValue = rdoDisNewAllY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "禁止折扣的商品可按会员折扣：" +
                (rdoVipDctItemY.Checked ? "启用" : "不启用");
            sOperValue = rdoVipDctItemY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "单笔议价/折扣可按金额折让：" +
                (rdoSingleAmtReduceY.Checked ? "启用" : "不启用");
            sOperValue = rdoSingleAmtReduceY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "整笔议价/折扣可按金额折让：" +
                (rdoAllAmtReduceY.Checked ? "启用" : "不启用");
            sOperValue = rdoAllAmtReduceY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "手工打折是在原价基础上打折：" +
                (rdoDisOnSourcePrcY.Checked ? "启用" : "不启用");
            sOperValue = rdoDisOnSourcePrcY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "买满促销的买满金额按原价计算：" +
                (rdoFullAmtOnSourceY.Checked ? "启用" : "不启用");
            sOperValue = rdoFullAmtOnSourceY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "买满促销的售价按原价计算：" +
               (rdoFullOnSourceY.Checked ? "启用" : "不启用");
            sOperValue = rdoFullOnSourceY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "优惠过的商品参与买满促销：" +
               (rdoSpePriceJoinFullY.Checked ? "启用" : "不启用");
            sOperValue = rdoSpePriceJoinFullY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "销售单据积分付款后整单不享受积分 ：" +
               (radVipAccPayFlagY.Checked ? "启用" : "不启用");
            sOperValue = radVipAccPayFlagY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "前台有赠品的交易整单不享受积分：" +
               (radVipGivingFlagY.Checked ? "启用" : "不启用");
            sOperValue = radVipGivingFlagY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "PLUS会员输入商品检测PLUS限额 ：" +
               (rdoCheckPlusLimitY.Checked ? "启用" : "不启用");
            sOperValue = rdoCheckPlusLimitY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "允许总部为门店发放礼券：" +
            (RadioSendBranchY.Checked ? "启用" : "不启用");
            sOperValue = RadioSendBranchY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "金额尾数处理方式：" +
               ddlMoneyType.SelectedValue.Trim();
            sOperValue = ddlMoneyType.SelectedValue.Trim();
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);


            sContent = "销售零(负)库存商品时提示：" +
                (rdoStoteTipY.Checked ? "启用" : "不启用");
            sOperValue = rdoStoteTipY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            // The label is inverted to match the inverted key: a checked N button is logged as
            // "不启用".
            sContent = "前台禁止销售零(负)库存商品：" +
                (rdoStoteSaleN.Checked ? "不启用" : "启用");
            sOperValue = rdoStoteSaleN.Checked ? "不启用" : "启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "前台是否允许销售单价为零的商品：" +
                (rdoPriceZeroY.Checked ? "启用" : "不启用");
            sOperValue = rdoPriceZeroY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            // Logs the three-state choice as text, following the same Y, then N, then Not order as
            // the write above.
            sContent = "单笔议价/折扣后单价低于进价：" +
                (rdoRetPrcAlertY.Checked ? "提示选择" : rdoRetPrcAlertN.Checked ? "不提示且允许销售" : "不允许销售");
            sOperValue = rdoRetPrcAlertY.Checked ? "提示选择" : rdoRetPrcAlertN.Checked ? "不提示且允许销售" : "不允许销售";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "每单必须输入营业员：" +
                (rdoSaleManInputY.Checked ? "启用" : "不启用");
            sOperValue = rdoSaleManInputY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "项目储值消费每单必须输入营业员：" +
                (rdoTendSaleManInputY.Checked ? "启用" : "不启用");
            sOperValue = rdoTendSaleManInputY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "快速录单：" +
                (rdoQuickSheetY.Checked ? "启用" : "不启用");
            sOperValue = rdoQuickSheetY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "按单退货时，弹出选择商品窗口：" +
                (rdoExitSheetY.Checked ? "启用" : "不启用");
            sOperValue = rdoExitSheetY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "按单退货时，一单允许多次退货：" +
                (rdoAllExitY.Checked ? "启用" : "不启用");
            sOperValue = rdoAllExitY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "退货商品不允许单笔议价/折扣：" +
                (rdoReturnChangePriceY.Checked ? "启用" : "不启用");
            sOperValue = rdoReturnChangePriceY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "按单退货时，只能退该单商品：" +
               (rdoExitOnlyY.Checked ? "启用" : "不启用");
            sOperValue = rdoExitOnlyY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);
            /********收银对账============*/
            sContent = "前台收银对账记录对账记录：" +
                (rdorRecAcctimeY.Checked ? "启用" : "不启用");
            sOperValue = rdorRecAcctimeY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "前台收银对账允许修改对账时间：" +
                (rdoAccontTimeY.Checked ? "启用" : "不启用");
            sOperValue = rdoAccontTimeY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "按‘人民币’键付全款：" +
                (rdoRmbPayAllY.Checked ? "启用" : "不启用");
            sOperValue = rdoRmbPayAllY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "按'结算键'恢复销售状态：" +
                (rdoTotRollBackY.Checked ? "启用" : "不启用");
            sOperValue = rdoTotRollBackY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);
            /********会员储值============*/
            sContent = "每单必须使用会员卡：" +
                (rdoVipNoInputY.Checked ? "启用" : "不启用");
            sOperValue = rdoVipNoInputY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "禁止键盘输入会员号：" +
                (rdoVipNoY.Checked ? "启用" : "不启用");
            sOperValue = rdoVipNoY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "禁止键盘输入储值卡号：" +
                (rdoChuzhiNoY.Checked ? "启用" : "不启用");
            sOperValue = rdoChuzhiNoY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "输入会员号允许模糊查询：" +
                (rdoIsLikeY.Checked ? "启用" : "不启用");
            sOperValue = rdoIsLikeY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            // The member search range is logged as the raw pipe string, for example "1|0|1|0|0|0",
            // not as text.
            sContent = "输入会员号允许查询范围：" +
                cbxMHCXFW;
            sOperValue = cbxMHCXFW;
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "前台会员卡和储值卡同时使用：" +
                (rdoVipSavSameY.Checked ? "启用" : "不启用");
            sOperValue = rdoVipSavSameY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "前台找零金额记录：" +
                (rdoPosChgSavY.Checked ? "启用" : "不启用");
            sOperValue = rdoPosChgSavY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "购物券付款找零：" +
                (rdoShpPayChgY.Checked ? "启用" : "不启用");
            sOperValue = rdoShpPayChgY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "礼券必须检测有效性：" +
                (rdoCheckShpY.Checked ? "启用" : "不启用");
            sOperValue = rdoCheckShpY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "前台机注册增加审核功能：" +
                (rdosPosApproveY.Checked ? "启用" : "不启用");
            sOperValue = rdosPosApproveY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);
            /********其它功能============*/
            sContent = "仅只支持按单退货：" +
                (rdReturnBySheetY.Checked ? "启用" : "不启用");
            sOperValue = rdReturnBySheetY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "非按单退货时参与促销：" +
                (rdRetPlanY.Checked ? "启用" : "不启用");
            sOperValue = rdRetPlanY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "前台支持助记码销售 ：" +
                (rdosZJMY.Checked ? "启用" : "不启用");
            sOperValue = rdosZJMY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "前台会员卡自动带出储值卡 ：" +
                (rdoAutoCardY.Checked ? "启用" : "不启用");
            sOperValue = rdoAutoCardY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "前台会员冲减积分禁止键盘输入会员号 ：" +
                (rdoCjAccKeyY.Checked ? "启用" : "不启用");
            sOperValue = rdoCjAccKeyY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "前台销售商品编码入录禁止模糊查询 ：" +
                ddlSaleKey.SelectedValue.Trim();
            sOperValue = ddlSaleKey.SelectedValue.Trim();
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "前台销售计重商品允许改数量 ：" +
                (rdoScalQtyModifyY.Checked ? "启用" : "不启用");
            sOperValue = rdoScalQtyModifyY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "前台会员消费使用会员自身默认营业员 ：" +
                (rdoVipPosSalemanY.Checked ? "启用" : "不启用");
            sOperValue = rdoVipPosSalemanY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            // This entry logs the Text of whichever of the three radio buttons is checked, rather
            // than a fixed label.
            sContent = "按单退货时，储值卡付款退回储值卡 ：" +
                (rdoSavPaySavReturnY.Checked ? rdoSavPaySavReturnY.Text : rdoSavPaySavReturnYN.Checked ? rdoSavPaySavReturnYN.Text : rdoSavPaySavReturnN.Text);
            sOperValue = rdoSavPaySavReturnY.Checked ? rdoSavPaySavReturnY.Text : rdoSavPaySavReturnYN.Checked ? rdoSavPaySavReturnYN.Text : rdoSavPaySavReturnN.Text;
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "按单退货时，如含积分付款则默认退回积分 ：" +
                (rdoScorePayRetY.Checked ? "启用" : "不启用");
            sOperValue = rdoScorePayRetY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "寄存取货时若此单有欠款则扣留等额的寄存商品 ：" +
                (rdoDetainGoodsY.Checked ? "启用" : "不启用");
            sOperValue = rdoDetainGoodsY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName); sContent = "前台提醒孕妇怀孕情况 ：" +
                (rdoYFHYQKY.Checked ? "启用" : "不启用");
            sOperValue = rdoYFHYQKY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "前台提醒宝宝生日情况 ：" +
                (rdoBBSRQKY.Checked ? "启用" : "不启用");
            sOperValue = rdoBBSRQKY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "孕妇预产期提醒时间 ：" +
                txtYCQTXSJ.Text.Trim(); ;
            sOperValue = txtYCQTXSJ.Text.Trim(); ;
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "件数折按照N数N折计算(阶梯折) ：" +
                (rdoSaleJszY.Checked ? "启用" : "不启用");
            sOperValue = rdoSaleJszY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "促销优惠过的商品可参与条件组合促销 ：" +
                (radYCTJY.Checked ? "启用" : "不启用");
            sOperValue = radYCTJY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "前台促销方案允许多选(优惠叠加) ：" +
                (radSelectMoreCXY.Checked ? "启用" : "不启用");
            sOperValue = radSelectMoreCXY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "偶数特价促销中的奇数部分按照原售价进行销售 ：" +
                (radPromotionOddOnSaleOn.Checked ? "启用" : "不启用");
            sOperValue = radPromotionOddOnSaleOn.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "本次消费赠送礼券立即生效 ：" +
                (radSendGWQeffectY.Checked ? "启用" : "不启用");
            sOperValue = radSendGWQeffectY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "收银员查看前台收银对账金额 ：" +
                (rdoPOSCashierBillY.Checked ? "启用" : "不启用");
            sOperValue = rdoPOSCashierBillY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "取消订货时，如含储值卡付款则默认退回储值卡 ：" +
                (rdoCustOrderSavPayReturnSavY.Checked ? "启用" : "不启用");
            sOperValue = rdoCustOrderSavPayReturnSavY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "对于一单销售是否可使用多个类型代金券 ：" +
                (rdoDJQServalUseY.Checked ? "启用" : "不启用");
            sOperValue = rdoDJQServalUseY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "前台通过授权卡进行授权（限磁卡） ：" +
                (rdoCKSQY.Checked ? "启用" : "不启用");
            sOperValue = rdoCKSQY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            // The change limit is formatted again here, giving the same string that was written to
            // pos_chg_amt.
            string PosChgAmt = PubClass.FormatAmount(txtPosChgAmt.Text.Trim());
            sContent = "抹零不允许超过：" + PosChgAmt;
            sOperValue = PosChgAmt;
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            // The days value is logged exactly as it was stored, with no check that it is a
            // number.
            string QueryDays = "" + txtQueryDays.Text.Trim();
            sContent = "POS只允许查看" + QueryDays + "天内的销售";
            sOperValue = QueryDays;
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "前台会员查询支持线上会员查询：" +
                (rdoPosVipScanCodeY.Checked ? "启用" : "不启用");
            sOperValue = rdoPosVipScanCodeY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);


            sContent = " 前台对账后打印 ：" +
               (rdoDZPrintY.Checked ? "启用" : "不启用");
            sOperValue = rdoDZPrintY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);


            sContent = "储值卡付款余额不足时弹出充值窗口：" +
                (rdoPromptOfInsufficientBalY.Checked ? "启用" : "不启用");
            sOperValue = rdoPromptOfInsufficientBalY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);


            sContent = "仅限会员挂账：" +
                (rdOnlyMembersDebtsY.Checked ? "启用" : "不启用");
            sOperValue = rdOnlyMembersDebtsY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "禁止计次充值手工录入：" +
                (rdNoJCEnterY.Checked ? "启用" : "不启用");
            sOperValue = rdNoJCEnterY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "按付款方式设置开启钱箱：" +
                (rdOpenDrawerByPayWayY.Checked ? "启用" : "不启用");
            sOperValue = rdOpenDrawerByPayWayY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);


            sContent = "前台收银员通用：" +
                (rdPosCashierAllBranchUse_Y.Checked ? "启用" : "不启用");
            sOperValue = rdPosCashierAllBranchUse_Y.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "库存查询界面使用款号选择：" +
                (rdPosSrchStockByItemNo_Y.Checked ? "启用" : "不启用");
            sOperValue = rdPosSrchStockByItemNo_Y.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "客至断网会员销售：" +
                (rdPosKZVipOffline_Y.Checked ? "启用" : "不启用");
            sOperValue = rdPosKZVipOffline_Y.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);


            sContent = "前台库存查询-款号按精确匹配：" +
                (rdPosSrchStockNoLikeItemNo_Y.Checked ? "启用" : "不启用");
            sOperValue = rdPosSrchStockNoLikeItemNo_Y.Checked ? "启用" : "不启用";
            // The table name is written as a literal here, with the same value as sTableName.
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, "t_sys_system");

            sContent = "前台库存查询-默认全部分店：" +
                (rdPosSrchStockAllBranch_Y.Checked ? "启用" : "不启用");
            sOperValue = rdPosSrchStockAllBranch_Y.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, "t_sys_system");

            sContent = "前台库存查询-按子码显示列表：" +
                (rdPosSrchStockShowBarcode_Y.Checked ? "启用" : "不启用");
            sOperValue = rdPosSrchStockShowBarcode_Y.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, "t_sys_system");

            sContent = "前台允许跨店退换货：" +
                (rdoRetCHACrossBranch_Y.Checked ? "启用" : "不启用");
            sOperValue = rdoRetCHACrossBranch_Y.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "前台订货允许跨店取货：" +
                (rdoCusOrderCrossBranch_Y.Checked ? "启用" : "不启用");
            sOperValue = rdoCusOrderCrossBranch_Y.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);


            sContent = "结算时弹出购物券选择：" +
                (rdoGWQSelect_Y.Checked ? "启用" : "不启用");
            sOperValue = rdoGWQSelect_Y.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "前台移动支付必须一次付全款：" +
               (rdoOnceMobilePayAll_Y.Checked ? "启用" : "不启用");
            sOperValue = rdoOnceMobilePayAll_Y.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);


            sContent = "微订单营业员为空时取订单中会员营业员：" +
               (rdoWxOrderSaleMan_Y.Checked ? "启用" : "不启用");
            sOperValue = rdoWxOrderSaleMan_Y.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);


            sContent = "线上支付微订单退款允许退现金：" +
                (rdoWxRefundByRMB_Y.Checked ? "启用" : "不启用");
            sOperValue = rdoWxRefundByRMB_Y.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            // The four cash-deposit entries log the stored strings themselves: formatted amounts,
            // and the "0", "1" or "2" alert codes.
            sContent = "缴款金额低于实收金额的提示金额：" + jk_down_amt;
            sOperValue = jk_down_amt;
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);


            sContent = "缴款金额高于实收金额的提示金额：" + jk_up_amt;
            sOperValue = jk_up_amt;
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "缴款金额低于实收金额是否提示：" + jk_down_val;
            sOperValue = jk_down_val;
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "缴款金额高于实收金额是否提示：" + jk_up_val;
            sOperValue = jk_up_val;
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            sContent = "收银缴款允许负缴款录入：" +
                (rdoJKAmtFsY.Checked ? "启用" : "不启用");
            sOperValue = rdoJKAmtFsY.Checked ? "启用" : "不启用";
            // 保存操作记录到日志表中
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);


            // The HTML radio state is written as "1" or "0" in both branches, so the key is always
            // stored on save.
            if (ChangSalePriceY.Checked == true)
            {
                PubClass.SetSystemValue("ChangeSalePrice", "1");
            }
            else
            {
                PubClass.SetSystemValue("ChangeSalePrice", "0");
            }

            // 保存操作记录到日志表中
            sContent = "允许前台调价：" +
                (ChangSalePriceY.Checked ? "启用" : "不启用");
            sOperValue = ChangSalePriceY.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);


            if (TakeGoodsY.Checked == true)
            {
                PubClass.SetSystemValue("TakeGoods", "1");
            }
            else
            {
                PubClass.SetSystemValue("TakeGoods", "0");
            }

            // 保存操作记录到日志表中
            sContent = "允许前台制作分店要货单：" +
                (TakeGoodsY.Checked ? "启用" : "不启用");
            sOperValue = TakeGoodsY.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(sOperMode, sContent, sOperType, sOperValue, sTableName);

            // The server fields are stored only when at least one of the two features is on.
            // Otherwise the earlier ChangeSalePriceSN, SP, DBU, DBP and DBN values are left as
            // they were.
            if (TakeGoodsY.Checked == true || ChangSalePriceY.Checked == true)
            {
                PubClass.SetSystemValue("ChangeSalePriceSN", txtServerName.Value.Trim().ToString());
                PubClass.SetSystemValue("ChangeSalePriceSP", txtServerPort.Value.Trim().ToString());
                PubClass.SetSystemValue("ChangeSalePriceDBU", txtServerLoginName.Value.Trim().ToString());
                string sServerLoginPassword = txtServerLoginPassword.Value.Trim().ToString();
                // When the password box is empty, the password parsed from the connection string
                // is stored in its place.
                if (string.IsNullOrEmpty(sServerLoginPassword))
                {
                    sServerLoginPassword = GetConnectionPassword().Trim();
                }
                PubClass.SetSystemValue("ChangeSalePriceDBP", sServerLoginPassword);
                PubClass.SetSystemValue("ChangeSalePriceDBN", txtDbName.Value.Trim().ToString());
            }


            // Runs the client-side SetRadio function after the save, then tells the user that the
            // front-end POS must download the settings again before they take effect.
            RegisterJs("SetRadio();", this.Page);
            string message = "保存成功,示例eShop服装5 POS需要重新下载才能生效!";
            Alert(message, this.Page);
        }
        catch (Exception e)
        {
            // Shows the exception message after a fixed failure prefix. The page stays on the
            // submitted values.
            Alert("保存失败！\n" + e.Message, this.Page);
        }
    }

    /// <summary>
    /// Refuses to save when all six member search checkboxes are cleared, the same rule the
    /// checkbox handler enforces. Otherwise it saves all settings.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        if (!chkCardID.Checked && !chkCardNo.Checked && !chkMobile.Checked && !chkTel.Checked && !chkVipName.Checked && !chkVipZJM.Checked)
        {
            Alert("输入会员号允许查询范围 至少需选择其中一项！", this.Page);
            return;
        }

        SaveData();
    }

    /// <summary>
    /// Repeats GetData's reconciliation rule on postback for whichever button was clicked, the Y
    /// button or any other. Y locks the time pair to N and unlocks printing. Any other sender
    /// unlocks the time pair and locks printing to N.
    /// </summary>
    protected void RecAcctime_CheckedChanged(object sender, EventArgs e)
    {
        var rdoSender = sender as RadioButton;
        // Returns without changing anything when the sender is not a RadioButton.
        if (rdoSender != null)
        {
            //启用收银对账则不允许修改对账时间，允许对账后打印
            if (rdoSender.Equals(rdorRecAcctimeY))
            {
                rdoAccontTimeY.Enabled = false;
                rdoAccontTimeN.Enabled = false;
                
                rdoAccontTimeY.Checked = false;
                rdoAccontTimeN.Checked = true;

                // The print pair is unlocked but keeps whatever checked state it had, so the user
                // has to choose a value.
                rdoDZPrintY.Enabled = true;
                rdoDZPrintN.Enabled = true;
            }
            else
            {
                rdoAccontTimeY.Enabled = true;
                rdoAccontTimeN.Enabled = true;

                rdoDZPrintY.Enabled = false;
                rdoDZPrintN.Enabled = false;
                rdoDZPrintY.Checked = false;
                rdoDZPrintN.Checked = true;
            }

        }
    }

    /// <summary>
    /// Works on any CheckBox passed as sender. When the change leaves all six range boxes cleared,
    /// it shows a warning and flips the sender back, so at least one position stays on.
    /// </summary>
    protected void chkCardID_CheckedChanged(object sender, EventArgs e)
    {
        if (!chkCardID.Checked && !chkCardNo.Checked && !chkMobile.Checked && !chkTel.Checked && !chkVipName.Checked && !chkVipZJM.Checked)
        {
            Alert("输入会员号查询范围必须选中一项！", this.Page);
            CheckBox cbx = (CheckBox)sender;
            // The cast assumes the sender is a CheckBox. Flipping it back restores the box the
            // user just cleared.
            cbx.Checked = !cbx.Checked;
        }
    }


    /// <summary>
    /// Repeats GetData's return-by-sheet rule on postback. Turning it on forces the plan pair to N
    /// and locks it. Turning it off only unlocks the pair and leaves its current choice.
    /// </summary>
    protected void rdReturnBySheetY_CheckedChanged(object sender, EventArgs e)
    {
        if (rdReturnBySheetY.Checked)
        {
            rdRetPlanY.Checked = !rdReturnBySheetY.Checked;
            rdRetPlanN.Checked = !rdRetPlanY.Checked;
            rdRetPlanY.Enabled = rdRetPlanN.Enabled = false;
        }
        else
        {
            rdRetPlanY.Enabled = rdRetPlanN.Enabled = true;
        }
    }
    /// <summary>
    /// Locks the zero-stock tip pair while the Y button of the inverted stock sale pair is
    /// selected, and unlocks it otherwise. The checked state of the tip pair is not changed.
    /// </summary>
    protected void rdoStoteSaleY_CheckedChanged(object sender, EventArgs e)
    {
        if (rdoStoteSaleY.Checked)
        {
            rdoStoteTipY.Enabled = rdoStoteTipN.Enabled = false;
        }
        else
        {
            rdoStoteTipY.Enabled = rdoStoteTipN.Enabled = true;
        }
    }

}
