/*
 * Runs a recalculation (JxcBranchWeekBanlace) for one branch from a chosen start date. On first
 * load it fills the branch list and prefills the start date with the day after the branch's last
 * recorded rerun date. It also lists log rows for the branches granted to the user. btnJxc_Click
 * checks the date against that last rerun and a 30-day limit, then calls the recalculation and
 * records it through UpOperatorLog on success.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;

using EVMETOR.ISHOP4.BLL;
using EVMETOR.Common;

public class ProCode_Rpt_JxcBalance : BasePage
{
    protected HtmlHead Head1;
    protected HtmlForm form1;
    protected ScriptManager ScriptManager1;
    protected UpdatePanel UpdatePanel1;
    protected Image Image8;
    protected HtmlGenericControl Span1;
    protected DropDownList ddrbranch_no;
    protected HtmlInputText txtRERUN_DATE;
    protected Button btnJxc;
    protected TextBox hidNOCode;
    protected Label lblToop;
    protected Label lblJalvonor;

    EVMETOR.ISHOP4.BLL.JxcWeekBLL jmbll = new EVMETOR.ISHOP4.BLL.JxcWeekBLL();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The client click handler stops the postback when the date box is empty; otherwise it
            // shows the 'divview' element while the server works.
            btnJxc.Attributes.Add("onclick", "if(document.all." + txtRERUN_DATE.ClientID + ".value==''){alert('请选择重算开始日期!');return false;} ;document.getElementById('divview').style.display = 'block';");
            SetDataList();
            SetDatime();

            SetMessage();
        }
    }
    private void SetMessage()
    {
        string branchNos = GetDataGrantBranch();


        DataTable dt = jmbll.GetLosLog(branchNos);
        StringBuilder sb = new StringBuilder();
        if (dt != null && dt.Rows.Count > 0)
        {
            foreach (DataRow dr in dt.Rows)
            {
                // Each log row becomes one HTML line with its branch number and memo; lblToop is
                // shown only when at least one row exists.
                sb.AppendFormat("门店编号[{0}] &nbsp;&nbsp; {1}", SIString.TryStr(dr["branch_no"]), SIString.TryStr(dr["memo"]));
                sb.AppendLine("</br>");
            }
        }

        if (sb.Length > 0)
        {
            lblToop.Visible = true;
            lblJalvonor.Text = sb.ToString();
        }
    }


    private void SetDataList()
    {
        ddrbranch_no.Items.Clear();
        //取得当前操作员的机构编号
        DataTable dt = jmbll.GetBranchListJxc(GVar.LoginBranchNo);

        ListItem li = null;
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            li = new ListItem();
            li.Text = "[" + dt.Rows[i]["branch_no"].ToString().Trim() + "]" + dt.Rows[i]["branch_name"].ToString().Trim();
            li.Value = dt.Rows[i]["branch_no"].ToString().Trim();
            ddrbranch_no.Items.Add(li);
        }

    }
    ///<summary>
    ///取得上次重算的日期
    ///</summary>
    public void SetDatime()
    {
        // Reads the system value "<branch>_rerundate" for the selected branch and proposes the
        // following day. hidNOCode becomes "1" only when that value exists, and this runs only on
        // first load, for the branch selected then.
        if (ddrbranch_no.SelectedItem != null && ddrbranch_no.SelectedValue.Trim() != "")
        {
            string beginDate;

            //重算时间
            beginDate = PubClass.GetSystemValue(ddrbranch_no.SelectedValue.Trim() + "_rerundate");
            if (beginDate != "")
            {
                txtRERUN_DATE.Value = System.Convert.ToDateTime(beginDate.Trim()).AddDays(1).ToString("yyyy-MM-dd"); ;
                hidNOCode.Text = "1";
            }
            else
            {
                txtRERUN_DATE.Value = "";
            }
        }
    }

    protected void btnJxc_Click(object sender, EventArgs e)
    {
        // When a previous rerun date was found, a start date on or before it is refused, unless
        // the system value "imflow_rerun" is "1".
        if (ddrbranch_no.SelectedValue != "" && hidNOCode.Text.Trim() == "1")
        {
            string beginDate = PubClass.GetSystemValue(ddrbranch_no.SelectedValue.Trim() + "_rerundate");
            if (System.Convert.ToDateTime(txtRERUN_DATE.Value) <= System.Convert.ToDateTime(beginDate) && PubClass.GetSystemValue("imflow_rerun") != "1")
            {
                Alert("重算日期需要晚于" + beginDate + ",之前日期已重算过...",this.Page);
                return;
            }
        }
        DateTime rerunDate = System.Convert.ToDateTime(txtRERUN_DATE.Value);
        // Compares the start date plus 30 days with today at midnight: a start 30 days before
        // today passes, and 31 days before is refused.
        if (rerunDate.AddDays(30) < System.Convert.ToDateTime(System.DateTime.Now.ToString("yyyy-MM-dd")))
        {
            Alert("注意：重算日期跨度不能大于30天，否则将影响用户的正常操作",this.Page);
            return;
        }
        //部分重算
        string branchNo = "";
        branchNo = ddrbranch_no.SelectedValue;

        string tranDate = txtRERUN_DATE.Value.Trim();

        string errMessage = "";
        // errMessage is filled by the business call, but only the generic alert is shown on
        // failure.
        if (!jmbll.JxcBranchWeekBanlace(branchNo, tranDate, ref errMessage))
        {
            Alert("重算失败或无数据需要重算!",this.Page);
            return;
        }
        else
        {
            jmbll.UpOperatorLog(branchNo);
            Alert("重算成功，请重新周结或月结本期数据。",this.Page);

            return;
        }

    }
    protected void btnSet_Click(object sender, EventArgs e)
    {

    }
}
