/*
 * Runs month-end settlement for one branch or for all branches through client calls to AjaxPro
 * methods. Page_Load registers the page type with AjaxPro and wires client checks on the period
 * box. On first load it fills the branch list and a default period in yyyyMM form. setBeginEndDate
 * derives the period's begin and end dates from the "MonthSettle_Day" system value and shows them
 * in two single-item lists. MonthSum validates the period, expands "ALL" into a branch list, calls
 * MonthBanlace, and returns an object-literal string for the client script; setBeginEndDate2
 * repeats the date calculation to supply part of that string.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.Common;
using AjaxPro;

public class ProCode_Rpt_MonthBalance : BasePage
{
    protected HtmlHead Head1;
    protected HtmlForm form1;
    protected ScriptManager ScriptManager1;
    protected UpdatePanel UpdatePanel1;
    protected Image Image8;
    protected HtmlGenericControl Span1;
    protected DropDownList ddrbranch_no;
    protected TextBox txtmonth;
    protected Label lblError;
    protected Button btnmonthCount;
    protected DropDownList ddrbegin;
    protected DropDownList ddrend;
    protected Label lblmonth;
    protected Button btnMonth;

    EVMETOR.ISHOP4.BLL.JxcMonthBLL jmbll = new EVMETOR.ISHOP4.BLL.JxcMonthBLL();
    
    protected void Page_Load(object sender, EventArgs e)
    {
        // Sits outside the IsPostBack check, so registration runs on every request, including
        // postbacks.
        AjaxPro.Utility.RegisterTypeForAjax(typeof(ProCode_Rpt_MonthBalance), this.Page);
        if (!IsPostBack)
        {
            // On blur, the client function checkYearMonth validates the period text. A failure
            // disables btnMonth and writes an error into lblError; a pass clicks btnmonthCount so
            // the server recomputes the dates.
            txtmonth.Attributes.Add("onblur", "if(!checkYearMonth(document.getElementById('" + txtmonth.ClientID + "').value)){document.getElementById('" + btnMonth.ClientID + "').disabled = true;document.getElementById('" + lblError.ClientID + "').innerHTML='&nbsp;月结期间输入格式不正确!';document.getElementById('" + txtmonth.ClientID + "').focus();}else{document.getElementById('" + btnmonthCount.ClientID + "').click();}");
            btnMonth.Attributes.Add("onclick", "document.getElementById('divview').style.display = 'block';");
            SetDataList();
        }
    }
    /// <summary>
    /// The branch source depends on the operator. An area operator logged in at "0000" gets the
    /// list for GVar.CBranchAearNo. Other area operators and non-chain users get GetBranchList for
    /// their login branch, and trade type "1" gets the chain main branch list.
    /// </summary>
    private void SetDataList()
    {
        ddrbranch_no.Items.Clear();
        string branchno = GVar.CBranchAearNo;
        string brno = GVar.LoginBranchNo;

        DataTable dt = null;

        if (GVar.IsAreaOper)
        {
            if (brno.Trim() == "0000")
            {
                dt = jmbll.GetBranchListByAreaNo(branchno, brno);
            }
            else
            {
                dt = jmbll.GetBranchList(GVar.LoginBranchNo);
            }
        }
        else
        {
            if (GVar.TradeType == "1")
            {
                dt = jmbll.GetChainMainBranchList(GVar.LoginBranchNo);
            }
            else
            {
                dt = jmbll.GetBranchList(GVar.LoginBranchNo);
            }
        }

        ListItem li = null;
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            li = new ListItem();
            li.Text = "[" + dt.Rows[i]["branch_no"].ToString().Trim() + "]" + dt.Rows[i]["branch_name"].ToString().Trim();
            li.Value = dt.Rows[i]["branch_no"].ToString().Trim();
            ddrbranch_no.Items.Add(li);
        }
        // A single-digit month gets a leading zero so the text is always six characters; month 3
        // becomes the year followed by "03".
        if (System.DateTime.Now.Month.ToString().Length == 1)
        {
            txtmonth.Text = System.DateTime.Now.Year.ToString() + "0" + System.DateTime.Now.Month.ToString();
        }
        else
        {
            txtmonth.Text = System.DateTime.Now.Year.ToString() + System.DateTime.Now.Month.ToString();
        }
        setBeginEndDate();
    }
    protected void btnmonthCount_Click(object sender, EventArgs e)
    {
        setBeginEndDate();
    }
    /// <summary>
    /// Reads the period as four year digits followed by the month. The end date is the settle day
    /// in that month, or the month's last day when that day does not exist (settle day 30 in month
    /// 2). The begin date is the day after the settle day in the previous month. For example,
    /// settle day 25 in month 3 gives day 26 of month 2 to day 25 of month 3.
    /// </summary>
    protected void setBeginEndDate()
    {
        
        string month = txtmonth.Text.Trim();
        string year = month.Substring(0, 4);
        int newmonth = System.Convert.ToInt32(month.Substring(4, month.Length - 4));

        // A month outside 1–12 disables btnMonth and alerts before any date is built.
        if (newmonth < 1 || newmonth > 12)
        {
            btnMonth.Enabled = false;
            Alert("无效的期间数，请重新输入!",this.Page);
            return;
        }
        btnMonth.Enabled = true;
        DateTime begintime = System.DateTime.Now, EndTime = System.DateTime.Now;
        bool isdate = false;
        int newyear;
        // A missing, non-numeric or out-of-range "MonthSettle_Day" falls back to day 1: TryParse
        // leaves 0 on failure, and the range check catches 0. With day 1, a period runs from day 2
        // of the previous month to day 1 of the chosen month.
        string s = PubClass.GetSystemValue("MonthSettle_Day");
        int iday = 0;
        if (string.IsNullOrEmpty(s))
        {
            iday = 1;
        }
        else
        {
            int.TryParse(s, out iday);
        }
        if (iday <= 0 || iday > 31)
        {
            iday = 1;
        }
        try
        {
            EndTime = new DateTime(Convert.ToInt32(year), newmonth, iday);
            isdate = true;
        }
        catch
        {
            isdate = false;
        }
        if (!isdate && iday > 28)
        {
            newmonth = newmonth + 1;
            newyear = System.Convert.ToInt16(year);
            if (newmonth >= 13)
            {
                newmonth = 1;
                newyear += 1;
            }
            DateTime date = new DateTime(newyear, newmonth, 1);
            EndTime = date.AddDays(-1);
        }
        
        isdate = false;
        newyear = System.Convert.ToInt16(year);
        // The month is parsed again because the end-date fallback may have advanced newmonth.
        newmonth = System.Convert.ToInt32(month.Substring(4, month.Length - 4)) - 1;
        int beginday = iday + 1;
        // Month 1 wraps to month 12 of the previous year, so settle day 25 in month 1 begins on
        // day 26 of month 12.
        if (newmonth <= 0)
        {
            newmonth = 12;
            newyear -= 1;
        }

        // When the day after the settle day does not exist in the previous month, the begin date
        // rolls to day 1 of the chosen month; settle day 31 in month 3 therefore covers day 1 to
        // day 31 of month 3.
        if (beginday > GetMonthDays(newyear, newmonth))
        {
            beginday = 1;
            newmonth += 1;
        }

        // Rolling forward from month 12 (chosen month 1, settle day 31) gives month 13, which
        // wraps to month 1 of the chosen year.
        if (newmonth > 12)
        {
            newmonth = newmonth - 12;
            newyear = newyear + 1;
        }
        try
        {
            begintime = new DateTime(newyear, newmonth, beginday);
            isdate = true;
        }
        catch
        {
            isdate = false;
        }

        if (!isdate && beginday > 28)
        {
            newmonth = newmonth + 1;
            if (newmonth >= 13)
            {
                newmonth = 1;
                newyear += 1;
            }
            DateTime date = new DateTime(newyear, newmonth, 1);
            begintime = date.AddDays(-1);
        }
        ddrbegin.Items.Clear();
        ddrend.Items.Clear();
        ListItem li = new ListItem();
        li.Text = begintime.ToString("yyyy-MM-dd");
        li.Value = begintime.ToString("yyyy-MM-dd");
        ddrbegin.Items.Add(li);
        ListItem li2 = new ListItem();
        // "yyy" prints at least three year digits, so a four-digit year appears in full, the same
        // as the begin date's "yyyy".
        li2.Text = EndTime.ToString("yyy-MM-dd");
        li2.Value = EndTime.ToString("yyy-MM-dd");
        ddrend.Items.Add(li2);
        // Shows the settle day actually used, after the fallback to 1.
        lblmonth.Text = iday.ToString();
    }

    /// <summary>
    /// Returns the number of days in a month. For month 2, a year counts as leap only when it is
    /// divisible by 4 and not by 100; any value outside 1–12 also takes that branch.
    /// </summary>
    protected int GetMonthDays(int year, int month)
    {
        switch (month)
        {
            case 1:
            case 3:
            case 5:
            case 7:
            case 8:
            case 10:
            case 12:
                return 31;
            case 4:
            case 6:
            case 9:
            case 11:
                return 30;
            default: break;
        }
        if (year % 100 != 0 && year % 4 == 0)
        {
            return 29;
        }
        else
        {
            return 28;
        }
    }
    protected void btnMonth_Click(object sender, EventArgs e)
    {

    }
    protected void btnSet_Click(object sender, EventArgs e)
    {

    }
    /// <summary>
    /// Returns true when GetMonthInfo finds any row for the period and branch; the client script
    /// decides what to do with the answer.
    /// </summary>
    [AjaxPro.AjaxMethod]
    public bool BeforeCheck(string monthly, string branchNo)
    {
        DataTable dt = jmbll.GetMonthInfo(monthly, branchNo);
        if (dt.Rows.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// 月结
    /// </summary>
    /// <param name="monthly">月份</param>
    /// <param name="beginTime">开始日期</param>
    /// <param name="endTime">结束日期</param>
    /// <param name="branchNo">机构号(ALL为整个区域机构)</param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public string MonthSum(string monthly, string beginTime, string endTime, string branchNo)
    {
        // The month part must be 1–12, and the end date's yyyyMM must equal the period. An
        // unparseable endTime becomes the current time, so it is checked against the current
        // month.
        int newmonth = System.Convert.ToInt32(monthly.Substring(4, monthly.Length - 4));
        if (newmonth < 1 || newmonth > 12)
        {
            // Replies are JavaScript object literals with unquoted keys and single-quoted strings,
            // not strict JSON; typevalue 0 marks any outcome other than a clean success.
            return "{typevalue:0,success:'月结失败:无效的期间数，请重新输入！'}";
        }
        DateTime Endtimes = SIString.TryDateTime(endTime) ?? DateTime.Now;
        string times = Endtimes.ToString("yyyyMM");
        if (monthly != times)
        {
            return "{typevalue:0,success:'月结失败:日期不在期间内，请重新输入！'}";
        }
        string allbranchNo = "";
        // "ALL" expands to the first column of every branch row, comma-separated. With trade type
        // "1", the chain list is copied and its own "ALL" row is filtered out first.
        if (branchNo == "ALL")//所有机构
        {
            DataTable dtBranch = null;
            if (BasePage.GVar.TradeType == "1")
            {
                dtBranch = jmbll.GetChainMainBranchList(BasePage.GVar.LoginBranchNo);
                dtBranch = new DataView(dtBranch.Copy(), "branch_no<>'ALL'", "", DataViewRowState.CurrentRows).ToTable();
            }
            else
            {
                dtBranch = jmbll.GetBranchInfo();
            }
            foreach (DataRow dr in dtBranch.Rows)
            {
                if (allbranchNo == "")
                {
                    allbranchNo = dr[0].ToString();
                }
                else
                {
                    allbranchNo += "," + dr[0].ToString();
                }
            }
        }
        else
        {
            allbranchNo = branchNo;
        }
        // A trailing comma is always added, so "0001" is passed as "0001," and two branches as
        // "0001,0002,".
        allbranchNo = allbranchNo + ",";
        string errmsg = "";
        // A true result with a non-empty errmsg means some branches failed, which still reports
        // typevalue 0. Only a clean run returns typevalue 1, with the recomputed begin, end and
        // lblmonth values spliced into the same literal.
        if (jmbll.MonthBanlace(Convert.ToDateTime(beginTime), Convert.ToDateTime(endTime), allbranchNo, monthly, ref errmsg))
        {
            if (errmsg != "")
            {
                return "{typevalue:0,success:'月结成功:部分机构（" + errmsg + "）月结失败！'}";
            }
            else
            {
                return "{typevalue:1,success:'月结成功！'," + setBeginEndDate2(monthly) + "}";
            }
        }
        else
        {
            return "{typevalue:0,success:'月结失败:" + errmsg + "！'}";
        }
    }

    /// <summary>
    /// Performs the same date calculation as setBeginEndDate but returns
    /// "begin:...,end:...,lblmonth:..." instead of filling controls, or an error message for an
    /// invalid month. The two copies must change together to keep the page and the settlement reply
    /// in step.
    /// </summary>
    protected string setBeginEndDate2(string monthly)
    {
        string year = monthly.Substring(0, 4);
        int newmonth = System.Convert.ToInt32(monthly.Substring(4, monthly.Length - 4));
        if (newmonth < 1 || newmonth > 12)
        {
            return "无效的期间数，请重新输入!";
        }
        DateTime begintime = System.DateTime.Now, EndTime = System.DateTime.Now;
        bool isdate = false;
        int newyear;
        string s = PubClass.GetSystemValue("MonthSettle_Day");
        int iday = 0;
        if (string.IsNullOrEmpty(s))
        {
            iday = 1;
        }
        else
        {
            int.TryParse(s, out iday);
        }
        if (iday <= 0 || iday > 31)
        {
            iday = 1;
        }
        try
        {
            EndTime = new DateTime(Convert.ToInt32(year), newmonth, iday);
            isdate = true;
        }
        catch
        {
            isdate = false;
        }
        if (!isdate && iday > 28)
        {
            newmonth = newmonth + 1;
            newyear = System.Convert.ToInt16(year);
            if (newmonth >= 13)
            {
                newmonth = 1;
                newyear += 1;
            }
            DateTime date = new DateTime(newyear, newmonth, 1);
            EndTime = date.AddDays(-1);
        }

        isdate = false;
        newyear = System.Convert.ToInt16(year);
        newmonth = System.Convert.ToInt32(monthly.Substring(4, monthly.Length - 4)) - 1;
        int beginday = iday + 1;
        if (newmonth <= 0)
        {
            newmonth = 12;
            newyear -= 1;
        }

        if (beginday > GetMonthDays(newyear, newmonth))
        {
            beginday = 1;
            newmonth += 1;
        }

        if (newmonth > 12)
        {
            newmonth = newmonth - 12;
            newyear = newyear + 1;
        }
        try
        {
            begintime = new DateTime(newyear, newmonth, beginday);
            isdate = true;
        }
        catch
        {
            isdate = false;
        }

        if (!isdate && beginday > 28)
        {
            newmonth = newmonth + 1;
            if (newmonth >= 13)
            {
                newmonth = 1;
                newyear += 1;
            }
            DateTime date = new DateTime(newyear, newmonth, 1);
            begintime = date.AddDays(-1);
        }
        return "begin:" + begintime.ToString("yyyy-MM-dd") + ",end:" + EndTime.ToString("yyy-MM-dd") + ",lblmonth:" + iday.ToString();
    }
}
