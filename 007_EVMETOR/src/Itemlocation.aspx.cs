/*
 * A two-step modal dialog collects criteria for locating out items and hands them to the page that
 * opened it. btnNext_Click reads the type chosen in rblLocation. Types "0" and "3" show a
 * follow-up panel through TabShowDiv. Types "4" and "5" write "4/" or "5/" straight into the
 * opener. btnNext1_Click and btnPur_Click build slash-separated strings from the panel inputs.
 * Every result is written into the opener element named by the id query value through
 * window.dialogArguments. The opener button named by btnId is then clicked and the dialog closes.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.Common;

public partial class ProCode_Bas_Itemlocation : BasePage
{
    ItemOutBll _sio = new ItemOutBll();
    BDBaseCodeBll _bcb = new BDBaseCodeBll();
    /// <summary>
    /// Being static, this value is shared by every instance of the page.
    /// </summary>
    public static string str = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The default range runs from one month ago to today.
            txtBegin_DATE.Value = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
            txtEnd_DATE.Value = DateTime.Now.ToString("yyyy-MM-dd");
            this.lblTitle.Text = "定位类型";

        }
        this.Title = "淘汰商品定位";
    }
    protected void btnNext_Click(object sender, EventArgs e)
    {

        // Values other than "0", "3", "4" and "5" do nothing.
        switch (rblLocation.SelectedValue)
        {
            case "0":
                this.lblTitle.Text = "定位条件";
                RegisterJs("TabShowDiv('divBlock2','btnPriceGrant');", this.Page);
                break;
            case "3":
                this.lblTitle.Text = "定位条件";
                RegisterJs("TabShowDiv('divBlock4','btnPriceGrant');", this.Page);
                break;
            case "4":
                // The id and btnId query values are JavaScript-string-encoded before they are
                // placed inside the script literals.
                RegisterJs("window.close();try{window.dialogArguments.document.getElementById('" + HttpUtility.JavaScriptStringEncode(Request.QueryString["id"]) + "').value='4/';window.dialogArguments.document.getElementById('" + HttpUtility.JavaScriptStringEncode(Request.QueryString["btnId"]) + "').click();}catch(e){};", this.Page);
                break;
            case "5":
                RegisterJs("window.close();try{window.dialogArguments.document.getElementById('" + HttpUtility.JavaScriptStringEncode(Request.QueryString["id"]) + "').value='5/';window.dialogArguments.document.getElementById('" + HttpUtility.JavaScriptStringEncode(Request.QueryString["btnId"]) + "').click();}catch(e){};", this.Page);
                break;
        }
    }
    protected void btnNext1_Click(object sender, EventArgs e)
    {
        if (this.txtBegin_DATE.Value.Trim() == "")
        {
            // Empty dates are refilled with the same default range through PubClass.FormatDate.
            this.txtBegin_DATE.Value = PubClass.FormatDate(DateTime.Now.AddMonths(-1));
        }
        if (this.txtEnd_DATE.Value.Trim() == "")
        {
            this.txtEnd_DATE.Value = PubClass.FormatDate(DateTime.Now);

        }
        // int.Parse throws on a blank or non-numeric total.
        int i = int.Parse(this.txttotal.Text);
        string btnId = Request.QueryString["btnId"].ToString();
        // This uses SelectedIndex, the position in the list, not the value. For example, index 0
        // and total 30 give "0/" followed by both dates and "/30".
        str = rblLocation.SelectedIndex + "/" + this.txtBegin_DATE.Value + "/" + this.txtEnd_DATE.Value + "/" + i;
        RegisterJs("window.dialogArguments.document.getElementById('" + HttpUtility.JavaScriptStringEncode(Request.QueryString["id"]) + "').value='" + HttpUtility.JavaScriptStringEncode(str) + "';window.close();try{window.dialogArguments.document.getElementById('" + HttpUtility.JavaScriptStringEncode(Request.QueryString["btnId"]) + "').click();}catch(e){};", this.Page);

    }
    protected void btnPur_Click(object sender, EventArgs e)
    {
        int i = int.Parse(this.txtDay.Text);

        // Index 1 and a day count of 7 give "1/7".
        str = rblLocation.SelectedIndex + "/" + i;
        RegisterJs("window.dialogArguments.document.getElementById('" + HttpUtility.JavaScriptStringEncode(Request.QueryString["id"]) + "').value='" + str + "';window.close();try{window.dialogArguments.document.getElementById('" + HttpUtility.JavaScriptStringEncode(Request.QueryString["btnId"]) + "').click();}catch(e){};", this.Page);
    }
    /// <summary>
    /// Only the label returns to the first-step title.
    /// </summary>
    protected void btnUp_Click(object sender, EventArgs e)
    {

        this.lblTitle.Text = "定位类型";
    }
}
