/*
 * Privacy settings page for two system values. The first sets how member names and phone numbers
 * are shown ("0", "1" or "2"). The second sets whether six phone digits are hidden on front-end
 * prints ("0" or "1"). Show maps the stored values onto radio buttons on first load. Save maps the
 * buttons back, stores each value and logs the choice in readable form; exceptions from Save reach
 * btnSave_Click, which shows their message.
 */
using System;
using EVMETOR.Common;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.BLL;
using System.Web.UI;
public partial class ProCode_Adm_PrivacySetting : BasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
         // Registers this page type with AjaxPro on every request so client script can call its
         // Ajax methods.
         AjaxPro.Utility.RegisterTypeForAjax(typeof(ProCode_Adm_PrivacySetting), this.Page);
        if (!IsPostBack)
        {
            SaveCheck();
            Show();
        }
        RegisterJs("SetDivHegith(0, '', 'divQuery',50);$('#divTree').height(window.screen.availHeight-window.screenTop - 80);",this.Page);
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            Save();
            BasePage.Alert("保存成功！", this.Page);
        }
        catch (Exception ex)
        {
            BasePage.Alert("保存失败！\n" + ex.Message, this.Page);
        }
    }
    /// <summary>
    /// 设置保存检查
    /// </summary>
    /// <returns></returns>
    private bool SaveCheck()
    {
        return true;
    }
    /// <summary>
    /// 展示当前设置
    /// </summary>
    private void Show()
    {
        try
        {
            String nameOrPhone_ShowType = PubClass.GetSystemValue("nameOrPhone_ShowType", "0");
            String pos_hide_tel_six = PubClass.GetSystemValue("pos_hide_tel_six", "0");
            // "0" selects hidden-but-revealable and "1" selects hidden; any other stored value
            // falls through to the show option.
            if (nameOrPhone_ShowType.Equals("0"))
            {
                //隐藏(点击可显示)
                rdoHiddenY.Checked = true;
                rdoHiddenN.Checked = false;
                rdoShow.Checked = false;
            }
            else if (nameOrPhone_ShowType.Equals("1"))
            {
                //隐藏（点击不可显示）
                rdoHiddenY.Checked = false;
                rdoHiddenN.Checked = true;
                rdoShow.Checked = false;
            }
            else
            {
                //显示
                rdoHiddenY.Checked = false;
                rdoHiddenN.Checked = false;
                rdoShow.Checked = true;
            }
            // Only "0" selects the not-enabled option; any other value counts as enabled.
            if (pos_hide_tel_six.Equals("0"))
            {
                //不启用
                rdotelsixHiddenN.Checked = true;
                rdotelsixHiddenY.Checked = false;
            }
            else
            {
                //启用
                rdotelsixHiddenN.Checked = false;
                rdotelsixHiddenY.Checked = true;
            }
        }
        catch (Exception)
        {
            ScriptManager.RegisterStartupScript(Page, this.GetType(), "SHOWd", "<script>alert('数据展示出错!');</script>", false);
        }
    }
    /// <summary>
    /// 保存
    /// </summary>
    private void Save()
    {
        string strModule = "系统设置";
        string sDetail = "";
        string informationAdd = "U";
        string iValue = "";
        string ssTable = "t_sys_system";
        string nameOrPhone_ShowType = "0";
        string pos_hide_tel_six = "0";
        
        sDetail = "会员姓名、手机号显示方式";
        // The show option maps to "2" and the revealable hidden option to "0". Everything else,
        // including no button checked, maps to "1".
        nameOrPhone_ShowType = rdoShow.Checked ? "2" : (rdoHiddenY.Checked ? "0" : "1");
        PubClass.SetSystemValue("nameOrPhone_ShowType", nameOrPhone_ShowType);
        iValue = rdoShow.Checked==true?"显示":rdoHiddenY.Checked==true?"隐藏（点击可显示）":"隐藏（点击不可显示）";
        // The log records the text of the choice, not the stored code.
        PubClass.GetOperLog(strModule, sDetail, informationAdd, iValue, ssTable);
        sDetail = "前台打印会员手机号隐藏6位";
        pos_hide_tel_six = rdotelsixHiddenY.Checked ? "1" : "0";
        // Each value is written even when unchanged and gets its own log entry.
        PubClass.SetSystemValue("pos_hide_tel_six", pos_hide_tel_six);
        iValue = rdotelsixHiddenY.Checked ? "启用" : "不启用";
        PubClass.GetOperLog(strModule, sDetail, informationAdd, iValue, ssTable);
      
    }
}
