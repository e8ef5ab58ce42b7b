/*
 * Loads and saves the stock-related system settings, which are stored as string flags through
 * PubClass.GetSystemValue and PubClass.SetSystemValue. On the first request, Show maps each key
 * onto a Yes/No radio pair. Save writes every pair back in a fixed order and logs each change
 * through PubClass.GetOperLog. The out-of-stock prompt is the one three-state setting: it is split
 * over prompt_zero and prompt_zero_OnlyHQ, and the CheckedChanged handlers enable or disable its
 * sub-options on the server. Show and Save catch any exception and report it with a browser alert.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EVMETOR.ISHOP4.BLL;
public partial class ProCode_STM_StockSetting : BasePage
{
    protected System.Web.UI.UpdatePanel UpdatePanel2;
    protected System.Web.UI.WebControls.RadioButton rdoStoreY;
    protected System.Web.UI.WebControls.RadioButton rdoStoreN;
    protected System.Web.UI.WebControls.RadioButton rdoTips1;
    protected System.Web.UI.WebControls.RadioButton rdoTips2;
    /// <summary>
    /// The checked state of cbxTips becomes prompt_zero_OnlyHQ, but Save reads it only when
    /// prompt_zero is being set to "2" (rdoTips2 chosen).
    /// </summary>
    protected System.Web.UI.WebControls.CheckBox cbxTips;
    protected System.Web.UI.WebControls.RadioButton rdoPDorZCbyHeadY;
    protected System.Web.UI.WebControls.RadioButton rdoPDorZCbyHeadN;
    protected System.Web.UI.WebControls.RadioButton rdoStockQueryY;
    protected System.Web.UI.WebControls.RadioButton rdoStockQueryN;
    protected System.Web.UI.WebControls.RadioButton rodIsZeroShowEmptyY;
    protected System.Web.UI.WebControls.RadioButton rodIsZeroShowEmptyN;
    protected System.Web.UI.WebControls.RadioButton rodMulSelY;
    protected System.Web.UI.WebControls.RadioButton rodMulSelN;
    protected System.Web.UI.WebControls.RadioButton rodRptStockQueryBarcodeHorizontalY;
    protected System.Web.UI.WebControls.RadioButton rodRptStockQueryBarcodeHorizontalN;
    protected System.Web.UI.WebControls.RadioButton rodCRSheetNegativeY;
    protected System.Web.UI.WebControls.RadioButton rodCRSheetNegativeN;
    protected System.Web.UI.WebControls.RadioButton rodCRSheetRepeatY;
    protected System.Web.UI.WebControls.RadioButton rodCRSheetRepeatN;
    protected System.Web.UI.WebControls.RadioButton rodGetPDDetailsFromDBY;
    protected System.Web.UI.WebControls.RadioButton rodGetPDDetailsFromDBN;
    protected System.Web.UI.WebControls.RadioButton rdoYPOneRefY;
    protected System.Web.UI.WebControls.RadioButton rdoYPOneRefN;
    protected System.Web.UI.WebControls.Button btnSave;
    protected System.Web.UI.WebControls.Button btnDefault;
    protected System.Web.UI.WebControls.Button Button2;
    protected System.Web.UI.WebControls.TextBox hidDescription;
    protected System.Web.UI.WebControls.TextBox hidModifyValue;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Stored values are applied only on the first request. On a postback the user's selections
        // must survive until btnSave_Click reads them, so reloading here would overwrite them.
        if (!IsPostBack)
        {
            Show();
        }

        //*******************重置 自适应高度为单行样式******************
        BasePage.RegisterJs("SetDivHegith(0, '', 'divQuery',50);", this.Page);
    }

    protected void btnSave_Click(object sender, System.EventArgs e)
    {
        Save();
    }
    protected void btnDefault_Click(object sender, System.EventArgs e)
    {
        SetDefault();
    }

    /// <summary>
    /// Each key is read with a default of "0", so a missing key shows as No. Only the exact string
    /// "1" selects Yes; any other stored value, such as "2", falls to the No branch.
    /// </summary>
    public void Show()
    {
        try
        {
            // Both buttons of each pair are set explicitly so the pair never shows two or zero
            // selections after loading.
            if (PubClass.GetSystemValue("isGetPDDetailsFromDB", "0").Equals("1"))
            {
                this.rodGetPDDetailsFromDBN.Checked = false;
                this.rodGetPDDetailsFromDBY.Checked = true;
            }
            else
            {
                this.rodGetPDDetailsFromDBN.Checked = true;
                this.rodGetPDDetailsFromDBY.Checked = false;
            }

            if (PubClass.GetSystemValue("cr_repeat_item_y", "0").Equals("1"))
            {
                this.rodCRSheetRepeatN.Checked = false;
                this.rodCRSheetRepeatY.Checked = true;
            }
            else
            {
                this.rodCRSheetRepeatN.Checked = true;
                this.rodCRSheetRepeatY.Checked = false;
            }

            if (PubClass.GetSystemValue("cr_sheet_realqty", "0").Equals("1"))
            {
                this.rodCRSheetNegativeN.Checked = false;
                this.rodCRSheetNegativeY.Checked = true;
            }
            else
            {
                this.rodCRSheetNegativeN.Checked = true;
                this.rodCRSheetNegativeY.Checked = false;
            }

            if (PubClass.GetSystemValue("Look_Other_Stock", "0").Equals("1"))
            {
                this.rdoStockQueryN.Checked = false;
                this.rdoStockQueryY.Checked = true;
            }
            else
            {
                this.rdoStockQueryN.Checked = true;
                this.rdoStockQueryY.Checked = false;
            }

            // The key name differs from the control name: stockBarcodeDynamic drives the
            // horizontal barcode report radio pair.
            if (PubClass.GetSystemValue("stockBarcodeDynamic", "0").Equals("1"))
            {
                this.rodRptStockQueryBarcodeHorizontalY.Checked = true;
                this.rodRptStockQueryBarcodeHorizontalN.Checked = false;
            }
            else
            {
                this.rodRptStockQueryBarcodeHorizontalY.Checked = false;
                this.rodRptStockQueryBarcodeHorizontalN.Checked = true;
            }

            // The key is spelled stock_quey_many_sel here and in Save; both spellings must stay
            // identical or the value will not round-trip.
            if (PubClass.GetSystemValue("stock_quey_many_sel", "0").Equals("1"))
            {
                this.rodMulSelY.Checked = true;
                this.rodMulSelN.Checked = false;
            }
            else
            {
                this.rodMulSelY.Checked = false;
                this.rodMulSelN.Checked = true;
            }

            if (PubClass.GetSystemValue("RptQty_IsZero_ShowEmpty", "0").Equals("1"))
            {
                this.rodIsZeroShowEmptyY.Checked = true;
                this.rodIsZeroShowEmptyN.Checked = false;
            }
            else
            {
                this.rodIsZeroShowEmptyY.Checked = false;
                this.rodIsZeroShowEmptyN.Checked = true;
            }

            if (PubClass.GetSystemValue("isPDorZCbyHead", "0").Equals("1"))
            {
                this.rdoPDorZCbyHeadY.Checked = true;
                this.rdoPDorZCbyHeadN.Checked = false;
            }
            else
            {
                this.rdoPDorZCbyHeadY.Checked = false;
                this.rdoPDorZCbyHeadN.Checked = true;
            }

            // prompt_zero has three states. "1" selects rdoTips1, "2" selects rdoTips2 with
            // cbxTips taken from prompt_zero_OnlyHQ, and anything else means the prompt is off.
            // Unlike the other keys, it is read without a default argument.
            string strProvalue = ""; strProvalue = PubClass.GetSystemValue("prompt_zero");
            if (strProvalue.Equals("1"))
            {
                this.rdoStoreY.Checked = true;
                this.rdoTips1.Checked = true;
                this.rdoTips1.Enabled = true;
                this.rdoTips2.Enabled = true;
                this.cbxTips.Enabled = false;
                this.cbxTips.Checked = false;
                this.rdoTips2.Checked = false;
            }
            else if (strProvalue.Equals("2"))
            {
                this.rdoStoreY.Checked = true;
                this.rdoTips2.Checked = true;
                this.rdoTips1.Enabled = true;
                this.rdoTips2.Enabled = true;
                string outOfStore_OnlyHQ = PubClass.GetSystemValue("prompt_zero_OnlyHQ", "0");
                // cbxTips is only ever checked here, never cleared, so when OnlyHQ is not "1" it
                // keeps its state from the markup.
                if (outOfStore_OnlyHQ == "1")
                {
                    this.cbxTips.Checked = true;
                }
                this.cbxTips.Enabled = true;
                this.rdoTips1.Checked = false;
            }
            else
            {
                // In the off state the tip options are disabled but their checked values are left
                // as they were.
                this.rdoStoreN.Checked = true;
                this.rdoStoreY.Checked = false;
                this.rdoTips1.Enabled = false;
                this.rdoTips2.Enabled = false;
                this.cbxTips.Enabled = false;
                this.cbxTips.Checked = false;
            }

            // strProvalue is reused for the next key, this time read with a default of "0".
            strProvalue = PubClass.GetSystemValue("yp_one_ref", "0");
            if (strProvalue == "1")
            {
                this.rdoYPOneRefY.Checked = true;
                this.rdoYPOneRefN.Checked = false;
            }
            else
            {
                this.rdoYPOneRefY.Checked = false;
                this.rdoYPOneRefN.Checked = true;
            }
        }
        catch (Exception)
        {
            // An exception stops loading at the failing key; controls already set keep their new
            // values. The alert is registered under the script key "SHOWd".
            System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOWd", "<script>alert('数据展示出错!');</script>", false);
        }
    }

    /// <summary>
    /// Each setting is written and then logged before the next one is handled. If a call throws,
    /// the settings after it are not written and the catch shows the failure alert.
    /// </summary>
    public void Save()
    {
        try
        {
            // These log fields are shared by every entry below; only strLogContent and
            // strOperValue change per setting.
            string strFormName = "库存设置";
            string strLogContent = "";
            string strOperType = "U";//U--update;I--insert;D--删除
            string strOperValue = "";
            string strTableName = "t_sys_system";
            #region 日志
            //存货盘点单允许输负数
            string intCRRealQTY = this.rodCRSheetNegativeY.Checked ? "1" : "0";
            PubClass.SetSystemValue("cr_sheet_realqty", intCRRealQTY);
            strOperValue = this.rodCRSheetNegativeY.Checked ? "启用" : "不启用";
            strLogContent = "存货盘点单允许输负数";
            PubClass.GetOperLog(strFormName, strLogContent, strOperType, strOperValue, strTableName);

            //存货盘点单允许重复录入货号和子码
            string intCRRepeatItemY = this.rodCRSheetRepeatY.Checked ? "1" : "0";
            PubClass.SetSystemValue("cr_repeat_item_y", intCRRepeatItemY);
            strOperValue = this.rodCRSheetRepeatY.Checked ? "启用" : "不启用";
            strLogContent = "存货盘点单允许重复录入款号和子码";
            PubClass.GetOperLog(strFormName, strLogContent, strOperType, strOperValue, strTableName);

            //"盘点差异单审核时从后端检索数据"
            string intGetPDDetailsFromDB = this.rodGetPDDetailsFromDBY.Checked ? "1" : "0";
            PubClass.SetSystemValue("isGetPDDetailsFromDB", intGetPDDetailsFromDB);
            strOperValue = this.rodGetPDDetailsFromDBY.Checked ? "启用" : "不启用";
            strLogContent = "盘点差异单审核时从后端检索数据";
            PubClass.GetOperLog(strFormName, strLogContent, strOperType, strOperValue, strTableName);

            //允许分店查询其他分店库存
            if (rdoStockQueryN.Checked)
            {
                PubClass.SetSystemValue("Look_Other_Stock", "0");
            }
            else
            {
                PubClass.SetSystemValue("Look_Other_Stock", "1");
            }
            strLogContent = "允许分店查询其他分店库存：" + (this.rdoStockQueryY.Checked ? "启用" : "不启用");
            strOperValue = this.rdoStockQueryY.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(strFormName, strLogContent, strOperType, strOperValue, strTableName);

            //"库存尺码横排报表按简洁模式显示”
            string stockBarcodeDynamic = this.rodRptStockQueryBarcodeHorizontalY.Checked ? "1" : "0";
            PubClass.SetSystemValue("stockBarcodeDynamic", stockBarcodeDynamic);
            strOperValue = this.rodRptStockQueryBarcodeHorizontalY.Checked ? "启用" : "不启用";
            strLogContent = "库存尺码横排报表按简洁模式显示";
            PubClass.GetOperLog(strFormName, strLogContent, strOperType, strOperValue, strTableName);

            //"销售汇总和库存查询支持多类别多品牌查询"
            string stock_quey_many_sel = this.rodMulSelY.Checked ? "1" : "0";
            PubClass.SetSystemValue("stock_quey_many_sel", stock_quey_many_sel);
            strOperValue = this.rodMulSelY.Checked ? "启用" : "不启用";
            strLogContent = "销售汇总和库存查询支持多类别多品牌查询";
            PubClass.GetOperLog(strFormName, strLogContent, strOperType, strOperValue, strTableName);
            
            //横排报表横排列部分数量为0时显示空
            string RptQty_IsZero_ShowEmpty = this.rodIsZeroShowEmptyY.Checked ? "1" : "0";
            PubClass.SetSystemValue("RptQty_IsZero_ShowEmpty", RptQty_IsZero_ShowEmpty);
            strOperValue = this.rodIsZeroShowEmptyY.Checked ? "启用" : "不启用";
            strLogContent = "横排报表横排列部分数量为0时显示空";
            PubClass.GetOperLog(strFormName, strLogContent, strOperType, strOperValue, strTableName);
            
            //总部可以为下属店铺做盘点、调拨
            string isPDorZCbyHead = this.rdoPDorZCbyHeadY.Checked ? "1" : "0";
            PubClass.SetSystemValue("isPDorZCbyHead", isPDorZCbyHead);
            // The log text takes its status from the No button, while strOperValue takes it from
            // the Yes button.
            strLogContent = "总部可以为下属门店做盘点，转仓：" + (this.rdoPDorZCbyHeadN.Checked ? "不启用" : "启用");
            strOperValue = this.rdoPDorZCbyHeadY.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(strFormName, strLogContent, strOperType, strOperValue, strTableName);

            //商品出库时，库存量不足时提示
            if (rdoStoreN.Checked)
            {
                // The tip options are disabled here too, because the page is re-rendered after the
                // save without Show running again.
                this.rdoTips1.Enabled = false;
                this.rdoTips2.Enabled = false;
                PubClass.SetSystemValue("prompt_zero", "0");
                PubClass.SetSystemValue("prompt_zero_OnlyHQ", "0");
            }
            else
            {
                if (rdoStoreY.Checked)
                {
                    if (rdoTips1.Checked)
                    {
                        PubClass.SetSystemValue("prompt_zero", "1");
                        PubClass.SetSystemValue("prompt_zero_OnlyHQ", "0");
                    }
                    else
                    {
                        // If Yes is chosen but neither tip option is checked, neither key is
                        // written and both keep their stored values.
                        if (rdoTips2.Checked)
                        {
                            PubClass.SetSystemValue("prompt_zero", "2");
                            if (cbxTips.Checked)
                            {
                                PubClass.SetSystemValue("prompt_zero_OnlyHQ", "1");
                            }
                            else
                            {
                                PubClass.SetSystemValue("prompt_zero_OnlyHQ", "0");
                            }
                        }
                    }
                }
            }
            // The log records only whether the main switch is on, not which tip mode or OnlyHQ
            // value was saved.
            strLogContent = "商品出库时，库存量不足时提示：" + (this.rdoStoreN.Checked ? "不启用" : "启用");
            strOperValue = this.rdoStoreN.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(strFormName, strLogContent, strOperType, strOperValue, strTableName);

            //预盘单只允许引用一次
            PubClass.SetSystemValue("yp_one_ref", rdoYPOneRefN.Checked ? "0" : "1");
            strLogContent = "预盘单只允许引用一次：" + (this.rdoYPOneRefN.Checked ? "不启用" : "启用");
            strOperValue = this.rdoYPOneRefN.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(strFormName, strLogContent, strOperType, strOperValue, strTableName);
            #endregion

            BasePage.Alert("保存成功！", this.Page);
        }
        catch (Exception)
        {
            BasePage.Alert("保存失败！", this.Page);
        }
    }

    /// <summary>
    /// Calls Show to reload the stored values into the controls, discarding unsaved selections,
    /// then registers the SheetSettingLog client script under the key "sheetLog". No setting is
    /// written here. Show catches its own exceptions and shows its own alert, so its failures do
    /// not reach this catch.
    /// </summary>
    public void SetDefault()
    {
        try
        {
            Show();
            BasePage.RegisterJs2("sheetLog", "SheetSettingLog()", this.Page);

            BasePage.Alert("还原默认成功！", this.Page);
        }
        catch (Exception ex)
        {
            BasePage.Alert("还原默认失败！\n" + ex.Message, this.Page);
        }
    }
    /// <summary>
    /// Enables both tip options without choosing one or touching cbxTips; the previous checked
    /// states reappear.
    /// </summary>
    protected void rdoStoreY_CheckedChanged(object sender, EventArgs e)
    {
        if (this.rdoStoreY.Checked)
        {
            this.rdoTips1.Enabled = true;
            this.rdoTips2.Enabled = true;
        }
    }
    /// <summary>
    /// Turning the prompt off resets the sub-options to rdoTips1 with cbxTips cleared, so switching
    /// back to Yes starts in the first tip mode.
    /// </summary>
    protected void rdoStoreN_CheckedChanged(object sender, EventArgs e)
    {
        if (this.rdoStoreN.Checked)
        {
            this.rdoTips1.Enabled = false;
            this.rdoTips2.Enabled = false;
            this.rdoTips1.Checked = true;
            this.rdoTips2.Checked = false;
            this.cbxTips.Checked = false;
            this.cbxTips.Enabled = false;
        }
    }
    /// <summary>
    /// Only the second tip mode uses cbxTips, so choosing the first clears and locks it.
    /// </summary>
    protected void rdoTips1_CheckedChanged(object sender, EventArgs e)
    {
        if (this.rdoTips1.Checked)
        {
            this.cbxTips.Checked = false;
            this.cbxTips.Enabled = false;
        }
    }
    /// <summary>
    /// cbxTips is re-enabled but not re-checked; the user must tick it again.
    /// </summary>
    protected void rdoTips2_CheckedChanged(object sender, EventArgs e)
    {
        if (this.rdoTips2.Checked)
        {
            this.cbxTips.Enabled = true;
        }
    }
}
