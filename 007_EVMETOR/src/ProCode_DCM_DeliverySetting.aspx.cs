/*
 * Backs a settings page for delivery and transfer rules, where each rule is stored as a string
 * system value and shown as a Yes/No pair of radio buttons. On the first request Show reads every
 * value through PubClass.GetSystemValue and checks one button of each pair. Save reads the buttons
 * back and writes each value with PubClass.SetSystemValue, passing most changes to
 * PubClass.GetOperLog. SetDefault overwrites a fixed group of keys and then calls Show so the
 * controls match what was written. The CheckedChanged handlers enable, disable or preset dependent
 * pairs, and Show applies the same enabling rules, so both paths shape what Save later reads.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class ProCode_DCM_DeliverySetting : BasePage
{
    /// <summary>
    /// Handles every request; the page's controls are its only state between requests.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Show runs only on the first request. On a postback the controls already hold what the
        // user chose, and reloading them here would replace those choices before Save reads them.
        if (!IsPostBack)
        {
            Show();
        }
        PubClass.GetSystemValue("TradeVersions");
        // Registered on every request, postbacks included, so the client-side layout call runs
        // after each round trip.
        RegisterJs("SetDivHegith(0, '', 'divQuery',50);", this.Page); 
    }

    /// <summary>
    /// Save button handler; all the work happens in Save.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        Save();
    }
   
    /// <summary>
    /// Restore-defaults button handler; SetDefault both writes the values and refreshes the
    /// controls.
    /// </summary>
    protected void btnDefault_Click(object sender, EventArgs e)
    {
        SetDefault();
    }
    /// <summary>
    /// 显示
    /// </summary>
    public void Show()
    {
        // An exception anywhere in the reads below jumps straight to the catch. Controls set
        // before the failure keep their new state, later ones keep their markup state, and the
        // user sees an alert instead of an error page.
        try
        {
            string value = "";
            // Only the exact string "1" shows the tranOutType control; "0", an empty string or any
            // other value hides it.
            if (PubClass.GetSystemValue("tranOutType").Equals("1"))
            {
                tranOutType.Visible = true;
            }
            else
            {
                tranOutType.Visible = false;
            }

            //分店间直调必须经过总部审批
            if (PubClass.GetSystemValue("trans_appr_hq").Equals("0"))
            {
                // Each pair sets both buttons explicitly, so exactly one of the two ends up
                // checked no matter which one the markup checks by default.
                this.rdoExchangeBrachN.Checked = true;
                this.rdoExchangeBrachY.Checked = false;
            }
            else
            {
                this.rdoExchangeBrachY.Checked = true;
                this.rdoExchangeBrachN.Checked = false;
            }

            //分店间直调必须经过区域经理审批
            if (PubClass.GetSystemValue("trans_appr_area").Equals("0"))
            {
                this.rdoExchangeAreaN.Checked = true;
                this.rdoExchangeAreaY.Checked = false;
            }
            else
            {
                this.rdoExchangeAreaY.Checked = true;
                this.rdoExchangeAreaN.Checked = false;
            }

            //直调出库单价格提醒
            if (PubClass.GetSystemValue("do_order_show_warn", "0").Equals("0"))
            {
                this.rdoDOOrderShowWarnN.Checked = true;
                this.rdoDOOrderShowWarnY.Checked = false;
            }
            else
            {
                this.rdoDOOrderShowWarnY.Checked = true;
                this.rdoDOOrderShowWarnN.Checked = false;
            }

            //正品转试用品申请必须经过总部审核
            if (PubClass.GetSystemValue("saleToTry_appr_hq", "0").Equals("0"))
            {
                this.rdoSaleToTryByHQN.Checked = true;
                this.rdoSaleToTryByHQY.Checked = false;
            }
            else
            {
                this.rdoSaleToTryByHQY.Checked = true;
                this.rdoSaleToTryByHQN.Checked = false;
            }

            //启用单据限制调拨
            if (PubClass.GetSystemValue("trans_sheet_app", "0").Equals("0"))
            {
                // The test is on "0": "0" selects No and any other value selects Yes. Keys tested
                // against "1", such as trans_out_by_sheet below, do the opposite. An unexpected
                // stored "2" therefore shows Yes here but No there.
                this.rdoExchangeOneN.Checked = true;
                this.rdoExchangeOneY.Checked = false;
            }
            else
            {
                this.rdoExchangeOneY.Checked = true;
                this.rdoExchangeOneN.Checked = false;
            }

            //直调出库必须按单出库
            if (PubClass.GetSystemValue("trans_out_by_sheet", "0").Equals("1"))
            {
                // With sheet-based outbound on, its two dependent pairs (original-quantity rule
                // rdoExchange2 and mode rdoTranOutType) are enabled. With it off they are
                // disabled, matching what rdoTranOutBySheet_CheckedChanged does when the user
                // toggles it.
                this.rdoTranOutBySheetY.Checked = true;
                this.rdoTranOutBySheetN.Checked = false;
                this.rdoExchange2Y.Enabled = true;
                this.rdoExchange2N.Enabled = true;
                this.rdoTranOutType1.Enabled = true;
                this.rdoTranOutType2.Enabled = true;
            }
            else
            {
                this.rdoTranOutBySheetY.Checked = false;
                this.rdoTranOutBySheetN.Checked = true;
                this.rdoExchange2Y.Enabled = false;
                this.rdoExchange2N.Enabled = false;
                this.rdoTranOutType1.Enabled = false;
                this.rdoTranOutType2.Enabled = false;
            }

            //直调出库必须按原单数量出库
            if (PubClass.GetSystemValue("trans_out_by_send", "0").Equals("1"))
            {
                // The dependent pair still shows its stored value even when the block above has
                // disabled it.
                this.rdoExchange2Y.Checked = true;
                this.rdoExchange2N.Checked = false;
            }
            else
            {
                this.rdoExchange2Y.Checked = false;
                this.rdoExchange2N.Checked = true;
            }

            //直调出库按单出库模式
            if (PubClass.GetSystemValue("trans_out_type", "0").Equals("1"))
            {
                // Only "1" selects rdoTranOutType1; Save writes "1" for that button and "0" for
                // the other, so this mapping round-trips.
                this.rdoTranOutType1.Checked = true;
                this.rdoTranOutType2.Checked = false;
            }
            else
            {
                this.rdoTranOutType1.Checked = false;
                this.rdoTranOutType2.Checked = true;
            }


            //直调入库必须按单收货
            if (PubClass.GetSystemValue("trans_in_by_sheet", "0").Equals("1"))
            {
                this.rdoTranInBySheetY.Checked = true;
                this.rdoTranInBySheetN.Checked = false;
                // Same enabling rule as the outbound block: the receive-by-outbound-quantity pair
                // rdoExchange1 is usable only while receive-by-sheet is on.
                this.rdoExchange1Y.Enabled = true;
                this.rdoExchange1N.Enabled = true;
            }
            else
            {
                this.rdoTranInBySheetY.Checked = false;
                this.rdoTranInBySheetN.Checked = true;
                this.rdoExchange1Y.Enabled = false;
                this.rdoExchange1N.Enabled = false;
            }

            //直调收货必须按直调出库数量收货
            if (PubClass.GetSystemValue("trans_in_by_send", "0").Equals("1"))
            {
                this.rdoExchange1Y.Checked = true;
                this.rdoExchange1N.Checked = false;
            }
            else
            {
                this.rdoExchange1Y.Checked = false;
                this.rdoExchange1N.Checked = true;
            }

            //启用总部出入库调货
            if (PubClass.GetSystemValue("dcm_in_out", "0").Equals("0"))
            {
                this.rdoDcmInOutN.Checked = true;
                this.rdoDcmInOutY.Checked = false;
            }
            else
            {
                this.rdoDcmInOutY.Checked = true;
                this.rdoDcmInOutN.Checked = false;
            }
            //总部直接快速调货
            if (PubClass.GetSystemValue("dcm_fast_in", "0").Equals("0"))
            {
                this.rdoDcmFastInN.Checked = true;
                this.rdoDcmFastInY.Checked = false;
            }
            else
            {
                this.rdoDcmFastInN.Checked = false;
                this.rdoDcmFastInY.Checked = true;
            }
            

            //直调入库上限控制
            value = PubClass.GetSystemValue("stockage_bound_in", "0");
            // Three-state value. "1" checks the master Yes and sub-option Y1, and "2" checks Yes
            // and Y2. Anything else checks No and disables both sub-options. For example, a stored
            // "2" checks rdoStockageBoundIN_Y and rdoStockageBoundIN_Y2. In the "1" and "2" cases
            // the sub-options are not re-enabled here, so they keep whatever enabled state the
            // markup gives them.
            if (value.Equals("1"))
            {
                this.rdoStockageBoundIN_Y.Checked = true;
                this.rdoStockageBoundIN_Y1.Checked = true;
            }
            else if (value.Equals("2"))
            {
                this.rdoStockageBoundIN_Y.Checked = true;
                this.rdoStockageBoundIN_Y2.Checked = true;
            }
            else
            {
                this.rdoStockageBoundIN_N.Checked = true;
                this.rdoStockageBoundIN_Y1.Enabled = false;
                this.rdoStockageBoundIN_Y2.Enabled = false;
            }

            //直调出库下限控制
            value = PubClass.GetSystemValue("stockage_bound_out", "0");
            // Same three-state mapping as the inbound bound above, applied to the outbound
            // lower-bound controls.
            if (value.Equals("1"))
            {
                this.rdoStockageBoundOut_Y.Checked = true;
                this.rdoStockageBoundOut_Y1.Checked = true;
            }
            else if (value.Equals("2"))
            {
                this.rdoStockageBoundOut_Y.Checked = true;
                this.rdoStockageBoundOut_Y2.Checked = true;
            }
            else
            {
                this.rdoStockageBoundOut_N.Checked = true;
                this.rdoStockageBoundOut_Y1.Enabled = false;
                this.rdoStockageBoundOut_Y2.Enabled = false;
            }
            //哑单门店要货单只可以引用一次
            if (PubClass.GetSystemValue("dy_sheet_one", "0").Equals("1"))
            {
                this.rdoDySheetOneY.Checked = true;
                this.rdoDySheetOneN.Checked = false;
            }
            else
            {
                this.rdoDySheetOneY.Checked = false;
                this.rdoDySheetOneN.Checked = true;
            }
            //允许修改单据价格
            if (PubClass.GetSystemValue("change_dysheet_price", "0").Equals("1"))
            {
                this.rdoChangeDySheetPriceY.Checked = true;
                this.rdoChangeDySheetPriceN.Checked = false;
            }
            else
            {
                this.rdoChangeDySheetPriceY.Checked = false;
                this.rdoChangeDySheetPriceN.Checked = true;
            }
            //价格为0消息提示
            if (PubClass.GetSystemValue("no_price_warming", "1").Equals("1"))
            {
                this.rdoNoPriceWarmingY.Checked = true;
                this.rdoNoPriceWarmingN.Checked = false;
            }
            else
            {
                this.rdoNoPriceWarmingN.Checked = true;
                this.rdoNoPriceWarmingY.Checked = false;
            }
            //直调收货产生调拨差异单
            if (PubClass.GetSystemValue("di_difference", "0").Equals("1"))
            {
                this.rdoDIDifferenceY.Checked = true;
                this.rdoDIDifferenceN.Checked = false;
            }
            else
            {
                this.rdoDIDifferenceN.Checked = true;
                this.rdoDIDifferenceY.Checked = false;
            }
            //出库审核强制处理
            if (PubClass.GetSystemValue("do_check", "0").Equals("1"))
            {
                this.rdoDoCheckY.Checked = true;
                this.rdoDoCheckN.Checked = false;
            }
            else
            {
                this.rdoDoCheckN.Checked = true;
                this.rdoDoCheckY.Checked = false;
            }
            //显示门店库存
            if (PubClass.GetSystemValue("my_stock_display", "0").Equals("0"))
            {
                this.rdoMyStockDisplayN.Checked = true;
                this.rdoMyStockDisplayY.Checked = false;
            }
            else
            {
                this.rdoMyStockDisplayY.Checked = true;
                this.rdoMyStockDisplayN.Checked = false;
            }
            //显示其他门店库存
            if (PubClass.GetSystemValue("other_stock_display", "0").Equals("0"))
            {
                this.rdoOtherStockDisplayN.Checked = true;
                this.rdoOtherStockDisplayY.Checked = false;
            }
            else
            {
                this.rdoOtherStockDisplayY.Checked = true;
                this.rdoOtherStockDisplayN.Checked = false;
            }             

            //调拨时只显示当前区域门店
            if (PubClass.GetSystemValue("only_show_areabranch", "0").Equals("1"))
            {
                this.rdoDeliveryOnlyAreaBranchY.Checked = true;
                this.rdoDeliveryOnlyAreaBranchN.Checked = false;
            }
            else
            {
                this.rdoDeliveryOnlyAreaBranchN.Checked = true;
                this.rdoDeliveryOnlyAreaBranchY.Checked = false;
            }

            //分店要货单显示可订货数量
            if (PubClass.GetSystemValue("DYqty", "0").Equals("1"))
            {
                this.rdoDYqtyY.Checked = true;
                this.rdoDYqtyN.Checked = false;
            }
            else
            {
                this.rdoDYqtyN.Checked = true;
                this.rdoDYqtyY.Checked = false;
            }

            //总部停购的商品，门店商否要货
            if (PubClass.GetSystemValue("nallow_stopbuying", "0").Equals("1"))
            {
                this.rdoNotAllowStopBuyingItemY.Checked = true;
                this.rdoNotAllowStopBuyingItemN.Checked = false;
            }
            else
            {
                this.rdoNotAllowStopBuyingItemY.Checked = false;
                this.rdoNotAllowStopBuyingItemN.Checked = true;
            }
            //直调出库，库存不足，是否仍允许提交申请
            if (PubClass.GetSystemValue("do_stock_num", "0").Equals("1"))
            {
                this.rdoStockNumY.Checked = true;
                this.rdoStockNumN.Checked = false;
            }
            else
            {
                this.rdoStockNumY.Checked = false;
                this.rdoStockNumN.Checked = true;
            }

            //自动关闭单据天数
            this.txtStopDays.Text = PubClass.GetSystemValue("do_stop_days", "7");
        }
        catch
        {
            // Registered under the key "SHOWd". The last argument is false because the string
            // already carries its own script tags.
            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOWd", "<script>alert('数据展示出错!');</script>", false);
        }
    
    }

    /// <summary>
    /// 保存
    /// </summary>
    public void Save()
    {
        // Settings are written one after another, each followed by its log call. If a call throws
        // partway through, keys written earlier stay written, later ones keep their old values,
        // and only the failure alert is shown.
        try
        {
            // Arguments for every GetOperLog call below. modifyField, operType and tableName stay
            // the same for all entries, while remarks and description are rebuilt for each
            // setting.
            string modifyField = "配送设置";
            string remarks = "";
            string operType = "U";
            string description = "";
            string tableName = "t_sys_system";
            //分店间直调必须经过总部审批
            if (this.rdoExchangeBrachN.Checked)
            {
                // Pairs handled with if/else-if write nothing when neither button is checked, so
                // the stored value stays as it was. Pairs handled with if/else, such as
                // trans_out_by_sheet below, always write and store "0" whenever Yes is unchecked.
                PubClass.SetSystemValue("trans_appr_hq", "0");              
            }
            else if (this.rdoExchangeBrachY.Checked)
            {
                PubClass.SetSystemValue("trans_appr_hq", "1");            
            }
            // remarks is the setting's label plus its state; description repeats only the state
            // word.
            remarks = "分店间直调必须经过总部审批：" + (this.rdoExchangeBrachN.Checked ? "不启用" : "启用");
            description = this.rdoExchangeBrachN.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(modifyField, remarks, operType, description, tableName);

            //正品转试用品申请必须经过总部审核
            if (this.rdoSaleToTryByHQN.Checked)
            {
                PubClass.SetSystemValue("saleToTry_appr_hq", "0");
            }
            else if (this.rdoSaleToTryByHQY.Checked)
            {
                PubClass.SetSystemValue("saleToTry_appr_hq", "1");
            }
            remarks = "正品转试用品申请必须经过总部审核：" + (this.rdoSaleToTryByHQN.Checked ? "不启用" : "启用");
            description = this.rdoSaleToTryByHQN.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(modifyField, remarks, operType, description, tableName);

            //分店间直调必须经过区域经理审核
            if (this.rdoExchangeAreaN.Checked)
            {
                PubClass.SetSystemValue("trans_appr_area", "0");            
            }
            else if (this.rdoExchangeAreaY.Checked)
            {
                PubClass.SetSystemValue("trans_appr_area", "1");
            }
            remarks = "分店间直调必须经过区域经理审批：" + (this.rdoExchangeAreaN.Checked ? "不启用" : "启用");
            description = this.rdoExchangeAreaN.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(modifyField, remarks, operType, description, tableName);

            //直调出库单价格提示
            if (this.rdoDOOrderShowWarnN.Checked)
            {
                PubClass.SetSystemValue("do_order_show_warn", "0");
            }
            else if (this.rdoDOOrderShowWarnY.Checked)
            {
                PubClass.SetSystemValue("do_order_show_warn", "1");
            }
            remarks = "直调出库单价格提醒：" + (this.rdoDOOrderShowWarnN.Checked ? "不启用" : "启用");
            description = this.rdoDOOrderShowWarnN.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(modifyField, remarks, operType, description, tableName);

            //直调单据限制调拨
            if (this.rdoExchangeOneN.Checked)
            {
                PubClass.SetSystemValue("trans_sheet_app", "0");             
            }
            else if (this.rdoExchangeOneY.Checked)
            {
                PubClass.SetSystemValue("trans_sheet_app", "1");
            }
            remarks = "直调出库单只可引用一次：" + (this.rdoExchangeOneN.Checked ? "不启用" : "启用");
            description = this.rdoExchangeOneN.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(modifyField, remarks, operType, description, tableName);

            //直调出库必须按单出库
            if (this.rdoTranOutBySheetY.Checked)
            {
                // Always writes: any state other than Yes checked stores "0", even when the
                // buttons are disabled.
                PubClass.SetSystemValue("trans_out_by_sheet", "1");                
            }
            else
            {
                PubClass.SetSystemValue("trans_out_by_sheet", "0");   
            }
            remarks = "直调出库必须按单出库：" + (this.rdoTranOutBySheetY.Checked ? "启用" : "不启用");
            description = this.rdoTranOutBySheetY.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(modifyField, remarks, operType, description, tableName);

            //直调出库必须按原单数量出库
            if (this.rdoExchange2Y.Checked)
            {
                // Uses the same if/else form, so a disabled rdoExchange2 pair still writes the
                // value its Yes button currently holds.
                PubClass.SetSystemValue("trans_out_by_send", "1");
            }
            else
            {
                PubClass.SetSystemValue("trans_out_by_send", "0");
            }
            remarks = "直调出库必须按原单数量出库：" + (this.rdoExchange2Y.Checked ? "启用" : "不启用");
            description = this.rdoExchange2Y.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(modifyField, remarks, operType, description, tableName);

            //直调出库按单出库模式
            if (this.rdoTranOutType1.Checked)
            {
                // The log records the mode by name (主动式 for rdoTranOutType1, 被动式 otherwise)
                // instead of the Enabled/Disabled wording used elsewhere.
                PubClass.SetSystemValue("trans_out_type", "1");
            }
            else
            {
                PubClass.SetSystemValue("trans_out_type", "0");
            }
            remarks = "直调出库按单出库模式：" + (this.rdoTranOutType1.Checked ? "主动式" : "被动式");
            description = this.rdoTranOutType1.Checked ? "主动式" : "被动式";
            PubClass.GetOperLog(modifyField, remarks, operType, description, tableName);

            //直调入库必须按单收货
            if (this.rdoTranInBySheetY.Checked)
            {
                PubClass.SetSystemValue("trans_in_by_sheet", "1");    
            }
            else
            {
                PubClass.SetSystemValue("trans_in_by_sheet", "0");
            }
            remarks = "直调收货必须按单收货：" + (this.rdoTranInBySheetY.Checked ? "启用" : "不启用");
            description = this.rdoTranInBySheetY.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(modifyField, remarks, operType, description, tableName);

            //直调收货必须按出库数量收货
            if (this.rdoExchange1N.Checked)
            {
                // Tests No first, so with neither button checked trans_in_by_send is left
                // unchanged.
                PubClass.SetSystemValue("trans_in_by_send", "0");               
            }
            else if (this.rdoExchange1Y.Checked)
            {
                PubClass.SetSystemValue("trans_in_by_send", "1");                
            }
            remarks = "直调收货必须按直调出库数量收货：" + (this.rdoExchange1N.Checked ? "不启用" : "启用");
            description = this.rdoExchange1N.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(modifyField, remarks, operType, description, tableName);

            //启用总部出入库调货
            if (this.rdoDcmInOutN.Checked)
            {
                PubClass.SetSystemValue("dcm_in_out", "0");
            }
            else if (this.rdoDcmInOutY.Checked)
            {
                PubClass.SetSystemValue("dcm_in_out", "1");
            }
            remarks = "总部可直接为门店完成出入库调货：" + (this.rdoDcmInOutN.Checked ? "不启用" : "启用");
            description = this.rdoDcmInOutN.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(modifyField, remarks, operType, description, tableName);
            //启用总部直接调货
            if (this.rdoDcmFastInN.Checked)
            {
                PubClass.SetSystemValue("dcm_fast_in", "0");
            }
            else if (this.rdoDcmFastInY.Checked)
            {
                PubClass.SetSystemValue("dcm_fast_in", "1");
            }
            remarks = "总部直接快速调货：" + (this.rdoDcmFastInN.Checked ? "不启用" : "启用");
            description = this.rdoDcmFastInN.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(modifyField, remarks, operType, description, tableName);

            //直调入库上限控制
            if (this.rdoStockageBoundIN_Y.Checked)
            {
                // Inverse of Show's mapping: Yes with Y1 stores "1", and Yes without Y1 stores
                // "2". No stores "0". Because "2" is chosen whenever Y1 is unchecked, Yes with
                // neither sub-option selected also saves "2".
                if (this.rdoStockageBoundIN_Y1.Checked)
                {
                    PubClass.SetSystemValue("stockage_bound_in", "1");
                }
                else
                {
                    PubClass.SetSystemValue("stockage_bound_in", "2");
                }
            }
            else
            {
                PubClass.SetSystemValue("stockage_bound_in", "0");
            }
            // The log records only whether the bound is on, not whether sub-option "1" or "2" was
            // saved.
            remarks = "直调入库上限控制：" + (this.rdoStockageBoundIN_Y.Checked ? "启用" : "不启用");
            description = this.rdoStockageBoundIN_Y.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(modifyField, remarks, operType, description, tableName);
            //直调出库下限控制
            if (this.rdoStockageBoundOut_Y.Checked)
            {
                // Same three-way mapping for the outbound lower bound.
                if (this.rdoStockageBoundOut_Y1.Checked)
                {
                    PubClass.SetSystemValue("stockage_bound_out", "1");
                }
                else
                {
                    PubClass.SetSystemValue("stockage_bound_out", "2");
                }
            }
            else
            {
                PubClass.SetSystemValue("stockage_bound_out", "0");
            }
            remarks = "直调出库下限控制：" + (this.rdoStockageBoundOut_Y.Checked ? "启用" : "不启用");
            description = this.rdoStockageBoundOut_Y.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(modifyField, remarks, operType, description, tableName);
            //门店要货单只可以引用一次
            if (this.rdoDySheetOneY.Checked)
            {
                // Stores "1" only when Yes is checked, matching Show's "1" test for dy_sheet_one.
                PubClass.SetSystemValue("dy_sheet_one", "1");
            }
            else
            {
                PubClass.SetSystemValue("dy_sheet_one", "0");
            }
            remarks = "门店要货单只可以引用一次：" + (this.rdoDySheetOneY.Checked ? "启用" : "不启用");
            description = this.rdoDySheetOneY.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(modifyField, remarks, operType, description, tableName);
            //允许修改单据价格
            if (this.rdoChangeDySheetPriceY.Checked)
            {
                // Same if/else form: change_dysheet_price becomes "1" only when Yes is checked.
                PubClass.SetSystemValue("change_dysheet_price", "1");
            }
            else
            {
                PubClass.SetSystemValue("change_dysheet_price", "0");
            }
            remarks = "要货申请单明细价格不能修改：" + (this.rdoChangeDySheetPriceY.Checked ? "启用" : "不启用");
            description = this.rdoChangeDySheetPriceY.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(modifyField, remarks, operType, description, tableName);
            //价格为0消息提示
            if (this.rdoNoPriceWarmingY.Checked)
            {
                // Stores "1" only when Yes is checked; Show reads this key with "1" as its second
                // argument.
                PubClass.SetSystemValue("no_price_warming", "1");
            }
            else
            {
                PubClass.SetSystemValue("no_price_warming", "0");
            }
            remarks = "直调出库单价格为0时消息提示：" + (this.rdoNoPriceWarmingY.Checked ? "启用" : "不启用");
            description = this.rdoNoPriceWarmingY.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(modifyField, remarks, operType, description, tableName);
            //显示门店库存
            if (this.rdoMyStockDisplayY.Checked)
            {
                // These two display keys are written the same way, and Show tests both against
                // "0".
                PubClass.SetSystemValue("my_stock_display", "1");
            }
            else
            {
                PubClass.SetSystemValue("my_stock_display", "0");
            }
            remarks = "分店要货单、直调出库单显示库存信息：" + (this.rdoMyStockDisplayY.Checked ? "启用" : "不启用");
            description = this.rdoMyStockDisplayY.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(modifyField, remarks, operType, description, tableName);
            //显示其他门店库存
            if (this.rdoOtherStockDisplayY.Checked)
            {
                PubClass.SetSystemValue("other_stock_display", "1");
            }
            else
            {
                PubClass.SetSystemValue("other_stock_display", "0");
            }
            remarks = "分店要货单、直调出库单显示库存信息：" + (this.rdoOtherStockDisplayY.Checked ? "启用" : "不启用");
            description = this.rdoOtherStockDisplayY.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(modifyField, remarks, operType, description, tableName);
            //直调收货产生调拨差异单
            if (this.rdoDIDifferenceY.Checked)
            {
                // di_difference and do_check are written back to back; the log entry that follows
                // both writes describes only di_difference.
                PubClass.SetSystemValue("di_difference", "1");
            }
            else
            {
                PubClass.SetSystemValue("di_difference", "0");
            }

            //出库审核强制处理
            if (this.rdoDoCheckY.Checked)
            {
                PubClass.SetSystemValue("do_check", "1");
            }
            else
            {
                PubClass.SetSystemValue("do_check", "0");
            }
            remarks = "直调收货产生调拨差异单：" + (this.rdoDIDifferenceY.Checked ? "启用" : "不启用");
            description = this.rdoDIDifferenceY.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(modifyField, remarks, operType, description, tableName);
            //调拨时只显示当前区域门店
            if (this.rdoDeliveryOnlyAreaBranchY.Checked)
            {
                // The log text says the setting covers requisition sheets and inter-branch
                // transfer requests.
                PubClass.SetSystemValue("only_show_areabranch", "1");
            }
            else
            {
                PubClass.SetSystemValue("only_show_areabranch", "0");
            }
            remarks = "调拨时只显示当前区域门店（要货单和店间直调申请单）：" + (this.rdoDeliveryOnlyAreaBranchY.Checked ? "启用" : "不启用");
            description = this.rdoDeliveryOnlyAreaBranchY.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(modifyField, remarks, operType, description, tableName);

            //分店要货单显示可订货数量
            if (this.rdoDYqtyY.Checked)
            {
                // Written as the key "DYqty", the same spelling Show reads.
                PubClass.SetSystemValue("DYqty", "1");
            }
            else
            {
                PubClass.SetSystemValue("DYqty", "0");
            }
            remarks = "分店要货单显示可订货数量：" + (this.rdoDYqtyY.Checked ? "启用" : "不启用");
            description = this.rdoDYqtyY.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(modifyField, remarks, operType, description, tableName);

            //总部停购的商品，门店不允许要货
            if (this.rdoNotAllowStopBuyingItemY.Checked)
            {
                // Written as "nallow_stopbuying", the key Show reads, with the same "1"/"0"
                // mapping.
                PubClass.SetSystemValue("nallow_stopbuying", "1");
            }
            else
            {
                PubClass.SetSystemValue("nallow_stopbuying", "0");
            }
            remarks = "总部停购的商品，门店不允许要货：" + (this.rdoNotAllowStopBuyingItemY.Checked ? "启用" : "不启用");
            description = this.rdoNotAllowStopBuyingItemY.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(modifyField, remarks, operType, description, tableName);
            //直调出库，库存不足时不允许审核
            if (this.rdoStockNumY.Checked)
            {
                // Stores "1" when Yes is checked; the log text describes this as blocking approval
                // of outbound sheets when stock is short.
                PubClass.SetSystemValue("do_stock_num", "1");
            }
            else
            {
                PubClass.SetSystemValue("do_stock_num", "0");
            }
            remarks = "直调出库，库存不足时不允许审核：" + (this.rdoStockNumY.Checked ? "启用" : "不启用");
            description = this.rdoStockNumY.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(modifyField, remarks, operType, description, tableName);
            //自动关闭单据天数
            if (string.IsNullOrEmpty(this.txtStopDays.Text))
            {
                PubClass.SetSystemValue("do_stop_days", "7"); 
            }
            else
            {
                PubClass.SetSystemValue("do_stop_days", this.txtStopDays.Text.Trim()); 
            }
            // Reached only if every write and log call above returned without throwing.
            Alert("保存成功！", this.Page);
        }
        catch
        {
            Alert("保存失败！", this.Page);
        }
    }

    /// <summary>
    /// 设置默认值
    /// </summary>
    public void SetDefault()
    {
        // Writes ten fixed keys. Every other key, including do_stop_days and the stock-bound
        // settings, keeps its current value. One key written here, branch_scheme_price, is not one
        // that Show reads.
        try
        {
            //重置默认值
            //===========调拨配送================
            //分店间调拨需要总部审核
            PubClass.SetSystemValue("trans_appr_hq", "1");
            //分店间调拨需要区域审核
            PubClass.SetSystemValue("trans_appr_area", "1");
            //启用单据生成直调
            PubClass.SetSystemValue("trans_sheet_app", "0");
            //启用按直调出库数量收货
            PubClass.SetSystemValue("trans_in_by_send", "1");
            //启用总部出入库调货
            PubClass.SetSystemValue("dcm_in_out", "0");
            //启用总部直接调货
            PubClass.SetSystemValue("dcm_fast_in", "0");

            //按分店方案进行调入调出
            PubClass.SetSystemValue("branch_scheme_price", "1");
            //价格为0消息提示
            PubClass.SetSystemValue("no_price_warming", "1"); 
            //直调收货产生调拨差异单
            PubClass.SetSystemValue("di_difference", "0");

            //调拨时只显示当前区域门店
            PubClass.SetSystemValue("only_show_areabranch", "0");
            // Needed because Page_Load skips Show on postbacks; without this call the controls
            // would still show the values from before the reset.
            Show();
            // Registers a client call to SheetSettingLog under the key "sheetLog" for this
            // response.
            RegisterJs2("sheetLog", "SheetSettingLog()", this.Page);
            Alert("还原默认成功！", this.Page);
        }
        catch (Exception err)
        {
            // Unlike Save's failure alert, this one appends the exception message after a line
            // break.
            Alert("还原默认失败！\n" + err.Message, this.Page);
        }

    }

    /// <summary>
    /// When the sheet-limit option is set to Yes while receive-by-sheet is also Yes, the
    /// receive-by-outbound-quantity pair is forced to Yes. In any other combination the pair is
    /// left as it was.
    /// </summary>
    protected void rdoExchangeOneY_CheckedChanged(object sender, EventArgs e)
    {
        if (this.rdoExchangeOneY.Checked && this.rdoTranInBySheetY.Checked)
        {
            this.rdoExchange1Y.Checked = true;
            this.rdoExchange1N.Checked = false;
        }
    }

    /// <summary>
    /// Mirror of the handler above. Only when both the sheet-limit option and receive-by-sheet are
    /// No is rdoExchange1 forced to No.
    /// </summary>
    protected void rdoExchangeOneN_CheckedChanged(object sender, EventArgs e)
    {
        if (this.rdoExchangeOneN.Checked && this.rdoTranInBySheetN.Checked)
        {
            this.rdoExchange1N.Checked = true;
            this.rdoExchange1Y.Checked = false;
        }
    }

    /// <summary>
    /// Turning sheet-based outbound on enables its dependents and presets the quantity rule to Yes.
    /// Turning it off disables them and sets the rule to No, which is the value Save then stores.
    /// The mode pair rdoTranOutType is enabled or disabled but its checked button is left alone.
    /// </summary>
    protected void rdoTranOutBySheet_CheckedChanged(object sender, EventArgs e)
    {
        if (this.rdoTranOutBySheetY.Checked)
        {
            this.rdoExchange2Y.Enabled = true;
            this.rdoExchange2N.Enabled = true;
            this.rdoExchange2Y.Checked = true;
            this.rdoExchange2N.Checked = false;
            this.rdoTranOutType1.Enabled = true;
            this.rdoTranOutType2.Enabled = true;
        }
        else
        {
            this.rdoExchange2Y.Enabled = false;
            this.rdoExchange2N.Enabled = false;
            this.rdoExchange2Y.Checked = false;
            this.rdoExchange2N.Checked = true;
            this.rdoTranOutType1.Enabled = false;
            this.rdoTranOutType2.Enabled = false;
        }
    }

    /// <summary>
    /// Same pattern for receive-by-sheet: on enables rdoExchange1 and presets it to Yes, off
    /// disables it and forces No.
    /// </summary>
    protected void rdoTranInBySheet_CheckedChanged(object sender, EventArgs e)
    {
        if (this.rdoTranInBySheetY.Checked)
        {
            this.rdoExchange1Y.Enabled = true;
            this.rdoExchange1N.Enabled = true;
            this.rdoExchange1Y.Checked = true;
            this.rdoExchange1N.Checked = false;
        }
        else
        {
            this.rdoExchange1Y.Enabled = false;
            this.rdoExchange1N.Enabled = false;
            this.rdoExchange1Y.Checked = false;
            this.rdoExchange1N.Checked = true;
        }
    }
    /// <summary>
    /// Only the enabled state of the sub-options changes; which one is checked stays the same. If
    /// Yes is chosen after both were unchecked, Save still stores "2" because it tests only Y1.
    /// </summary>
    protected void rdoStockageBoundIn_CheckedChanged(object sender, EventArgs e)
    {
        if (this.rdoStockageBoundIN_Y.Checked)
        {
            this.rdoStockageBoundIN_Y1.Enabled = true;
            this.rdoStockageBoundIN_Y2.Enabled = true;
        }
        else
        {
            this.rdoStockageBoundIN_Y1.Enabled = false;
            this.rdoStockageBoundIN_Y2.Enabled = false;
        }
    }
    /// <summary>
    /// Same enabling rule for the outbound lower-bound sub-options; Save's "1"/"2" choice likewise
    /// depends only on Y1.
    /// </summary>
    protected void rdoStockageBoundOut_CheckedChanged(object sender, EventArgs e)
    {
        if (this.rdoStockageBoundOut_Y.Checked)
        {
            this.rdoStockageBoundOut_Y1.Enabled = true;
            this.rdoStockageBoundOut_Y2.Enabled = true;
        }
        else
        {
            this.rdoStockageBoundOut_Y1.Enabled = false;
            this.rdoStockageBoundOut_Y2.Enabled = false;
        }
    }
}
