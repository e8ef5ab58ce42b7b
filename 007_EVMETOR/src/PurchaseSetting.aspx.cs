/*
 * Loads, edits and stores purchasing options kept as string key/value pairs, read through
 * PubClass.GetSystemValue and written through SetSystemValue. On the first request Page_Load calls
 * Show and SaveCheck. Show turns each stored value into a checked Yes/No radio pair or a text box,
 * and SaveCheck attaches browser-side onblur checks. The save button reads the controls back in
 * Save, writes each key, logs most changes through PubClass.GetOperLog, then calls Show so the
 * form reflects what was stored. The default button writes fixed values and reloads the same way.
 * The supplier-code rule is packed into one slash-separated string, and ShowEnable1 and
 * ShowUnEnable1 toggle its inputs.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Cryptography;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ESHOP5.PublicComponent;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.Common;

/// <summary>
///采购参数设置：加载、保存及还原默认
/// </summary>
public partial class ProCode_Pur_PurchaseSetting : BasePage
{
    /// <summary>
    /// Show and SaveCheck run only on the first request. On postbacks the controls keep their
    /// posted state, so handlers such as btnSave_Click read the user's edits rather than the stored
    /// values.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Show();
            SaveCheck();
        }
        // Registered on every request, postbacks included, so the client-side height adjustment
        // runs again after each round trip.
        RegisterJs("SetDivHegith(2, '', 'divQuery',50);SetDivTreeHeightIn5();", Page);
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        // Page_Load attaches the onblur checks only on the first request, so this call re-attaches
        // them on the save postback before Save runs.
        SaveCheck();
        Save();
    }
    protected void btnDefault_Click(object sender, EventArgs e)
    {
        // SetDefault writes the fixed values and then reloads the form itself through Show.
        SetDefault();
    }


    /// <summary>
    /// 供应商编码自动生成规则启用选择事件
    /// </summary>
    protected void rdoSupNoY_CheckedChanged(object sender, EventArgs e)
    {
        // Unlocks the rule inputs. Which prefix box becomes editable follows the current ddlPris
        // value.
        ShowEnable1();
    }


    /// <summary>
    /// 供应商编码自动生成规则不启用选择事件
    /// </summary>
    protected void rdoSupNoN_CheckedChanged(object sender, EventArgs e)
    {
        // Locks every rule input. The stored rule is not changed until Save runs.
        ShowUnEnable1();
    }


    /// <summary>
    /// 类型下拉值改变事件
    /// </summary>
    protected void ddlPris_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Value "0" shows the divSub2 fixed-prefix box, matching the gd rule that Show and Save
        // tie to index 0. Any other value shows divSub1, the area-prefix digit box of the cls
        // rule. Only the newly shown box is enabled; the hidden one keeps its current Enabled
        // state.
        if (ddlPris.SelectedValue == "0")
        {
            divSub1.Visible = false;
            divSub2.Visible = true;
            txtPreNum2.Enabled = true;
        }
        else
        {
            divSub2.Visible = false;
            divSub1.Visible = true;
            txtPreNum1.Enabled = true;
        }
    }


    /// <summary>
    /// 页面加载
    /// </summary>
    public void Show()
    {
        try
        {
            // An empty stored value falls back to 30 days, the same figure SetDefault writes.
            if (PubClass.GetSystemValue("Order_Valid_Day") == "")
            {
                txtSheetDate.Text = "30";
            }
            else
            {
                txtSheetDate.Text = PubClass.GetSystemValue("Order_Valid_Day");
            }

            // Each Yes/No pair is set in both branches so exactly one radio of the pair ends up
            // checked. In this form "0" means No and any other value, not only "1", means Yes.
            if (PubClass.GetSystemValue("supitem_ctrl").Equals("0"))
            {
                rdoMainSupperN.Checked = true;
                rdoMainSupperY.Checked = false;
            }
            else
            {
                rdoMainSupperY.Checked = true;
                rdoMainSupperN.Checked = false;
            }

            if (PubClass.GetSystemValue("get_items_first_bySupply").Equals("0"))
            {
                rdoGetItemsFirstBySupplyN.Checked = true;
                rdoGetItemsFirstBySupplyY.Checked = false;
            }
            else
            {
                rdoGetItemsFirstBySupplyY.Checked = true;
                rdoGetItemsFirstBySupplyN.Checked = false;
            }

            // int.TryParse leaves day at 0 when the value is empty or not a whole number, so the
            // box shows a number rather than the raw text. For example, "7" shows 7 and "abc"
            // shows 0.
            string days = PubClass.GetSystemValue("pi_build_days_item");
            int day;
            int.TryParse(days, out day);
            txtBuildDays.Text = day.ToString();

            // The two-argument overload supplies "0" as the default, so a missing key shows as No.
            if (PubClass.GetSystemValue("bi_sup_repeat_set", "0").Equals("0"))
            {
                rdoSupplierNameN.Checked = true;
                rdoSupplierNameY.Checked = false;
            }
            else
            {
                rdoSupplierNameN.Checked = false;
                rdoSupplierNameY.Checked = true;
            }

            if (PubClass.GetSystemValue("rtn_by_sheet").Equals("0"))
            {
                rdoSheetExitN.Checked = true;
                rdoSheetExitY.Checked = false;
            }
            else
            {
                rdoSheetExitY.Checked = true;
                rdoSheetExitN.Checked = false;
            }

            if (PubClass.GetSystemValue("must_order").Equals("0"))
            {
                rdoSheetPurN.Checked = true;
                rdoSheetPurY.Checked = false;
            }
            else
            {
                rdoSheetPurY.Checked = true;
                rdoSheetPurN.Checked = false;
            }


            if (PubClass.GetSystemValue("Prompt_out_avg").Equals("0"))
            {
                rdoPrice1N.Checked = true;
                rdoPrice1Y.Checked = false;
            }
            else
            {
                rdoPrice1Y.Checked = true;
                rdoPrice1N.Checked = false;
            }

            if (PubClass.GetSystemValue("Prompt_in_avg").Equals("0"))
            {
                rdoPrice2N.Checked = true;
                rdoPrice2Y.Checked = false;
            }
            else
            {
                rdoPrice2Y.Checked = true;
                rdoPrice2N.Checked = false;
            }

            if (PubClass.GetSystemValue("Prompt_ar_inprc").Equals("0"))
            {
                rdoItemPriceN.Checked = true;
                rdoItemPriceY.Checked = false;
            }
            else
            {
                rdoItemPriceY.Checked = true;
                rdoItemPriceN.Checked = false;
            }

            // From here the test is reversed: only an exact "1" selects Yes, and anything else,
            // including empty, selects No.
            if (PubClass.GetSystemValue("Noallow_in_avg").Equals("1"))
            {
                rdoPurCostSaveY.Checked = true;
                rdoPurCostSaveN.Checked = false;
            }
            else
            {
                rdoPurCostSaveN.Checked = true;
                rdoPurCostSaveY.Checked = false;
            }

            if (PubClass.GetSystemValue("Noallow_ar_inprc").Equals("1"))
            {
                rdoPurInpSaveY.Checked = true;
                rdoPurInpSaveN.Checked = false;
            }
            else
            {
                rdoPurInpSaveN.Checked = true;
                rdoPurInpSaveY.Checked = false;
            }

            if (PubClass.GetSystemValue("ro_auto_calc_price").Equals("1"))
            {
                rdoNum1Y.Checked = true;
                rdoNum1N.Checked = false;
            }
            else
            {
                rdoNum1N.Checked = true;
                rdoNum1Y.Checked = false;
            }


            if (PubClass.GetSystemValue("auto_update_supp").Equals("1"))
            {
                rdozidongSupN.Checked = false;
                rdozidongSupY.Checked = true;
            }
            else
            {
                rdozidongSupN.Checked = true;
                rdozidongSupY.Checked = false;
            }

            // Trimmed before comparison, so a stored " 1" still counts as Yes. The neighbouring
            // keys are compared untrimmed.
            if (PubClass.GetSystemValue("pi_change_inprice").Trim().Equals("1"))
            {
                rdoPrice0Y.Checked = true;
                rdoPrice0N.Checked = false;
            }
            else
            {
                rdoPrice0N.Checked = true;
                rdoPrice0Y.Checked = false;
            }

            if (PubClass.GetSystemValue("PO_stock_one-off").Equals("1"))
            {
                rdoInOnlyOneY.Checked = true;
                rdoInOnlyOneN.Checked = false;
            }
            else
            {
                rdoInOnlyOneN.Checked = true;
                rdoInOnlyOneY.Checked = false;
            }

            if (PubClass.GetSystemValue("pi_zero").Equals("1"))
            {
                rdoInPrice0Y.Checked = true;
                rdoInPrice0N.Checked = false;
            }
            else
            {
                rdoInPrice0N.Checked = true;
                rdoInPrice0Y.Checked = false;
            }

            if (PubClass.GetSystemValue("PI_QtyLimit_ByOrder").Equals("1"))
            {
                rdoInSheetN.Checked = false;
                rdoInSheetY.Checked = true;
            }
            else
            {
                rdoInSheetN.Checked = true;
                rdoInSheetY.Checked = false;
            }

            if (PubClass.GetSystemValue("get_sheet").Equals("1"))
            {
                rdoSheetReturnN.Checked = false;
                rdoSheetReturnY.Checked = true;
            }
            else
            {
                rdoSheetReturnY.Checked = false;
                rdoSheetReturnN.Checked = true;
            }


            if (PubClass.GetSystemValue("ro_qtylimit_byorder").Equals("1"))
            {
                rdoRoQtyLimitY.Checked = true;
                rdoRoQtyLimitN.Checked = false;
            }
            else
            {
                rdoRoQtyLimitY.Checked = false;
                rdoRoQtyLimitN.Checked = true;
            }

            // From here the form returns to "0"-means-No, each key with a "0" default for a
            // missing value.
            if (PubClass.GetSystemValue("pur_in_out", "0").Equals("0"))
            {
                rdoPurInOutN.Checked = true;
                rdoPurInOutY.Checked = false;
            }
            else
            {
                rdoPurInOutY.Checked = true;
                rdoPurInOutN.Checked = false;
            }

            if (PubClass.GetSystemValue("gen_sheet", "0").Equals("0"))
            {
                rdoGenSheetN.Checked = true;
                rdoGenSheetY.Checked = false;
            }
            else
            {
                rdoGenSheetY.Checked = true;
                rdoGenSheetN.Checked = false;
            }

            if (PubClass.GetSystemValue("overorder_not_In", "0").Equals("0"))
            {
                rdoInStockByOrderN.Checked = true;
                rdoInStockByOrderY.Checked = false;
            }
            else
            {
                rdoInStockByOrderY.Checked = true;
                rdoInStockByOrderN.Checked = false;
            }


            if (PubClass.GetSystemValue("pur_tax_input", "0").Equals("0"))
            {
                rdoPurTaxInputN.Checked = true;
                rdoPurTaxInputY.Checked = false;
            }
            else
            {
                rdoPurTaxInputY.Checked = true;
                rdoPurTaxInputN.Checked = false;
            }

            //按供应商选单
            if (PubClass.GetSystemValue("sel_order_by_sup", "0").Equals("0"))
            {
                rdoSelOrderBySupN.Checked = true;
                rdoSelOrderBySupY.Checked = false;
            }
            else
            {
                rdoSelOrderBySupY.Checked = true;
                rdoSelOrderBySupN.Checked = false;
            }

            //供应商编码自动生成规则
            string ruleSetSave = PubClass.GetSystemValue("bi_auto_sup_set");//获取规则
            // Any value other than "0" or empty means the rule is enabled. It is read as
            // type/prefix/step/length, the layout Save writes. For example, "cls/2/1/6" gives
            // prefix digits 2, step 1 and code length 6.
            if (!ruleSetSave.Equals("0") && !string.IsNullOrEmpty(ruleSetSave))
            {
                rdoSupNoY.Checked = true;
                string[] ruleArray = ruleSetSave.Split('/');
                // gd selects index 0 and fills the fixed-prefix text; cls selects index 1 and
                // fills the area-prefix digit count. Any other first segment leaves the dropdown
                // and prefix boxes as they were, but segments 2 and 3 are still read below.
                if (ruleArray[0].Trim().Equals("gd"))
                {
                    ddlPris.SelectedIndex = 0;
                    divSub1.Visible = false;
                    divSub2.Visible = true;
                    txtPreNum2.Text = ruleArray[1];
                    txtPreNum2.Enabled = true;
                }
                else if (ruleArray[0].Trim().Equals("cls"))
                {
                    ddlPris.SelectedIndex = 1;
                    divSub2.Visible = false;
                    divSub1.Visible = true;
                    txtPreNum1.Text = ruleArray[1];
                    txtPreNum1.Enabled = true;
                }
                // Segment 3 is the code length and segment 2 the step. A stored value with fewer
                // than four segments throws here and ends in the catch alert.
                txtSubNo.Text = ruleArray[3];
                txtSubNum.Text = ruleArray[2];

                // Called after the dropdown has been set, so the matching prefix box is the one
                // enabled.
                ShowEnable1();
            }
            else
            {
                // Disabled rule: the radio pair is set and every rule input is locked, while any
                // text already in the boxes is left as it is.
                rdoSupNoN.Checked = true;
                rdoSupNoY.Checked = false;
                ShowUnEnable1();
            }
        }
        catch
        {
            // Any exception while loading is reported as one generic alert. Controls set before
            // the failure keep their new state.
            ScriptManager.RegisterStartupScript(Page, GetType(), "SHOWd", "<script>alert('数据展示出错!');</script>", false);
        }
    }

    /// <summary>
    /// 保存
    /// </summary>
    public void Save()
    {
        try
        {
            // These values are passed unchanged to every GetOperLog call below; only desc and cmd
            // vary per setting.
            string type = "采购设置";
            string desc = "";
            string handleType = "U";
            string cmd = "";
            string tableName = "t_sys_system";
            string OrderValidDay = txtSheetDate.Text.Trim();

            // Empty input stops the save before any key is written.
            if (OrderValidDay == "")
            {
                Alert("采购订单有效天数不能为空,请重新输入!", Page);
                txtSheetDate.Focus();
                return;
            }
            // Convert.ToDecimal throws on non-numeric text, which lands in the catch and shows the
            // failure alert before anything is stored. The parsed number, not the raw text, is
            // written, so "015" is stored as "15".
            decimal odv = System.Convert.ToDecimal(OrderValidDay);
            PubClass.SetSystemValue("Order_Valid_Day", odv.ToString());
            desc = "设置采购订单有效天数为：" + txtSheetDate.Text;
            // The log records the raw text box value, which can differ in form from the stored
            // number.
            cmd = txtSheetDate.Text;
            PubClass.GetOperLog(type, desc, handleType, cmd, tableName);


            // Pattern for every Yes/No pair below: the N radio writes "0" and the Y radio writes
            // "1". If neither is checked, the key keeps its old value. The log entry is still
            // written and reports 启用, because its wording only tests whether N is checked.
            if (rdoSupplierNameN.Checked == true)
            {
                PubClass.SetSystemValue("bi_sup_repeat_set", "0");
            }
            else if (rdoSupplierNameY.Checked == true)
            {
                PubClass.SetSystemValue("bi_sup_repeat_set", "1");
            }

            desc = "设置 -- 供应商名称不能重复";
            cmd = rdoSupplierNameN.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, desc, handleType, cmd, tableName);


            if (rdoMainSupperN.Checked == true)
            {
                PubClass.SetSystemValue("supitem_ctrl", "0");
            }
            else if (rdoMainSupperY.Checked == true)
            {
                PubClass.SetSystemValue("supitem_ctrl", "1");
            }

            desc = "按主供应商选择商品：" + (rdoMainSupperN.Checked ? "不启用" : "启用");
            cmd = rdoMainSupperN.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, desc, handleType, cmd, tableName);


            if (rdoGetItemsFirstBySupplyN.Checked == true)
            {
                PubClass.SetSystemValue("get_items_first_bySupply", "0");
            }
            else if (rdoGetItemsFirstBySupplyY.Checked == true)
            {
                PubClass.SetSystemValue("get_items_first_bySupply", "1");
            }

            desc = "采购单据优先按供应商选择商品：" + (rdoGetItemsFirstBySupplyN.Checked ? "不启用" : "启用");
            cmd = rdoGetItemsFirstBySupplyN.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, desc, handleType, cmd, tableName);

            // Stored as trimmed text with no numeric check. Show parses it with TryParse, so
            // non-numeric input reads back as 0.
            PubClass.SetSystemValue("pi_build_days_item", txtBuildDays.Text.Trim());
            desc = "设置采购建档天数内的商品为：" + txtBuildDays.Text;
            cmd = txtBuildDays.Text;
            PubClass.GetOperLog(type, desc, handleType, cmd, tableName);


            if (rdoSheetExitN.Checked == true)
            {
                PubClass.SetSystemValue("rtn_by_sheet", "0");
            }
            else if (rdoSheetExitY.Checked == true)
            {
                PubClass.SetSystemValue("rtn_by_sheet", "1");
            }
            desc = "按采购收货单退货：" + (rdoSheetExitN.Checked ? "不启用" : "启用");
            cmd = rdoSheetExitN.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, desc, handleType, cmd, tableName);

            if (rdoSheetPurN.Checked == true)
            {
                PubClass.SetSystemValue("must_order", "0");
            }
            else if (rdoSheetPurY.Checked == true)
            {
                PubClass.SetSystemValue("must_order", "1");
            }
            desc = "按采购订单收货：" + (rdoSheetPurN.Checked ? "不启用" : "启用");
            cmd = rdoSheetPurN.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, desc, handleType, cmd, tableName);

            if (rdoPrice1N.Checked == true)
            {
                PubClass.SetSystemValue("Prompt_out_avg", "0");
            }
            else if (rdoPrice1Y.Checked == true)
            {
                PubClass.SetSystemValue("Prompt_out_avg", "1");
            }
            desc = "退货价低于成本价时提示：" + (rdoPrice1N.Checked ? "不启用" : "启用");
            cmd = rdoPrice1N.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, desc, handleType, cmd, tableName);

            if (rdoPrice2N.Checked == true)
            {
                PubClass.SetSystemValue("Prompt_in_avg", "0");
            }
            else if (rdoPrice2Y.Checked == true)
            {
                PubClass.SetSystemValue("Prompt_in_avg", "1");
            }
            desc = "进价高于成本价时提示：" + (rdoPrice2N.Checked ? "不启用" : "启用");
            cmd = rdoPrice2N.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, desc, handleType, cmd, tableName);

            if (rdoItemPriceN.Checked == true)
            {
                PubClass.SetSystemValue("Prompt_ar_inprc", "0");
            }
            else if (rdoItemPriceY.Checked == true)
            {
                PubClass.SetSystemValue("Prompt_ar_inprc", "1");
            }
            desc = "进价高于商品档案进价时提示：" + (rdoItemPriceN.Checked ? "不启用" : "启用");
            cmd = rdoItemPriceN.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, desc, handleType, cmd, tableName);

            if (rdoPurCostSaveN.Checked == true)
            {
                PubClass.SetSystemValue("Noallow_in_avg", "0");
            }
            else if (rdoPurCostSaveY.Checked == true)
            {
                PubClass.SetSystemValue("Noallow_in_avg", "1");
            }
            desc = "采购订单、收货单单价高于成本价时不允许做单：" + (rdoPurCostSaveN.Checked ? "不启用" : "启用");
            cmd = rdoPurCostSaveN.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, desc, handleType, cmd, tableName);

            if (rdoPurInpSaveN.Checked == true)
            {
                PubClass.SetSystemValue("Noallow_ar_inprc", "0");
            }
            else if (rdoPurInpSaveY.Checked == true)
            {
                PubClass.SetSystemValue("Noallow_ar_inprc", "1");
            }
            desc = "采购订单、收货单单价高于商品档案进价时不允许做单：" + (rdoPurInpSaveN.Checked ? "不启用" : "启用");
            cmd = rdoPurInpSaveN.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, desc, handleType, cmd, tableName);

            if (rdoNum1N.Checked == true)
            {
                PubClass.SetSystemValue("ro_auto_calc_price", "0");
            }
            else if (rdoNum1Y.Checked == true)
            {
                PubClass.SetSystemValue("ro_auto_calc_price", "1");
            }
            desc = "收货单按数量与总价自动计算单价：" + (rdoNum1N.Checked ? "不启用" : "启用");
            cmd = rdoNum1N.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, desc, handleType, cmd, tableName);

            var num = string.Empty;

            num = PubClass.GetSystemValue("auto_update_supp", "0");
            if (rdozidongSupN.Checked == true)
            {
                PubClass.SetSystemValue("auto_update_supp", "0");
            }
            else if (rdozidongSupY.Checked == true)
            {
                PubClass.SetSystemValue("auto_update_supp", "1");
            }
            desc = "收货审核后，自动更新商品主供应商：" + (rdozidongSupN.Checked ? "不启用" : "启用");
            cmd = rdozidongSupN.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, desc, handleType, cmd, tableName);

            num = PubClass.GetSystemValue("pi_change_inprice", "0");
            if (rdoPrice0N.Checked == true)
            {
                PubClass.SetSystemValue("pi_change_inprice", "0");
            }
            else if (rdoPrice0Y.Checked == true)
            {
                PubClass.SetSystemValue("pi_change_inprice", "1");
            }
            desc = "收货审核后更新商品档案进价：" + (rdoPrice0N.Checked ? "不启用" : "启用");
            cmd = rdoPrice0N.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, desc, handleType, cmd, tableName);

            if (rdoInOnlyOneN.Checked == true)
            {
                PubClass.SetSystemValue("PO_stock_one-off", "0");
            }
            else if (rdoInOnlyOneY.Checked == true)
            {
                PubClass.SetSystemValue("PO_stock_one-off", "1");
            }
            desc = "采购订单只允许入库一次：" + (rdoInOnlyOneN.Checked ? "不启用" : "启用");
            cmd = rdoInOnlyOneN.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, desc, handleType, cmd, tableName);

            if (rdoInPrice0N.Checked == true)
            {
                PubClass.SetSystemValue("pi_zero", "0");
            }
            else if (rdoInPrice0Y.Checked == true)
            {
                PubClass.SetSystemValue("pi_zero", "1");
            }
            desc = "采购收货允许0进价商品入库：" + (rdoInPrice0N.Checked ? "不启用" : "启用");
            cmd = rdoInPrice0N.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, desc, handleType, cmd, tableName);

            if (rdoInSheetN.Checked == true)
            {
                PubClass.SetSystemValue("PI_QtyLimit_ByOrder", "0");
            }
            else if (rdoInSheetY.Checked == true)
            {
                PubClass.SetSystemValue("PI_QtyLimit_ByOrder", "1");
            }
            desc = "按单收货实际入库数量不能大于订单数量：" + (rdoInSheetN.Checked ? "不启用" : "启用");
            cmd = rdoInSheetN.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, desc, handleType, cmd, tableName);

            if (rdoSheetReturnN.Checked == true)
            {
                PubClass.SetSystemValue("get_sheet", "0");
            }
            else if (rdoSheetReturnY.Checked == true)
            {
                PubClass.SetSystemValue("get_sheet", "1");
            }
            desc = "按单退货时不能多次引用原始单据：" + (rdoSheetReturnN.Checked ? "不启用" : "启用");
            cmd = rdoSheetReturnN.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, desc, handleType, cmd, tableName);


            // Written as a single expression: "1" only when Y is checked, otherwise "0". Unlike
            // the other pairs, this key is overwritten on every save.
            PubClass.SetSystemValue("ro_qtylimit_byorder", rdoRoQtyLimitY.Checked ? "1" : "0");
            desc = "按单退货实际退货数量不能大于通知单数量：" + (rdoRoQtyLimitN.Checked ? "不启用" : "启用");
            cmd = rdoRoQtyLimitN.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, desc, handleType, cmd, tableName);


            // These five keys are stored without an operation log entry.
            if (rdoPurInOutN.Checked == true)
            {
                PubClass.SetSystemValue("pur_in_out", "0");
            }
            else if (rdoPurInOutY.Checked == true)
            {
                PubClass.SetSystemValue("pur_in_out", "1");
            }

            if (rdoGenSheetN.Checked == true)
            {
                PubClass.SetSystemValue("gen_sheet", "0");
            }
            else if (rdoGenSheetY.Checked == true)
            {
                PubClass.SetSystemValue("gen_sheet", "1");
            }

            if (rdoInStockByOrderN.Checked == true)
            {
                PubClass.SetSystemValue("overorder_not_In", "0");
            }
            else if (rdoInStockByOrderY.Checked == true)
            {
                PubClass.SetSystemValue("overorder_not_In", "1");
            }

            if (rdoPurTaxInputN.Checked == true)
            {
                PubClass.SetSystemValue("pur_tax_input", "0");
            }
            else if (rdoPurTaxInputY.Checked == true)
            {
                PubClass.SetSystemValue("pur_tax_input", "1");
            }

            if (rdoSelOrderBySupN.Checked == true)
            {
                PubClass.SetSystemValue("sel_order_by_sup", "0");
            }
            else if (rdoSelOrderBySupY.Checked == true)
            {
                PubClass.SetSystemValue("sel_order_by_sup", "1");
            }

            //供应商编码自动生成规则
            string supSet = "0";
            // Validation below returns at the first bad field. By then every earlier key has
            // already been written, so only bi_auto_sup_set is left unchanged, and neither the
            // success alert nor the reload through Show happens.
            if (rdoSupNoY.Checked == true)
            {
                // Keeps the rule inputs enabled on the returned page, including when a validation
                // alert is shown.
                ShowEnable1();
                if (string.IsNullOrEmpty(txtSubNo.Text.Trim()))
                {
                    Alert("请输入编码位数！", Page);
                    txtSubNo.Focus();
                    return;
                }
                else
                {
                    int subNo = 0;
                    if (!int.TryParse(txtSubNo.Text.Trim(), out subNo))
                    {
                        Alert("编码位数请输入1-8之间的正整数！", Page);
                        txtSubNo.Focus();
                        return;
                    }
                    // Accepts 0 through 8 inclusive.
                    if (subNo < 0 || subNo > 8)
                    {
                        Alert("编码位数不能大于8位！", Page);
                        txtSubNo.Focus();
                        return;
                    }
                    if (string.IsNullOrEmpty(txtSubNum.Text.Trim()))
                    {
                        Alert("请输入顺序号步长！", Page);
                        txtSubNum.Focus();
                        return;
                    }
                    // The step is parsed as an integer, with no range check beyond that.
                    int subNum = 0;
                    if (!int.TryParse(txtSubNum.Text.Trim(), out subNum))
                    {
                        Alert("顺序号步长必须为1-100之间的正整数！", Page);
                        txtSubNum.Focus();
                        return;
                    }
                    // Index 1 builds a cls rule and index 0 a gd rule. Both end as
                    // type/prefix/step/length, the four segments Show splits on '/'.
                    if (ddlPris.SelectedIndex == 1)
                    {
                        supSet = "cls/";
                        if (string.IsNullOrEmpty(txtPreNum1.Text.Trim()))
                        {
                            Alert("请输入区域编码前缀位数！", Page);
                            txtPreNum1.Focus();
                            return;
                        }
                        else
                        {
                            int preNum = 0;
                            if (!int.TryParse(txtPreNum1.Text.Trim(), out preNum))
                            {
                                Alert("区域编码前缀位数必须为1-2之间的正整数！", Page);
                                txtPreNum1.Focus();
                                return;
                            }
                            if (preNum <= 0 || preNum > 2)
                            {
                                Alert("区域编码前缀位数必须为1-2之间的正整数！", Page);
                                txtPreNum1.Focus();
                                return;
                            }
                            // The code must be longer than the area prefix. With preNum 2, a
                            // length of 2 is rejected and 3 is accepted, giving "cls/2/1/3" for
                            // step 1.
                            if (subNo <= preNum)
                            {
                                Alert("前缀使用区域编码位数必须小于编码位数！", Page);
                                txtPreNum1.Focus();
                                return;
                            }
                            supSet += preNum + "/" + subNum + "/" + subNo;
                        }
                    }
                    else if (ddlPris.SelectedIndex == 0)
                    {
                        // The fixed prefix is stored as literal text and must be shorter than the
                        // code length. With length 6, "AB" gives "gd/AB/1/6", while "ABCDEF" is
                        // rejected.
                        if (string.IsNullOrEmpty(txtPreNum2.Text) || txtPreNum2.Text.Trim() == "")
                        {
                            Alert("请输入固定编码值！", Page);
                            txtPreNum2.Focus();
                            return;
                        }
                        if (txtPreNum2.Text.Trim().Length >= subNo)
                        {
                            Alert("固定编码位数不能大于或等于编码位数！", Page);
                            txtPreNum2.Focus();
                            return;
                        }
                        supSet = "gd/";
                        supSet += txtPreNum2.Text.Trim() + "/" + subNum + "/" + subNo;
                    }
                    PubClass.SetSystemValue("bi_auto_sup_set", supSet);
                    // The log reports length and step from the raw text boxes, not from the parsed
                    // integers.
                    desc = string.Format("自动生成供应商编码：启用，编号位数：{0}，顺序号步长：{1}", txtSubNo.Text, txtSubNum.Text);
                    cmd = "启用";
                    PubClass.GetOperLog(type, desc, handleType, cmd, tableName);
                }
            }
            else
            {
                // A disabled rule is stored as "0", which Show reads as No.
                PubClass.SetSystemValue("bi_auto_sup_set", "0");
                desc = "自动生成供应商编码：不启用";
                cmd = "不启用";
                PubClass.GetOperLog(type, desc, handleType, cmd, tableName);
            }
            Alert("保存成功！", Page);
            // Reloads from the stored values, so the form shows what was actually persisted, such
            // as the normalized valid days.
            Show();
        }
        catch
        {
            // Writes made before the exception stay in place; only this generic alert is shown.
            Alert("保存失败！", Page);
        }
    }

    /// <summary>
    /// 还原默认
    /// </summary>
    public void SetDefault()
    {
        try
        {
            // Only these keys are reset. The other keys shown on the page keep their stored
            // values: bi_sup_repeat_set, get_items_first_bySupply, pi_build_days_item, get_sheet,
            // ro_qtylimit_byorder, gen_sheet, pur_tax_input and sel_order_by_sup. No operation log
            // entries are written here.
            PubClass.SetSystemValue("Order_Valid_Day", "30");
            PubClass.SetSystemValue("supitem_ctrl", "0");
            PubClass.SetSystemValue("rtn_by_sheet", "0");
            PubClass.SetSystemValue("must_order", "0");
            // The three price prompts default to "1" (Yes), while the two matching no-save blocks
            // default to "0".
            PubClass.SetSystemValue("Prompt_out_avg", "1");
            PubClass.SetSystemValue("Prompt_in_avg", "1");
            PubClass.SetSystemValue("Noallow_in_avg", "0");
            PubClass.SetSystemValue("Prompt_ar_inprc", "1");
            PubClass.SetSystemValue("Noallow_ar_inprc", "0");
            PubClass.SetSystemValue("ro_auto_calc_price", "0");
            PubClass.SetSystemValue("auto_update_supp", "0");
            PubClass.SetSystemValue("pi_change_inprice", "0");
            PubClass.SetSystemValue("PO_stock_one-off", "0");
            PubClass.SetSystemValue("pi_zero", "0");
            PubClass.SetSystemValue("PI_QtyLimit_ByOrder", "0");
            PubClass.SetSystemValue("pur_in_out", "0");
            PubClass.SetSystemValue("overorder_not_In", "0");
            // Writing "0" switches the supplier-code rule off, and Show then locks its inputs.
            PubClass.SetSystemValue("bi_auto_sup_set", "0");

            // Show runs before the alert, so the form already holds the defaults. If a write
            // throws, later keys are not written and the exception text is appended to the failure
            // alert.
            Show();
            Alert("还原默认成功！", Page);
        }
        catch (Exception ex)
        {
            Alert("还原默认失败！" + "\n" + ex.Message, Page);
        }
    }

    /// <summary>
    /// 增加保存验证
    /// </summary>
    public void SaveCheck()
    {
        // Adds browser-side onblur checks through the page script function checkObject. They do
        // not replace the server-side checks in Save, which still reject empty valid days and
        // out-of-range prefix digits.
        txtSheetDate.Attributes.Add("onblur", "checkObject(this,2)");
        txtPreNum1.Attributes.Add("onblur", "checkObject(this,27)");
    }

    /// <summary>
    /// Enables the step, length and type inputs and exactly one prefix box, chosen by the same
    /// ddlPris value test as ddlPris_SelectedIndexChanged. Visibility of the prefix divs is not
    /// changed here.
    /// </summary>
    public void ShowEnable1()
    {
        txtSubNo.Enabled = true;
        txtSubNum.Enabled = true;
        ddlPris.Enabled = true;
        if (ddlPris.SelectedValue == "0")
        {
            txtPreNum2.Enabled = true;
            txtPreNum1.Enabled = false;
        }
        else
        {
            txtPreNum1.Enabled = true;
            txtPreNum2.Enabled = false;
        }
    }
    /// <summary>
    /// Disables the step, length and type inputs. Both prefix boxes end disabled whatever the
    /// dropdown value is.
    /// </summary>
    public void ShowUnEnable1()
    {
        txtSubNo.Enabled = false;
        txtSubNum.Enabled = false;
        ddlPris.Enabled = false;
        if (ddlPris.SelectedValue == "0")
        {
            txtPreNum2.Enabled = false;
            txtPreNum1.Enabled = false;
        }
        else
        {
            txtPreNum1.Enabled = false;
            txtPreNum2.Enabled = false;
        }
    }
}
