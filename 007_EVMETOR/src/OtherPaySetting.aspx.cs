/*
 * Settings page for five system values stored under yzf_ keys: two keys, a merchant number, a
 * print flag and a print count. Show copies the stored values into the form on first load. Save
 * writes each form value back and records an operation-log entry after each one. SetDefault
 * overwrites all five with fixed values.
 */
using System;
using EVMETOR.Common;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.BLL;
using System.Web.UI;
using System.Web.UI.WebControls;
using EVMETOR.ESHOP5.Application;

public partial class ProCode_Adm_OtherPaySetting : BasePage
{
    #region 页面加载
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
            Show();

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
    #endregion

    #region 展示设置
    public void Show()
    {
        try
        {
            
            this.txtKEY.Text = PubClass.GetSystemValue("yzf_key", "");
            this.txtMD5KEY.Text = PubClass.GetSystemValue("yzf_md5key", "");
            this.txtYZFSHH.Text = PubClass.GetSystemValue("yzf_mch_id", "");
            // The checkbox is ticked only when the stored flag is exactly "1"; a missing flag
            // reads as "0".
            this.cbxISYZFPrint.Checked = PubClass.GetSystemValue("yzf_is_print", "0") == "1" ? true : false;
            this.txtYZFPrintNum.Text = PubClass.GetSystemValue("yzf_print_num", "0");
        }
        catch
        {
            ScriptManager.RegisterStartupScript(Page, this.GetType(), "SHOWd", "<script>alert('数据展示出错!');</script>", false);
        }
    }
    #endregion 展示设置

    #region 设置保存
    public void Save()
    {
        string strModule = "系统设置";
        string sDetail = "";
        string informationAdd = "U";
        string iValue = "";
        string ssTable = "t_sys_system";

        // Each value is written before its log entry. If any call throws, the values already
        // written stay saved and only the failure alert shows.
        try
        {
            PubClass.SetSystemValue("yzf_key", this.txtKEY.Text.Trim());
            // Both key values are logged as "******", so the log never holds the key text. The
            // merchant number, flag and count are logged as entered.
            sDetail = "翼支付交易KEY：******";
            iValue = "******";
            PubClass.GetOperLog(strModule, sDetail, informationAdd, iValue, ssTable);          
  
            PubClass.SetSystemValue("yzf_md5key", this.txtMD5KEY.Text.Trim());
            sDetail = "翼支付MD5KEY：******";
            iValue = "******";
            PubClass.GetOperLog(strModule, sDetail, informationAdd, iValue, ssTable);
          
            PubClass.SetSystemValue("yzf_mch_id", this.txtYZFSHH.Text.Trim());
            sDetail = "翼支付商户号：" + this.txtYZFSHH.Text;
            iValue = this.txtYZFSHH.Text;
            PubClass.GetOperLog(strModule, sDetail, informationAdd, iValue, ssTable);
         
            PubClass.SetSystemValue("yzf_is_print", this.cbxISYZFPrint.Checked ? "1" : "0");
            sDetail = "翼支付打印：" + (this.cbxISYZFPrint.Checked ? "开启" : "关闭");
            iValue = this.cbxISYZFPrint.Checked? "1" : "0";
            PubClass.GetOperLog(strModule, sDetail, informationAdd, iValue, ssTable);

            // The print count is stored as trimmed text with no number check here, while the log
            // entry uses the untrimmed text.
            PubClass.SetSystemValue("yzf_print_num", this.txtYZFPrintNum.Text.Trim());
            sDetail = "翼支付打印次数：" + this.txtYZFPrintNum.Text;
            iValue = this.txtYZFPrintNum.Text;
            PubClass.GetOperLog(strModule, sDetail, informationAdd, iValue, ssTable);
         
          

            BasePage.Alert("保存成功！", this.Page);
        }
        catch
        {
            BasePage.Alert("保存失败！", this.Page);
        }
    }
    #endregion 设置保存

    #region 恢复上次保存前的设置

    public void SetDefault()
    {
        try
        {
            // Resets to empty keys and merchant number, printing off and a print count of "1".
            // This differs from the "0" that Show falls back to when no count is stored. Nothing
            // is logged for a reset.
            PubClass.SetSystemValue("yzf_key", "");
            PubClass.SetSystemValue("yzf_md5key", "");
            PubClass.SetSystemValue("yzf_mch_id", "");
            PubClass.SetSystemValue("yzf_is_print", "0");
            PubClass.SetSystemValue("yzf_print_num", "1");
            BasePage.Alert("还原默认成功！", this.Page);
        }
        catch (Exception ex)
        {
            // The exception message is appended to the failure alert.
            BasePage.Alert("还原默认失败！\n" + ex.Message, this.Page);
        }
    }

    #endregion
}
