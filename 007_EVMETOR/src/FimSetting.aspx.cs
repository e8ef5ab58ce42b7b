/*
 * Edits the settlement settings held through PubClass.GetSystemValue and SetSystemValue: the
 * default number of days until payment (external_acc) and five switches, each shown as a yes/no
 * radio pair. Show fills the controls on the first request and again after SetDefault. Save writes
 * each setting and then logs one operation-log entry for it. SetDefault resets only the day count
 * to 30. Exceptions are caught and shown as alerts.
 */
using System;
using System.Web;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.BLL;
using System.Web.UI;
using EVMETOR.WebControlNew;
using System.Web.UI.WebControls;
using System.Data.OleDb;

public partial class ProCode_Fim_FimSetting : BasePage
{

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Show();
        }
        // Runs on every request so the query div height is set again after postbacks.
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
    /// 显示
    /// </summary>
    public void Show()
    { 
        try
        {
            // An empty external_acc is displayed as 30, the same value SetDefault writes.
            if (PubClass.GetSystemValue("external_acc") == "")
            {
                this.txtPayDate.Text = "30";
            }
            else
            {
                this.txtPayDate.Text = PubClass.GetSystemValue("external_acc");
            }

            // Only an exact "1" checks Yes here, as with gx_dp_cp and isEditPayTime. pay_atonce
            // and app_for_lowerlevel instead show Yes for any value other than "0".
            if (PubClass.GetSystemValue("Purchase_atuo_pay").Equals("1"))
            {
                rdoAtuoPayY.Checked = true;
                rdoAtuoPayN.Checked = false;
            }else{
                rdoAtuoPayN.Checked = true;
                rdoAtuoPayY.Checked = false;
            }

            if (PubClass.GetSystemValue("pay_atonce", "0").Equals("0"))
            {
                rdozidongSupN.Checked = true;
                rdozidongSupY.Checked = false;
            }else{
                rdozidongSupN.Checked = false;
                rdozidongSupY.Checked = true;
            }

            string app_for_lowerlevel = PubClass.GetSystemValue("app_for_lowerlevel", "0");
            if (app_for_lowerlevel.Equals("0"))
            {
                rdoApproveForLowerLevelN.Checked = true;
                rdoApproveForLowerLevelY.Checked = false;
            }
            else
            {
                rdoApproveForLowerLevelN.Checked = false;
                rdoApproveForLowerLevelY.Checked = true;
            }

            if (PubClass.GetSystemValue("gx_dp_cp").Equals("1"))
            {
                rdoDPN.Checked = false;
                rdoDPY.Checked = true;
            }
            else
            {
                rdoDPN.Checked = true;
                rdoDPY.Checked = false;
            }

            if (PubClass.GetSystemValue("isEditPayTime", "0").Equals("1"))
            {
                rdoEditPayTimeY.Checked = true;
                rdoEditPayTimeN.Checked = false;
            }
            else
            {
                rdoEditPayTimeY.Checked = false;
                rdoEditPayTimeN.Checked = true;
            }
        }
        catch (Exception ex)
        {
            Alert("数据展示失败！\n" + ex.Message, this.Page);
        }
    }

    /// <summary>
    /// Only external_acc is reset; the five switches keep their stored values.
    /// </summary>
    public void SetDefault()
    {
        try
        {
            PubClass.SetSystemValue("external_acc", "30");

            Show();
            Alert("还原默认成功！", this.Page);
        }
        catch (Exception ex)
        {
            Alert("还原默认失败！\n" + ex.Message, this.Page);
        }
    }

    /// <summary>
    /// Settings are written one after another, so an exception partway leaves the earlier ones
    /// already saved.
    /// </summary>
    public void Save()
    {
        try
        {
            //操作日志记录
            string operType = "结算设置";
            string operContent = "";
            string operTypeCode = "U";//新增A 修改U ,删除D
            string opernew = "";
            string tableName = "t_sys_system";
            string payDate = this.txtPayDate.Text.Trim();
            if (payDate == "")
            {
                Alert("付款日期默认为业务发生后N天不能为空,请重新输入!", this.Page);
                this.txtPayDate.Focus();
                return;
            }
            // A non-numeric entry makes Convert.ToDecimal throw before anything is written, and
            // the catch shows the failure alert. Decimal text is stored as typed, e.g. "12.50".
            decimal PayDay = Convert.ToDecimal(payDate);
            PubClass.SetSystemValue("external_acc", PayDay.ToString());
            operContent = "设置付款日期默认为业务发生后天数为：" + this.txtPayDate.Text;
            opernew = this.txtPayDate.Text;
            PubClass.GetOperLog(operType, operContent, operTypeCode, opernew, tableName);


            // When neither radio is checked, the stored value is left unchanged, but the log entry
            // is still written.
            if(this.rdoAtuoPayN.Checked)
            {
                PubClass.SetSystemValue("Purchase_atuo_pay", "0");
            }
            else if (this.rdoAtuoPayY.Checked)
            {
                PubClass.SetSystemValue("Purchase_atuo_pay", "1");
            }
            operContent = "采购收货、采购退货审核后提示付款："+ (this.rdoAtuoPayN.Checked ? "不启用" : "启用");
            opernew = this.rdoAtuoPayN.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(operType, operContent, operTypeCode, opernew, tableName);

            if (this.rdozidongSupN.Checked)
            {
                PubClass.SetSystemValue("pay_atonce", "0");
            }
            else if (this.rdozidongSupY.Checked)
            {
                PubClass.SetSystemValue("pay_atonce", "1");
            }
            operContent = "批发销售、批发退货审核后提示付款："+ (this.rdozidongSupY.Checked ? "启用" : "不启用");
            opernew = this.rdozidongSupY.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(operType, operContent, operTypeCode, opernew, tableName);

            if (this.rdoApproveForLowerLevelN.Checked)
            {
                PubClass.SetSystemValue("app_for_lowerlevel", "0");
            }
            else if (this.rdoApproveForLowerLevelY.Checked)
            {
                PubClass.SetSystemValue("app_for_lowerlevel", "1");
            }
            operContent = "总部可为下属门店所做客户结算单进行审核："+ (this.rdoApproveForLowerLevelY.Checked ? "启用" : "不启用");
            opernew = this.rdoApproveForLowerLevelY.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(operType, operContent, operTypeCode, opernew, tableName);

            // Unlike the pairs above, anything other than No being checked writes "1".
            if (this.rdoDPN.Checked)
            {
                PubClass.SetSystemValue("gx_dp_cp", "0");
            }
            else
            {
                PubClass.SetSystemValue("gx_dp_cp", "1");
            }
            operContent = "供应商结算先对账后结算模式：" + (this.rdoDPY.Checked ? "启用" : "不启用");
            opernew = this.rdoDPY.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(operType, operContent, operTypeCode, opernew, tableName);

            // Written as "0" whenever Yes is unchecked, so this setting is always stored on save.
            string strvalue = rdoEditPayTimeY.Checked ? "1" : "0";
            PubClass.SetSystemValue("isEditPayTime", strvalue);
            opernew = this.rdoEditPayTimeY.Checked ? "启用" : "不启用";
            operContent = "允许修改付款时间";
            PubClass.GetOperLog(operType, operContent, operTypeCode, opernew, tableName);

            Alert("保存成功！", this.Page);
        }
        catch (Exception ex)
        {
            Alert("保存失败！\n" + ex.Message, this.Page);
        }
    }
}
