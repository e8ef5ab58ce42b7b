/*
 * Edits document and POS-receipt settings kept as system values. These cover auto-save, print only
 * after approval, the approval prompt after save, the store name on custom templates, quantity and
 * amount display, POS print mode and paper width, moving down on Enter after a scan, and the
 * detail font size. Each Y/N radio pair stands for one key holding 0 or 1. Show reads the keys
 * into the pairs on first load, and Save writes them back with log rows for some of them.
 * SetDefault writes a fixed set of keys, including some with no control here, then calls Show so
 * the form reflects the reset.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ESHOP5.PublicComponent;
using EVMETOR.Common;


public partial class ProCode_Adm_SheetSetting : BasePage
{
    protected System.Web.UI.UpdatePanel UpdatePanel2;
    protected System.Web.UI.WebControls.RadioButton rdoSheetAutoSaveY;
    protected System.Web.UI.WebControls.RadioButton rdoSheetAutoSaveN;
    protected System.Web.UI.WebControls.RadioButton rdoSheetApproveY;
    protected System.Web.UI.WebControls.RadioButton rdoSheetApproveN;
    protected System.Web.UI.WebControls.RadioButton rdoSheetPrintY;
    protected System.Web.UI.WebControls.RadioButton rdoSheetPrintN;
    protected System.Web.UI.WebControls.RadioButton rdoSheetTitleY;
    protected System.Web.UI.WebControls.RadioButton rdoSheetTitleN;
    protected System.Web.UI.WebControls.RadioButton rdoQtyAmtY;
    protected System.Web.UI.WebControls.RadioButton rdoQtyAmtN;
    protected System.Web.UI.WebControls.TextBox txtFontSize;
    protected System.Web.UI.WebControls.RadioButton rdoPOSPrintPage58;
    protected System.Web.UI.WebControls.RadioButton rdoPOSPrintPage80;
    /// <summary>
    /// Print-mode pair; Show and the 80 mm handler disable it whenever 80 mm paper is selected, and
    /// the 58 mm handler enables it again.
    /// </summary>
    protected System.Web.UI.WebControls.RadioButton TDPOSPrintModeY;
    protected System.Web.UI.WebControls.RadioButton TDPOSPrintModeN;
    protected System.Web.UI.WebControls.RadioButton rdoEnterAsDownY;
    protected System.Web.UI.WebControls.RadioButton rdoEnterAsDownN;
    protected System.Web.UI.WebControls.Button btnSave;
    protected System.Web.UI.WebControls.Button btnDefault;
    protected System.Web.UI.WebControls.Button Button2;
    protected System.Web.UI.WebControls.TextBox hidDescription;
    protected System.Web.UI.WebControls.TextBox hidModifyValue;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Show runs only on the first request, so later postbacks keep the user's choices for Save
        // to read.
        if (!IsPostBack)
        {
            Show();
        }
        RegisterJs("SetDivHegith(0, '', 'divQuery',50);", this.Page);
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        Save();
    }

    protected void btnDefault_Click(object sender, EventArgs e)
    {
        SetDefault();
    }

    /// <summary>
    /// This handler only enables the pair and the 80 mm handler only disables it. Each acts only
    /// when its own radio ends up checked after a postback.
    /// </summary>
    protected void rdoPOSPrintPage58_CheckedChanged(object sender, EventArgs e)
    {
        if (rdoPOSPrintPage58.Checked)
        {
            TDPOSPrintModeY.Enabled = true;
            TDPOSPrintModeN.Enabled = true;
        }
    }
    protected void rdoPOSPrintPage80_CheckedChanged(object sender, EventArgs e)
    {
        if (rdoPOSPrintPage80.Checked)
        {
            TDPOSPrintModeY.Enabled = false;
            TDPOSPrintModeN.Enabled = false;
        }
    }

    #region method

    /// <summary>
    /// Loads each stored setting into its radio pair. Every setting checks
    /// both buttons explicitly, so the page shows what is stored, not the markup defaults. Runs
    /// only on first load and after SetDefault, so a postback keeps what the user changed.
    /// </summary>
    public void Show()
    {
        try
        {
            //单据自动保存
            if (PubClass.GetSystemValue("sheet_auto_save").Equals("0"))
            {
                // The first three keys are tested against 0, so any other stored value, blank
                // included, shows the Y button; a stored 1 and a blank both display auto-save as
                // on.
                this.rdoSheetAutoSaveY.Checked = false;
                this.rdoSheetAutoSaveN.Checked = true;
            }
            else
            {
                this.rdoSheetAutoSaveY.Checked = true;
                this.rdoSheetAutoSaveN.Checked = false;
            }

            //单据审核后打印,单据保存后是否提示审核
            if (PubClass.GetSystemValue("PrtAfterApprove").Equals("0"))  //单据审核后打印
            {
                this.rdoSheetPrintN.Checked = true;
                this.rdoSheetPrintY.Checked = false;
            }
            else
            {
                this.rdoSheetPrintY.Checked = true;
                this.rdoSheetPrintN.Checked = false;
            }

            if (PubClass.GetSystemValue("Prompt_approve").Equals("0"))//单据保存后是否提示审核
            {
                this.rdoSheetApproveN.Checked = true;
                this.rdoSheetApproveY.Checked = false;
            }
            else
            {
                this.rdoSheetApproveY.Checked = true;
                this.rdoSheetApproveN.Checked = false;
            }

            //单据自定义模板打印时，是否启用门店(仓库)名称
            if (PubClass.GetSystemValue("print_so_title").Equals("1"))
            {
                // From here on, keys are tested against 1, the opposite rule: any other stored
                // value, blank included, shows the N button.
                this.rdoSheetTitleY.Checked = true;
                this.rdoSheetTitleN.Checked = false;
            }
            else
            {
                this.rdoSheetTitleN.Checked = true;
                this.rdoSheetTitleY.Checked = false;
            }

            //开单界面金额数量显示设置
            if (PubClass.GetSystemValue("sheet_qty_amt").Equals("1"))
            {
                this.rdoQtyAmtY.Checked = true;
                this.rdoQtyAmtN.Checked = false;
            }
            else
            {
                this.rdoQtyAmtN.Checked = true;
                this.rdoQtyAmtY.Checked = false;
            }

            if (PubClass.GetSystemValue("pos_print_mode").Equals("1"))
            {
                this.TDPOSPrintModeY.Checked = true;
                this.TDPOSPrintModeN.Checked = false;
            }
            else
            {
                this.TDPOSPrintModeN.Checked = true;
                this.TDPOSPrintModeY.Checked = false;
            }
            if (PubClass.GetSystemValue("Sheet_POS_Print_80MM").Equals("1"))
            {
                this.rdoPOSPrintPage80.Checked = true;
                this.rdoPOSPrintPage58.Checked = false;
                // A stored 80 mm width also disables the print-mode pair, matching the 80 mm
                // handler. With 58 mm, the pair keeps whatever Enabled state it already has.
                TDPOSPrintModeY.Enabled = false;
                TDPOSPrintModeN.Enabled = false;
            }
            else
            {
                this.rdoPOSPrintPage58.Checked = true;
                this.rdoPOSPrintPage80.Checked = false;
            }
            if (PubClass.GetSystemValue("qtyEnterAsDown").Equals("1"))
            {
                this.rdoEnterAsDownY.Checked = true;
                this.rdoEnterAsDownN.Checked = false;
            }
            else
            {
                this.rdoEnterAsDownN.Checked = true;
                this.rdoEnterAsDownY.Checked = false;
            }
            // The font size falls back to 13 both through the supplied default and when the stored
            // value is an empty string.
            this.txtFontSize.Text = PubClass.GetSystemValue("sheet_font_size", "13");
            if (this.txtFontSize.Text == "")
            {
                this.txtFontSize.Text = "13";
            }
        }
        catch
        {
            // An exception stops the remaining assignments and shows a single alert; controls set
            // before it keep their new values.
            System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOWd", "<script>alert('数据展示出错!');</script>", false);
        }
    }

    public void Save()
    {
        try
        {            
            // These log fields are shared by every log row below, and each is overwritten before
            // its GetOperLog call.
            string MODULE_NAME = "系统设置";
            string LOG_DESC = "";
            string OPER_TYPE = "U";
            string OPER_DESC = "";
            string OPER_TABLE = "t_sys_system";


            //单据自动保存
            if (this.rdoSheetAutoSaveN.Checked)
            {
                // Auto-save uses if/else, so anything but a checked N writes 1. The pairs after it
                // use else-if, so when neither button of a pair is checked, that key is not
                // written and keeps its stored value.
                PubClass.SetSystemValue("sheet_auto_save", "0");
            }
            else
            {
                PubClass.SetSystemValue("sheet_auto_save", "1");
            }
            //单据审核后打印,单据保存后是否提示审核
            if (this.rdoSheetPrintN.Checked)
            {
                PubClass.SetSystemValue("PrtAfterApprove", "0");
            }
            else if (this.rdoSheetPrintY.Checked)
            {
                PubClass.SetSystemValue("PrtAfterApprove", "1");
            }

            //开单界面金额数量显示设置
            if (this.rdoQtyAmtN.Checked)
            {
                PubClass.SetSystemValue("sheet_qty_amt", "0");
            }
            else if (this.rdoQtyAmtY.Checked)
            {
                PubClass.SetSystemValue("sheet_qty_amt", "1");
            }
            //POS小票打印方式（主要分两层：网络打印和驱动打印）
            if (this.TDPOSPrintModeN.Checked)
            {
                PubClass.SetSystemValue("pos_print_mode", "0");
            }
            else if (this.TDPOSPrintModeY.Checked)
            {
                PubClass.SetSystemValue("pos_print_mode", "1");
            }
            //Pos小票打印纸张大小
            if (this.rdoPOSPrintPage58.Checked)
            {
                // The 58 mm button maps to 0 and 80 mm to 1, the same encoding Show reads back
                // when it decides whether to disable the print-mode pair.
                PubClass.SetSystemValue("Sheet_POS_Print_80MM", "0");
            }
            else if (this.rdoPOSPrintPage80.Checked)
            {
                PubClass.SetSystemValue("Sheet_POS_Print_80MM", "1");
            }
            //扫码枪录入成功后光标跳到下一格
            if (this.rdoEnterAsDownN.Checked)
            {
                PubClass.SetSystemValue("qtyEnterAsDown", "0");
            }
            else if (this.rdoEnterAsDownY.Checked)
            {
                PubClass.SetSystemValue("qtyEnterAsDown", "1");
            }

            //记录单据审核后才可以打印日志
            LOG_DESC = "单据审核后才能打印:" + (this.rdoSheetPrintN.Checked ? "不启用" : "启用");
            // Log rows are written only for print after approval, the approval prompt, the store
            // title and the font size. Auto-save, quantity display, print mode, paper size and
            // Enter behaviour are saved without a log row.
            OPER_DESC = this.rdoSheetPrintN.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(MODULE_NAME, LOG_DESC, OPER_TYPE, OPER_DESC, OPER_TABLE);

            //单据保存后是否提示审核
            if (this.rdoSheetApproveN.Checked)
            {
                PubClass.SetSystemValue("Prompt_approve", "0");
            }
            else if (this.rdoSheetApproveY.Checked)
            {
                PubClass.SetSystemValue("Prompt_approve", "1");
            }
            //记录单据保存后是否提示审核日志
            LOG_DESC = "单据保存后提示审核:" + (this.rdoSheetApproveN.Checked ? "不启用" : "启用");
            OPER_DESC = this.rdoSheetApproveN.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(MODULE_NAME, LOG_DESC, OPER_TYPE, OPER_DESC, OPER_TABLE);

            //单据模板(除模板1外)打印门店(仓库)名称
            if (this.rdoSheetTitleN.Checked)
            {
                PubClass.SetSystemValue("print_so_title", "0");
            }
            else if (this.rdoSheetTitleY.Checked)
            {
                PubClass.SetSystemValue("print_so_title", "1");
            }
            //记录单据模板(除模板1外)打印门店(仓库)名称日志
            LOG_DESC = "单据模板(除模板1外)打印门店(仓库)名称：" + (this.rdoSheetTitleN.Checked ? "不启用" : "启用");
            OPER_DESC = this.rdoSheetTitleN.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(MODULE_NAME, LOG_DESC, OPER_TYPE, OPER_DESC, OPER_TABLE);


            //单据自定义打印明细中字体设置
            PubClass.SetSystemValue("sheet_font_size", this.txtFontSize.Text.Trim());
            //记录单据自定义打印明细中字体设置
            LOG_DESC = "单据自定义打印明细中字体设置：" + this.txtFontSize.Text;
            // The log uses the untrimmed text while the stored value is trimmed, and any text is
            // accepted; Show turns a blank stored size back into 13.
            OPER_DESC = this.txtFontSize.Text;
            PubClass.GetOperLog(MODULE_NAME, LOG_DESC, OPER_TYPE, OPER_DESC, OPER_TABLE);

            // Reached only when every write and log call succeeded. An exception at any step shows
            // the failure alert, and writes made before it stay stored.
            BasePage.Alert("保存成功！", this.Page);
        }
        catch
        {
            BasePage.Alert("保存失败！", this.Page);
        }
    }

    public void SetDefault()
    {
        try
        {
            // Writes 19 fixed values, among them keys with no control on this page, such as the
            // prompt_zero, trans, dcm and pos_plu settings. pos_print_mode, Sheet_POS_Print_80MM,
            // sheet_qty_amt and qtyEnterAsDown are not reset here, so Show reloads their stored
            // values unchanged.
            PubClass.SetSystemValue("sheet_auto_save", "1");
            PubClass.SetSystemValue("PrtAfterApprove", "0");
            PubClass.SetSystemValue("Prompt_approve", "1");
            PubClass.SetSystemValue("prompt_zero", "1");
            PubClass.SetSystemValue("prompt_zero_OnlyHQ", "0");
            PubClass.SetSystemValue("print_so_title", "0");
            PubClass.SetSystemValue("sheet_font_size", "13");
            PubClass.SetSystemValue("trans_appr_hq", "1");
            PubClass.SetSystemValue("trans_appr_area", "1");
            PubClass.SetSystemValue("trans_sheet_app", "0");
            PubClass.SetSystemValue("trans_in_by_send", "1");
            PubClass.SetSystemValue("dcm_in_out", "0");
            PubClass.SetSystemValue("dcm_fast_in", "0");
            PubClass.SetSystemValue("branch_scheme_price", "1");
            PubClass.SetSystemValue("no_price_warming", "1");
            PubClass.SetSystemValue("pos_plu_freshno", "22");
            PubClass.SetSystemValue("pos_plu_freshamt", "2");
            PubClass.SetSystemValue("pos_plu_freshqty", "2");
            PubClass.SetSystemValue("pos_plu_id_format", "0/5");
            // Needed because Page_Load reloads only on the first request; without this call, the
            // radios would still show the choices from before the reset.
            Show();
            RegisterJs2("sheetLog", "SheetSettingLog()", this.Page);
            BasePage.Alert("还原默认成功！", this.Page);
        }
        catch (Exception exp)
        {
            // The failure alert includes the exception text; keys written before the failure stay
            // at their reset values.
            BasePage.Alert("还原默认失败！\n" + exp.Message, this.Page);
        }
    }

    #endregion
}
