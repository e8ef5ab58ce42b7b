/*
 * Edits four system settings for the one-card service: id, user, password and status. Show reads
 * them with fallback defaults. Save writes each one from the form and logs an operation record
 * after every write. SetDefault writes the default values back. All reads and writes go through
 * PubClass.
 */
using System;

using System.Web.UI;
using EVMETOR.ISHOP4.BLL;

public partial class ProCode_Adm_OneCardSetting : BasePage
{
    #region 屏蔽功能

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack) { Show(); }
        // Registered on every request, postbacks included, so the layout script runs again after
        // each save.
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

    public void Show()
    {
        try
        {
            //一卡通编号
            txtICId.Text = PubClass.GetSystemValue("ICId", "01");
            //一卡通用户
            txtICUser.Text = PubClass.GetSystemValue("ICUser", "");
            //一卡通密码
            txtICPwd.Attributes.Add("value", PubClass.GetSystemValue("ICPwd", ""));
            //一卡通状态
            txtICStatus.SelectedValue = PubClass.GetSystemValue("ICStatus", "1");
        }
        catch
        {
            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOWd", "<script>alert('数据展示出错!');</script>", false);
        }
    }

    public void Save()
    {
        string operType = "系统设置";
        string operMemo = ""; string optType = "U"; string kc02 = ""; string tableId = "t_sys_system";
        // Each setting is saved and logged in turn; an exception stops the rest, and the settings
        // already written stay saved.
        try
        {
            //更新一卡通编号
            PubClass.SetSystemValue("ICId", txtICId.Text.Trim());
            operMemo = "一卡通编号：" + txtICId.Text;
            kc02 = txtICId.Text;
            PubClass.GetOperLog(operType, operMemo, optType, kc02, tableId);
            //更新一卡通用户
            PubClass.SetSystemValue("ICUser", txtICUser.Text.Trim());
            operMemo = "一卡通用户：" + txtICUser.Text;
            kc02 = txtICUser.Text;
            PubClass.GetOperLog(operType, operMemo, optType, kc02, tableId);
            //更新一卡通密码
            PubClass.SetSystemValue("ICPwd", txtICPwd.Text.Trim());
            // The password itself is masked in the log record.
            operMemo = "一卡通密码：******";
            kc02 = "******";
            PubClass.GetOperLog(operType, operMemo, optType, kc02, tableId);
            //更新一卡通状态
            PubClass.SetSystemValue("ICStatus", txtICStatus.SelectedValue.Trim());
            operMemo = "一卡通状态：" + txtICStatus.SelectedValue;
            kc02 = txtICStatus.SelectedValue;
            PubClass.GetOperLog(operType, operMemo, optType, kc02, tableId);
            Alert("保存成功！", this.Page);
        }
        catch
        {
            Alert("保存失败！", this.Page);
        }
    }

    /// <summary>
    /// The defaults match Show's fallbacks. Nothing is logged and the form is not refreshed, so the
    /// boxes keep their old values until the page reloads.
    /// </summary>
    public void SetDefault()
    {
        try
        {
            //一卡通编号
            PubClass.SetSystemValue("ICId", "01");
            //一卡通用户
            PubClass.SetSystemValue("ICUser", "");
            //一卡通密码
            PubClass.SetSystemValue("ICPwd", "");
            //一卡通状态
            PubClass.SetSystemValue("ICStatus", "1");
            Alert("还原默认成功！", this.Page);
        }
        catch (Exception ex)
        {
            Alert("还原默认失败！\n" + ex.Message, this.Page);
        }
    }
    #endregion
}
