/*
 * Edits the POS card-reader and card-number settings stored as system values: card type, IC type,
 * reader type and port, baud rate, card-number prefix and suffix, and an M1 card password.
 * showData loads each value into its control, btnSave_Click writes the controls back, and
 * SetDefault writes fixed defaults and reloads. All reads and writes pass through two helpers that
 * call CommonBLL.GetSystemValue and SetSystemValue with the key.
 */
using System;
using System.Web;
using System.Web.UI;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ESHOP5.PublicComponent;

/// <summary>
/// 全局公用模块设置
/// </summary>
public partial class ProCode_Vip_VipCardSetting : BasePage
{
    /// <summary>
    /// 页面载入事件
    /// </summary>
    /// <param name="sender">被调用者</param>
    /// <param name="e">事件参数</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Controls are filled from the stored settings only on the first request, so postbacks
        // keep what the user edited.
        if (!Page.IsPostBack)
        {
            showData();
        }
        // The layout script is registered on every request, postbacks included.
        BasePage.RegisterJs("SetDivHegith(1, '', 'divQuery');$('#divTree').height(window.screen.availHeight-window.screenTop - 80);", this.Page);
    }
    /// <summary>
    /// 保存
    /// </summary>
    /// <param name="sender">被调用者</param>
    /// <param name="e">事件参数</param>
    public void btnSave_Click(object sender, EventArgs e)
    {
        // Any exception while saving is caught and shown as an alert with its encoded message.
        try
        {
            //卡密码检查
            if (!string.IsNullOrEmpty(txtM1CardPwd.Text.Trim()))
            {
                // The M1 password may be left blank; otherwise it must be exactly 6 characters
                // after trimming, or nothing is saved.
                if (txtM1CardPwd.Text.Trim().Length != 6)
                {
                    Alert("卡密码必须为6位,请重新输入!", this.Page);
                    txtM1CardPwd.Focus();
                    return;
                }
            }
            //IC卡类型
            this.SetValueByPramId("pos_save_card_type", ddlCardType.SelectedValue);
            // The values are written one at a time with no rollback, so a failure partway leaves
            // the earlier keys already saved.
            this.SetValueByPramId("pos_save_ictype", ddlIcType.SelectedValue);
            this.SetValueByPramId("pos_save_Read_type", ddlIcwType.SelectedValue);
            this.SetValueByPramId("pos_save_Read_Coe", ddlConc.SelectedValue);
            this.SetValueByPramId("pos_save_Read_s", txtL.Text.Trim());
            this.SetValueByPramId("pos_vipcard_header", txtCardNoPreText.Text.Trim());
            this.SetValueByPramId("pos_vipcard_footer", txtCardNoAfterText.Text.Trim());
            // The M1 password is stored as the trimmed text of the box.
            this.SetValueByPramId("M1", txtM1CardPwd.Text.Trim());
            ScriptManager.RegisterStartupScript(Page, this.GetType(), "SHOW15", "<script>alert('保存成功!');</script>", false); 
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterStartupScript(Page, this.GetType(), "SHOW16", "<script>alert('保存失败!" + HttpUtility.JavaScriptStringEncode(ex.Message) + "');</script>", false); 
        }
        
    }

    /// <summary>
    /// 页面设置按钮业务事件
    /// <param name="sender">被调用者</param>
    /// <param name="e">事件参数</param>
    /// </summary>
    protected void btnDefault_Click(object sender, EventArgs e)
    {
        // Resets the stored settings rather than just the form fields.
        this.SetDefault();
    }
    /// <summary>
    /// 设置成默认
    /// </summary>
    public void SetDefault()
    {
        try 
        {
            // The four dropdown settings reset to "NONE", the baud rate to "9600", and the prefix,
            // suffix and password to empty.
            this.SetValueByPramId("pos_save_card_type", "NONE");
            this.SetValueByPramId("pos_save_ictype", "NONE");
            this.SetValueByPramId("pos_save_Read_type", "NONE");
            this.SetValueByPramId("pos_save_Read_Coe", "NONE");
            this.SetValueByPramId("pos_save_Read_s", "9600");
            this.SetValueByPramId("pos_vipcard_header", "");
            this.SetValueByPramId("pos_vipcard_footer", "");
            this.SetValueByPramId("M1", "");
            // Reloads the controls from the defaults just written.
            this.showData();
            BasePage.Alert("还原默认成功！", this.Page);
        }
        catch (Exception ex)
        {
            BasePage.Alert("还原默认失败！\n" + ex.Message,this.Page);
        }
    }
    /// <summary>
    /// 显示数据
    /// </summary>
    private void showData()
    {
        try
        {
            // Setting SelectedValue to a value missing from a dropdown throws, which jumps to the
            // catch and leaves the later controls unfilled.
            ddlCardType.SelectedValue = this.GetValueByPramId("pos_save_card_type").Trim();
            ddlIcType.SelectedValue = this.GetValueByPramId("pos_save_ictype").Trim();
            ddlIcwType.SelectedValue = this.GetValueByPramId("pos_save_Read_type").Trim();
            ddlConc.SelectedValue = this.GetValueByPramId("pos_save_Read_Coe").Trim();
            txtL.Text = this.GetValueByPramId("pos_save_Read_s").Trim();
            txtCardNoPreText.Text = this.GetValueByPramId("pos_vipcard_header").Trim();
            txtCardNoAfterText.Text = this.GetValueByPramId("pos_vipcard_footer").Trim();
            // The password box is filled through its Value attribute rather than its Text
            // property.
            txtM1CardPwd.Attributes.Add("Value", this.GetValueByPramId("M1").Trim());
        }
        catch
        {
            // Every load error gives the same generic alert; the exception details are not shown.
            ScriptManager.RegisterStartupScript(Page, this.GetType(), "SHOW", "<script>alert('数据展示出错!');</script>", false); 
        }
    }
    /// <summary>
    /// 根据参数ID取得参数值
    /// </summary>
    /// <param name="pramId">参数id</param>
    /// <returns>参数值</returns>
    private string GetValueByPramId(string pramId)
    {
        // The stored value is trimmed before it reaches the controls.
        return CommonBLL.GetSystemValue(pramId).Trim();
    }
    /// <summary>
    /// 根据参数ID给参数赋值
    /// <param name="pramId">参数id</param>
    /// <returns>参数值</returns>
    /// </summary>
    private bool SetValueByPramId(String key, String value)
    {
        // Returns CommonBLL's result; btnSave_Click and SetDefault do not check it.
        return CommonBLL.SetSystemValue(key, value);
    }
}
