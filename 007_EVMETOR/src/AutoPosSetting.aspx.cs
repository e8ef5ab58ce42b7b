/*
 * Lets an operator view, save and reset the eight receipt text settings: a title, one extra line
 * and six footer lines, each stored as a system value under its own key. On first load, Show reads
 * each key into its text box, using a fallback literal when the key is unset. The save button
 * writes each trimmed box back through PubClass.SetSystemValue and logs one operation entry per
 * field. The default button writes fixed literals and then calls Show, so the boxes display what
 * was just stored. The fallbacks in Show and the literals in SetDefault are the same values, so a
 * changed default must be changed in both.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.Common;
using EVMETOR.ISHOP4.MODEL;

public partial class ProCode_Adm_AutoPosSetting : BasePage
{
    #region Page Event

    /// <summary>
    /// Show runs only on the first request, because on a postback it would overwrite the posted
    /// edits before btnSave_Click reads them.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        AjaxPro.Utility.RegisterTypeForAjax(typeof(ProCode_Adm_AutoPosSetting), Page);

        if (!IsPostBack)
        {
            Show();

        }
        // This script is registered on every request, postbacks included, so the layout sizing is
        // reapplied after each round trip.
        RegisterJs("SetDivHegith(0, '', 'divQuery',50);", this.Page);
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        Save();
    }
    #endregion

    protected void btnDefault_Click(object sender, EventArgs e)
    {
        SetDefault();
    }

    public void Show()
    {
        try
        {
            // The second argument is the value shown when the key has no stored value, and it
            // matches the literal SetDefault writes for the same key.
            this.txtpos_prn_title.Text = PubClass.GetSystemValue("autopos_prn_title", "示例ESHOP5");
            this.txtpos_prn_title1.Text = PubClass.GetSystemValue("autopos_prn_title1", "");
            this.txtpos_prn_footer.Text = PubClass.GetSystemValue("autopos_prn_footer", "谢谢惠顾！");
            this.txtpos_prn_footer2.Text = PubClass.GetSystemValue("autopos_prn_footer2", "欢迎下次光临！");
            this.txtpos_prn_footer3.Text = PubClass.GetSystemValue("autopos_prn_footer3", "");
            this.txtpos_prn_footer4.Text = PubClass.GetSystemValue("autopos_prn_footer4", "");
            this.txtpos_prn_footer5.Text = PubClass.GetSystemValue("autopos_prn_footer5", "");
            this.txtpos_prn_footer6.Text = PubClass.GetSystemValue("autopos_prn_footer6", "");
        }
        catch
        {
            // A failure here stops the remaining boxes from being filled, and the user sees only a
            // browser alert with no detail.
            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOWd", "<script>alert('数据展示出错!');</script>", false);
        }
    }

    /// <summary>
    /// Each field is written and then logged before the next one, and des and message are reused
    /// for every field. The stored value is trimmed but the logged text is not, so " Shop " is
    /// stored as "Shop" and logged as " Shop ".
    /// </summary>
    public void Save()
    {
        string moduleName = "系统设置";
        string des = "";
        string oper_flag = "U";
        string message = "";
        string tableName = "t_sys_system";
        try
        {
            // The writes are separate calls, so if a later one throws, the earlier ones stay
            // written and the failure alert is shown.
            PubClass.SetSystemValue("autopos_prn_title", this.txtpos_prn_title.Text.Trim());
            des = "小票标题：" + this.txtpos_prn_title.Text;
            message = this.txtpos_prn_title.Text;
            PubClass.GetOperLog(moduleName, des, oper_flag, message, tableName);

            PubClass.SetSystemValue("autopos_prn_title1", this.txtpos_prn_title1.Text.Trim());
            des = "附加信息1：" + this.txtpos_prn_title1.Text;
            message = this.txtpos_prn_title1.Text;
            PubClass.GetOperLog(moduleName, des, oper_flag, message, tableName);

            PubClass.SetSystemValue("autopos_prn_footer", this.txtpos_prn_footer.Text.Trim());
            des = "票尾信息1：" + this.txtpos_prn_footer.Text;
            message = this.txtpos_prn_footer.Text;
            PubClass.GetOperLog(moduleName, des, oper_flag, message, tableName);

            PubClass.SetSystemValue("autopos_prn_footer2", this.txtpos_prn_footer2.Text.Trim());
            des = "票尾信息2：" + this.txtpos_prn_footer2.Text;
            message = this.txtpos_prn_footer2.Text;
            PubClass.GetOperLog(moduleName, des, oper_flag, message, tableName);

            PubClass.SetSystemValue("autopos_prn_footer3", this.txtpos_prn_footer3.Text.Trim());
            des = "票尾信息3：" + this.txtpos_prn_footer3.Text;
            message = this.txtpos_prn_footer3.Text;
            PubClass.GetOperLog(moduleName, des, oper_flag, message, tableName);

            PubClass.SetSystemValue("autopos_prn_footer4", this.txtpos_prn_footer4.Text.Trim());
            des = "票尾信息4：" + this.txtpos_prn_footer4.Text;
            message = this.txtpos_prn_footer4.Text;
            PubClass.GetOperLog(moduleName, des, oper_flag, message, tableName);

            PubClass.SetSystemValue("autopos_prn_footer5", this.txtpos_prn_footer5.Text.Trim());
            des = "票尾信息5：" + this.txtpos_prn_footer5.Text;
            message = this.txtpos_prn_footer5.Text;
            PubClass.GetOperLog(moduleName, des, oper_flag, message, tableName);

            PubClass.SetSystemValue("autopos_prn_footer6", this.txtpos_prn_footer6.Text.Trim());
            des = "票尾信息6：" + this.txtpos_prn_footer6.Text;
            message = this.txtpos_prn_footer6.Text;
            PubClass.GetOperLog(moduleName, des, oper_flag, message, tableName);
            // The success alert is reached only after all eight writes and log entries have
            // completed.
            BasePage.Alert("保存成功！", this.Page);
        }
        catch
        {
            BasePage.Alert("保存失败！", this.Page);
        }
    }

    /// <summary>
    /// Restores the receipt texts this page shows to their built-in defaults and reloads the
    /// fields.
    /// </summary>
    public void SetDefault()
    {
        try
        {
            PubClass.SetSystemValue("autopos_prn_title", "示例ESHOP5");
            PubClass.SetSystemValue("autopos_prn_title1", "");
            PubClass.SetSystemValue("autopos_prn_footer", "谢谢惠顾！");
            PubClass.SetSystemValue("autopos_prn_footer2", "欢迎下次光临！");
            PubClass.SetSystemValue("autopos_prn_footer3", "");
            PubClass.SetSystemValue("autopos_prn_footer4", "");
            PubClass.SetSystemValue("autopos_prn_footer5", "");
            PubClass.SetSystemValue("autopos_prn_footer6", "");
            // Show reloads the boxes from storage, so they show the defaults rather than the
            // values posted with the button click.
            Show();
            BasePage.Alert("还原默认成功！", this.Page);
        }
        catch (Exception es)
        {
            // Unlike Save, the failure alert here includes the exception message.
            BasePage.Alert("还原默认失败！\n" + es.Message, this.Page);
        }

    }
}
