/*
 * Validates the promotion plan form, checking fields in a fixed order and stopping at the first
 * failure. A failure sets retMessage to a user-facing message and returns false, while true means
 * every check passed.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.Common;

/// <summary>
/// 方案管理
/// </summary>
public partial class ProCode_Prc_PromotionGuide : BasePage
{
    /// <summary>
    /// 验证是否输入完整
    /// </summary>
    private Boolean MasterValid(ref string retMessage)
    {
        // Cleared first so that a true result always comes with an empty message.
        retMessage = string.Empty;

        if (this.txtPlanName.Text.Trim() == string.Empty)
        {
            retMessage = "方案名称不能为空，请重新输入！";
            return false;
        }

        DateTime b_d = DateTime.Now;
        DateTime e_d = DateTime.Now;
        // Each date is joined with its time of day, so the start is the first date at the start
        // time and the end is the last date at the end time.
        if (!(DateTime.TryParse(this.txtBeginAndEnd.Text + " " + this.txtStart.Text, out b_d) &&
             DateTime.TryParse(this.txtBeginAndEnd.Text2 + " " + this.txtEnd.Text, out e_d)
            ))
        {
            retMessage = "促销日期或促销时段有误！";
            return false;
        }

        if (b_d > e_d)
        {
            retMessage = "促销开始日期不能大于促销结束日期！";
            return false;
        }

        DateTime d1 = DateTime.Now;
        DateTime d2 = DateTime.Now;

        // Both times go onto today's date so that only the clock times are compared; for example,
        // 22:00 to 08:00 is rejected even when the plan spans several days.
        DateTime.TryParse(d1.ToString("yyyy-MM-dd") + " " + this.txtStart.Text, out d1);
        DateTime.TryParse(d2.ToString("yyyy-MM-dd") + " " + this.txtEnd.Text, out d2);

        if (d1 >= d2)
        {
            retMessage = "促销开始时间不能大于或等于促销结束时间！";
            return false;
        }

        if (this.GetWeek() == "0000000")
        {
            retMessage = "促销日期必须存在至少一天!";
            return false;
        }

        if (this.txtVipType.objNo.Text.Trim() == string.Empty)
        {
            retMessage = "会员等级不能为空！";
            return false;
        }

        //'检验是否存在此会员等级
        if (this.txtVipType.objNo.Text.Trim() != "ALL" && this.txtVipType.objNo.Text.Trim() != "N" && this.txtVipType.objNo.Text.Trim() != "Y")
        {
            EVMETOR.ISHOP4.BLL.RMVipTypeBll objBll = new RMVipTypeBll();
            if (!objBll.Exists(this.txtVipType.objNo.Text.Trim()))
            {
                retMessage = "输入会员等级不存在！请重新输入";
                return false;
            }
        }

        if (this.txtBranchList.Text.Trim() == string.Empty)
        {
            retMessage = "分店选择不能为空！";
            return false;
        }

        return true;
    }
}
