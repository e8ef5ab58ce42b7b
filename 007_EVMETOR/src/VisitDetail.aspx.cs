/*
 * Backs a popup page for one member visit record. On first load it fills seven detail labels from
 * the subject's detail rows, sizes their cells, and preselects the status and seven satisfaction
 * radio lists from the stored visit. The visit id, date range and refresh target come from the
 * query string; the id and dates are re-read on every request, while the area setting is kept in
 * ViewState. Saving joins the seven radio values into one string and writes it with the status and
 * content through RMVipVisitBll.UpdateVisit. A second tab shows a paged sales grid queried with
 * the conditions built in GetConditions, and hidSelectID plus registered script record which of
 * the two tabs to show after each postback.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using System.Data;
using EVMETOR.WebControl;

public partial class ProCode_Visit_VisitDetail : BasePage
{
    private RMVipVisitMasterBll _rmVisitMaster = new RMVipVisitMasterBll();
    /// <summary>
    /// All visit reads and writes on this page go through this instance: the detail rows, the
    /// stored visit, the update and the paged sales query.
    /// </summary>
    private RMVipVisitBll _rmVipVisitBll = new RMVipVisitBll();
    private RMVipVisitClsBll _rmVipvisClsBll = new RMVipVisitClsBll();
    /// <summary>
    /// Set from the visitId query value in Page_Load on every request. It stays 0 when that value
    /// is absent, and SetRadio and GetConditions then use 0.
    /// </summary>
    private decimal visit_id;
    DataTable dtDataGrant = new DataTable();
    /// <summary>
    /// Filled only from the beginDate and endDate query values. When left empty they are left out
    /// of the sales conditions.
    /// </summary>
    string beginDate = "";
    string endDate = "";
    /// <summary>
    /// Read from ViewState so the value fetched on first load survives postbacks. Falls back to "0"
    /// when nothing was stored, and GetConditions passes it to the sales query.
    /// </summary>
    public string VipManageByArea
    {
        get
        {
            if (this.ViewState["vip_manage_by_area"] == null)
            {
                return "0";
            }
            else
            {
                return this.ViewState["vip_manage_by_area"].ToString();
            }
        }
    }
    /// <summary>
    /// Static, so every request shares it. It is the opener element name used when neither the
    /// query string nor the hidden field supplies one.
    /// </summary>
    private static string Refreshid = "noRefreshid";
    /// <summary>
    /// First load prepares the form and loads the stored data. Every request, postbacks included,
    /// then refreshes visit_id and the date range, because a new page instance handles each request
    /// and its fields start empty.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // System setting with default "0", fetched only on first load. Later postbacks read it
            // back through VipManageByArea.
            ViewState["vip_manage_by_area"] = PubClass.GetSystemValue("vip_manage_by_area", "0");
            // Shows the visit tab initially. Save and close register the same call again so that
            // their postbacks return to this tab.
            RegisterJs("TabShowDiv('divBlock1','btnVisitReg');", this.Page);
            // The static default is set first and then overridden by the query value. The hidden
            // field carries the result to btnClose_Click on postback.
            hidRefreshid.Value = Refreshid;
            if (Request.QueryString["Refreshid"] != null)
            {
                hidRefreshid.Value = Request.QueryString["Refreshid"].ToString();
            }

            // When ShowIsDiv returns false, the onclick returns false, which stops the button's
            // postback on the client.
            btnVisitReg.Attributes.Add("onclick", "if(!ShowIsDiv(1,'btnVisitReg')) return false;");
            btnVipSale.Attributes.Add("onclick", "if(!ShowIsDiv(2,'btnVipSale')) return false;");
            if (Request.QueryString["sub_no"] != null)
            {
                hidSubNo.Text = Request.QueryString["sub_no"].ToString();
            }
            // Runs before SetRadio. The sub_no value selects which detail rows fill the labels,
            // and an empty sub_no is passed on as it is.
            SetDate(hidSubNo.Text);

            if (Request.QueryString["visitId"] != null)
            {
                // Needed here because the assignment below runs only after SetRadio. A non-numeric
                // visitId makes Convert.ToDecimal throw FormatException.
                visit_id = Convert.ToDecimal(Request.QueryString["visitId"]);
            }
            SetRadio(visit_id);

        }
        // Repeated outside the first-load branch so that postback handlers, such as GetConditions
        // through the sales grid, see the id instead of 0.
        if (Request.QueryString["visitId"] != null)
        {
            visit_id = Convert.ToDecimal(Request.QueryString["visitId"]);
        }
        if (Request.QueryString["beginDate"] != null)
        {
            beginDate = Request.QueryString["beginDate"];
        }
        if (Request.QueryString["endDate"] != null)
        {
            endDate = Request.QueryString["endDate"];
        }
    }
    /// <summary>
    /// Checks the content length, then writes the status, the content and the combined satisfaction
    /// string for the visit named in the query string.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        t_rm_vip_visit model = new t_rm_vip_visit();
        string visit_status = rdoStatus.SelectedValue.ToString();
        // The seven selections are joined in question order. For example, selected values
        // 1,2,1,3,4,1,2 give "1213412". A list with nothing selected adds an empty string, so the
        // result is shorter.
        string satisfaction_degree = rdoAdvice1.SelectedValue.ToString() + rdoAdvice2.SelectedValue.ToString() + rdoAdvice3.SelectedValue.ToString() + rdoAdvice4.SelectedValue.ToString() + rdoAdvice5.SelectedValue.ToString() + rdoAdvice6.SelectedValue.ToString() + rdoAdvice7.SelectedValue.ToString();
        model.satisfaction_degree = satisfaction_degree;
        string visit_content = "";
        decimal visit_id = 0;
        // Read again into a local variable. Without visitId in the query string, the update
        // targets id 0.
        if (Request.QueryString["visitId"] != null)
        {
            visit_id = Convert.ToDecimal(Request.QueryString["visitId"]);
        }
        model.visit_status = visit_status;
        // Checked before anything is saved. If the check fails, the alert is shown and the method
        // returns without changing the record, re-registering the tab script or setting
        // hidSelectID.
        if (EVMETOR.Common.SIString.GetByteLength(txtConent.Text) > 500)
        {
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "onprintnull1", "<script>alert('您输入的内容过长！最多只能输入500个字符！');</script> ", false);
            return;
        }
        visit_content = txtConent.Text.ToString();
        // Any positive value from UpdateVisit counts as success, and zero or less as failure. The
        // three alerts share one script key, and each path registers only one of them.
        if (_rmVipVisitBll.UpdateVisit(visit_id, visit_content, satisfaction_degree, visit_status) > 0)
        {
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "onprintnull1", "<script>alert('保存成功！');</script> ", false);
        }
        else
        {
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "onprintnull1", "<script>alert('保存失败，请检查！');</script> ", false);
        }
        // Returns the page to the visit tab after the postback. hidSelectID records tab 1 here,
        // and gvVisitSale_Bind records tab 2.
        RegisterJs("TabShowDiv('divBlock1','btnVisitReg');", this.Page);
        hidSelectID.Text = "1";
    }
    protected void btnVisitReg_Click(object sender, EventArgs e)
    {

    }
    protected void btnVipSale_Click(object sender, EventArgs e)
    {
    }
    protected void btnSelectSale_Click(object sender, EventArgs e)
    {
        // Asks the sales grid control to rebind itself.
        gvVisitSale.DataTableBing();
    }

    /// <summary>
    /// Puts the visit tab back, then emits script that closes this window and refreshes the page
    /// that opened it.
    /// </summary>
    protected void btnClose_Click(object sender, EventArgs e)
    {
        RegisterJs("TabShowDiv('divBlock1','btnVisitReg');", this.Page);
        hidSelectID.Text = "1";
        // Falls back to the static default when the hidden field came back empty.
        string refreshId = string.IsNullOrEmpty(hidRefreshid.Value) ? Refreshid : hidRefreshid.Value;
        // The script closes the window and then clicks the element with that name in the opener's
        // form. JavaScriptStringEncode with true produces a quoted, escaped string literal for the
        // index. If the click throws, the opener is reloaded instead, with a random filter value
        // added to its URL.
        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOW", "<script> window.close();try{window.dialogArguments.aspnetForm[" + HttpUtility.JavaScriptStringEncode(refreshId, true) + "].click();}catch(e){window.dialogArguments.location.href = window.dialogArguments.location.href  + '?filter='+Math.random();}</script>", false);
    }
    /// <summary>
    /// Puts the first column of up to seven detail rows into lblDeatil1 to lblDeatil7 in row order.
    /// Unfilled labels get the placeholder text, and one shared width is then chosen for the six
    /// tddetail cells.
    /// </summary>
    public void SetDate(string visit_subject)
    {

        DataTable dt = _rmVipVisitBll.GetAllDetail(visit_subject);
        int num = dt.Rows.Count;
        // With no rows, every label shows the placeholder and the cells get the narrowest width,
        // 90.
        if (num == 0)
        {
            lblDeatil1.Text = "无明细内容";
            lblDeatil2.Text = "无明细内容";
            lblDeatil3.Text = "无明细内容";
            lblDeatil4.Text = "无明细内容";
            lblDeatil5.Text = "无明细内容";
            lblDeatil6.Text = "无明细内容";
            lblDeatil7.Text = "无明细内容";
            tddetail1.Width = "90";
            tddetail2.Width = "90";
            tddetail3.Width = "90";
            tddetail4.Width = "90";
            tddetail5.Width = "90";
            tddetail6.Width = "90";
        }
        // Each branch from 1 to 7 fills that many labels. The cells get 220 when any filled label,
        // trimmed, is 11 to 15 characters long, and 145 otherwise. For example, rows "Service" (7)
        // and "Delivery time!" (14) give 220, while a single 20-character row gives 145 because 15
        // is the upper bound.
        if (num == 1)
        {
            lblDeatil1.Text = dt.Rows[0][0].ToString();
            lblDeatil2.Text = "无明细内容";
            lblDeatil3.Text = "无明细内容";
            lblDeatil4.Text = "无明细内容";
            lblDeatil5.Text = "无明细内容";
            lblDeatil6.Text = "无明细内容";
            lblDeatil7.Text = "无明细内容";
            if ((lblDeatil1.Text.Trim().Length > 10) && (lblDeatil1.Text.Trim().Length <= 15))
            {
                tddetail1.Width = "220";
                tddetail2.Width = "220";
                tddetail3.Width = "220";
                tddetail4.Width = "220";
                tddetail5.Width = "220";
                tddetail6.Width = "220";
            }
            else
            {
                tddetail1.Width = "145";
                tddetail2.Width = "145";
                tddetail3.Width = "145";
                tddetail4.Width = "145";
                tddetail5.Width = "145";
                tddetail6.Width = "145";
            }
        }
        if (num == 2)
        {
            lblDeatil1.Text = dt.Rows[0][0].ToString();
            lblDeatil2.Text = dt.Rows[1][0].ToString();
            lblDeatil3.Text = "无明细内容";
            lblDeatil4.Text = "无明细内容";
            lblDeatil5.Text = "无明细内容";
            lblDeatil6.Text = "无明细内容";
            lblDeatil7.Text = "无明细内容";
            if (((lblDeatil1.Text.Trim().Length > 10) && (lblDeatil1.Text.Trim().Length <= 15)) || ((lblDeatil2.Text.Trim().Length > 10) && (lblDeatil2.Text.Trim().Length <= 15)))
            {
                tddetail1.Width = "220";
                tddetail2.Width = "220";
                tddetail3.Width = "220";
                tddetail4.Width = "220";
                tddetail5.Width = "220";
                tddetail6.Width = "220";
            }
            else
            {
                tddetail1.Width = "145";
                tddetail2.Width = "145";
                tddetail3.Width = "145";
                tddetail4.Width = "145";
                tddetail5.Width = "145";
                tddetail6.Width = "145";
            }
        }
        if (num == 3)
        {
            lblDeatil1.Text = dt.Rows[0][0].ToString();
            lblDeatil2.Text = dt.Rows[1][0].ToString();
            lblDeatil3.Text = dt.Rows[2][0].ToString();
            lblDeatil4.Text = "无明细内容";
            lblDeatil5.Text = "无明细内容";
            lblDeatil6.Text = "无明细内容";
            lblDeatil7.Text = "无明细内容";
            if (((lblDeatil1.Text.Trim().Length > 10) && (lblDeatil1.Text.Trim().Length <= 15)) || ((lblDeatil2.Text.Trim().Length > 10) && (lblDeatil2.Text.Trim().Length <= 15)) || ((lblDeatil3.Text.Trim().Length > 10) && (lblDeatil3.Text.Trim().Length <= 15)))
            {
                tddetail1.Width = "220";
                tddetail2.Width = "220";
                tddetail3.Width = "220";
                tddetail4.Width = "220";
                tddetail5.Width = "220";
                tddetail6.Width = "220";
            }
            else
            {
                tddetail1.Width = "145";
                tddetail2.Width = "145";
                tddetail3.Width = "145";
                tddetail4.Width = "145";
                tddetail5.Width = "145";
                tddetail6.Width = "145";
            }
        }
        if (num == 4)
        {
            lblDeatil1.Text = dt.Rows[0][0].ToString();
            lblDeatil2.Text = dt.Rows[1][0].ToString();
            lblDeatil3.Text = dt.Rows[2][0].ToString();
            lblDeatil4.Text = dt.Rows[3][0].ToString();
            lblDeatil5.Text = "无明细内容";
            lblDeatil6.Text = "无明细内容";
            lblDeatil7.Text = "无明细内容";

            if (((lblDeatil1.Text.Trim().Length > 10) && (lblDeatil1.Text.Trim().Length <= 15)) || ((lblDeatil2.Text.Trim().Length > 10) && (lblDeatil2.Text.Trim().Length <= 15)) || ((lblDeatil3.Text.Trim().Length > 10) && (lblDeatil3.Text.Trim().Length <= 15)) || ((lblDeatil4.Text.Trim().Length > 10) && (lblDeatil4.Text.Trim().Length <= 15)))
            {
                tddetail1.Width = "220";
                tddetail2.Width = "220";
                tddetail3.Width = "220";
                tddetail4.Width = "220";
                tddetail5.Width = "220";
                tddetail6.Width = "220";
            }
            else
            {
                tddetail1.Width = "145";
                tddetail2.Width = "145";
                tddetail3.Width = "145";
                tddetail4.Width = "145";
                tddetail5.Width = "145";
                tddetail6.Width = "145";
            }
        }
        if (num == 5)
        {
            lblDeatil1.Text = dt.Rows[0][0].ToString();
            lblDeatil2.Text = dt.Rows[1][0].ToString();
            lblDeatil3.Text = dt.Rows[2][0].ToString();
            lblDeatil4.Text = dt.Rows[3][0].ToString();
            lblDeatil5.Text = dt.Rows[4][0].ToString();
            lblDeatil6.Text = "无明细内容";
            lblDeatil7.Text = "无明细内容";
            if (((lblDeatil1.Text.Trim().Length > 10) && (lblDeatil1.Text.Trim().Length <= 15)) || ((lblDeatil2.Text.Trim().Length > 10) && (lblDeatil2.Text.Trim().Length <= 15)) || ((lblDeatil3.Text.Trim().Length > 10) && (lblDeatil3.Text.Trim().Length <= 15)) || ((lblDeatil4.Text.Trim().Length > 10) && (lblDeatil4.Text.Trim().Length <= 15)) || ((lblDeatil5.Text.Trim().Length > 10) && (lblDeatil5.Text.Trim().Length <= 15)))
            {
                tddetail1.Width = "220";
                tddetail2.Width = "220";
                tddetail3.Width = "220";
                tddetail4.Width = "220";
                tddetail5.Width = "220";
                tddetail6.Width = "220";
            }
            else
            {
                tddetail1.Width = "145";
                tddetail2.Width = "145";
                tddetail3.Width = "145";
                tddetail4.Width = "145";
                tddetail5.Width = "145";
                tddetail6.Width = "145";
            }
        }
        if (num == 6)
        {
            lblDeatil1.Text = dt.Rows[0][0].ToString();
            lblDeatil2.Text = dt.Rows[1][0].ToString();
            lblDeatil3.Text = dt.Rows[2][0].ToString();
            lblDeatil4.Text = dt.Rows[3][0].ToString();
            lblDeatil5.Text = dt.Rows[4][0].ToString();
            lblDeatil6.Text = dt.Rows[5][0].ToString();
            lblDeatil7.Text = "无明细内容";
            if (
                ((lblDeatil1.Text.Trim().Length > 10) && (lblDeatil1.Text.Trim().Length <= 15))
                || ((lblDeatil2.Text.Trim().Length > 10) && (lblDeatil2.Text.Trim().Length <= 15))
                || ((lblDeatil3.Text.Trim().Length > 10) && (lblDeatil3.Text.Trim().Length <= 15))
                || ((lblDeatil4.Text.Trim().Length > 10) && (lblDeatil4.Text.Trim().Length <= 15))
                || ((lblDeatil5.Text.Trim().Length > 10) && (lblDeatil5.Text.Trim().Length <= 15))
                || ((lblDeatil6.Text.Trim().Length > 10) && (lblDeatil6.Text.Trim().Length <= 15))
                )
            {
                tddetail1.Width = "220";
                tddetail2.Width = "220";
                tddetail3.Width = "220";
                tddetail4.Width = "220";
                tddetail5.Width = "220";
                tddetail6.Width = "220";
            }
            else
            {
                tddetail1.Width = "145";
                tddetail2.Width = "145";
                tddetail3.Width = "145";
                tddetail4.Width = "145";
                tddetail5.Width = "145";
                tddetail6.Width = "145";
            }
        }
        // A count above seven matches no branch. The labels and cell widths then keep what the
        // markup set, and rows after the seventh are never shown.
        if (num == 7)
        {
            lblDeatil1.Text = dt.Rows[0][0].ToString();
            lblDeatil2.Text = dt.Rows[1][0].ToString();
            lblDeatil3.Text = dt.Rows[2][0].ToString();
            lblDeatil4.Text = dt.Rows[3][0].ToString();
            lblDeatil5.Text = dt.Rows[4][0].ToString();
            lblDeatil6.Text = dt.Rows[5][0].ToString();
            lblDeatil7.Text = dt.Rows[6][0].ToString();
            if (
                ((lblDeatil1.Text.Trim().Length > 10) && (lblDeatil1.Text.Trim().Length <= 15))
                || ((lblDeatil2.Text.Trim().Length > 10) && (lblDeatil2.Text.Trim().Length <= 15))
                || ((lblDeatil3.Text.Trim().Length > 10) && (lblDeatil3.Text.Trim().Length <= 15))
                || ((lblDeatil4.Text.Trim().Length > 10) && (lblDeatil4.Text.Trim().Length <= 15))
                || ((lblDeatil5.Text.Trim().Length > 10) && (lblDeatil5.Text.Trim().Length <= 15))
                || ((lblDeatil6.Text.Trim().Length > 10) && (lblDeatil6.Text.Trim().Length <= 15))
                || ((lblDeatil7.Text.Trim().Length > 10) && (lblDeatil7.Text.Trim().Length <= 15))
                )
            {
                tddetail1.Width = "220";
                tddetail2.Width = "220";
                tddetail3.Width = "220";
                tddetail4.Width = "220";
                tddetail5.Width = "220";
                tddetail6.Width = "220";
            }
            else
            {
                tddetail1.Width = "145";
                tddetail2.Width = "145";
                tddetail3.Width = "145";
                tddetail4.Width = "145";
                tddetail5.Width = "145";
                tddetail6.Width = "145";
            }
        }
        // Applied for every row count, including zero.
        rdoAdvice1.Width = Unit.Parse("240");
        rdoAdvice2.Width = Unit.Parse("240");
        rdoAdvice3.Width = Unit.Parse("240");
        rdoAdvice4.Width = Unit.Parse("240");
        rdoAdvice5.Width = Unit.Parse("240");
        rdoAdvice6.Width = Unit.Parse("240");
        rdoAdvice7.Width = Unit.Parse("240");
    }

    /// <summary>
    /// Loads the stored visit and copies its status, seven satisfaction scores and content into the
    /// form. An empty result leaves every control at its markup default.
    /// </summary>
    public void SetRadio(decimal visitId)
    {
        DataTable dt = new DataTable();
        dt = _rmVipVisitBll.GetVisitInfos(visitId);
        if (dt.Rows.Count >= 1)
        {
            // Only the first row is read. Status 1 to 3 maps to radio index 0 to 2, and each score
            // 1 to 4 maps to index 0 to 3. Any other value leaves that list's selection as it was.
            int visit_status = Convert.ToInt32(dt.Rows[0]["visit_status"]);
            int satisfaction_degree_1 = Convert.ToInt32(dt.Rows[0]["satisfaction_degree_1"]);
            int satisfaction_degree_2 = Convert.ToInt32(dt.Rows[0]["satisfaction_degree_2"]);
            int satisfaction_degree_3 = Convert.ToInt32(dt.Rows[0]["satisfaction_degree_3"]);
            int satisfaction_degree_4 = Convert.ToInt32(dt.Rows[0]["satisfaction_degree_4"]);
            int satisfaction_degree_5 = Convert.ToInt32(dt.Rows[0]["satisfaction_degree_5"]);
            int satisfaction_degree_6 = Convert.ToInt32(dt.Rows[0]["satisfaction_degree_6"]);
            int satisfaction_degree_7 = Convert.ToInt32(dt.Rows[0]["satisfaction_degree_7"]);
            string visit_content = dt.Rows[0]["visit_content"].ToString();
            string vip_name = dt.Rows[0]["vip_name"].ToString();
            string card_id = dt.Rows[0]["card_id"].ToString();
            if (visit_status == 1)
            {
                rdoStatus.SelectedIndex = 0;
            }
            if (visit_status == 2)
            {
                rdoStatus.SelectedIndex = 1;
            }
            if (visit_status == 3)
            {
                rdoStatus.SelectedIndex = 2;
            }
            if (satisfaction_degree_1 == 1)
            {
                rdoAdvice1.SelectedIndex = 0;
            }
            if (satisfaction_degree_1 == 2)
            {
                rdoAdvice1.SelectedIndex = 1;
            }
            if (satisfaction_degree_1 == 3)
            {
                rdoAdvice1.SelectedIndex = 2;
            }
            if (satisfaction_degree_1 == 4)
            {
                rdoAdvice1.SelectedIndex = 3;
            }
            if (satisfaction_degree_2 == 1)
            {
                rdoAdvice2.SelectedIndex = 0;
            }
            if (satisfaction_degree_2 == 2)
            {
                rdoAdvice2.SelectedIndex = 1;
            }
            if (satisfaction_degree_2 == 3)
            {
                rdoAdvice2.SelectedIndex = 2;
            }
            if (satisfaction_degree_2 == 4)
            {
                rdoAdvice2.SelectedIndex = 3;
            }
            if (satisfaction_degree_3 == 1)
            {
                rdoAdvice3.SelectedIndex = 0;
            }
            if (satisfaction_degree_3 == 2)
            {
                rdoAdvice3.SelectedIndex = 1;
            }
            if (satisfaction_degree_3 == 3)
            {
                rdoAdvice3.SelectedIndex = 2;
            }
            if (satisfaction_degree_3 == 4)
            {
                rdoAdvice3.SelectedIndex = 3;
            }
            if (satisfaction_degree_4 == 1)
            {
                rdoAdvice4.SelectedIndex = 0;
            }
            if (satisfaction_degree_4 == 2)
            {
                rdoAdvice4.SelectedIndex = 1;
            }
            if (satisfaction_degree_4 == 3)
            {
                rdoAdvice4.SelectedIndex = 2;
            }
            if (satisfaction_degree_4 == 4)
            {
                rdoAdvice4.SelectedIndex = 3;
            }
            if (satisfaction_degree_5 == 1)
            {
                rdoAdvice5.SelectedIndex = 0;
            }
            if (satisfaction_degree_5 == 2)
            {
                rdoAdvice5.SelectedIndex = 1;
            }
            if (satisfaction_degree_5 == 3)
            {
                rdoAdvice5.SelectedIndex = 2;
            }
            if (satisfaction_degree_5 == 4)
            {
                rdoAdvice5.SelectedIndex = 3;
            }
            if (satisfaction_degree_6 == 1)
            {
                rdoAdvice6.SelectedIndex = 0;
            }
            if (satisfaction_degree_6 == 2)
            {
                rdoAdvice6.SelectedIndex = 1;
            }
            if (satisfaction_degree_6 == 3)
            {
                rdoAdvice6.SelectedIndex = 2;
            }
            if (satisfaction_degree_6 == 4)
            {
                rdoAdvice6.SelectedIndex = 3;
            }
            if (satisfaction_degree_7 == 1)
            {
                rdoAdvice7.SelectedIndex = 0;
            }
            if (satisfaction_degree_7 == 2)
            {
                rdoAdvice7.SelectedIndex = 1;
            }
            if (satisfaction_degree_7 == 3)
            {
                rdoAdvice7.SelectedIndex = 2;
            }
            if (satisfaction_degree_7 == 4)
            {
                rdoAdvice7.SelectedIndex = 3;
            }
            // Loaded here so that a later save writes this text back unless the user edits it.
            txtConent.Text = visit_content;
            // The name and card id are HTML-encoded because they are written into InnerHtml.
            txtShow.InnerHtml = HttpUtility.HtmlEncode(vip_name + " (" + card_id + ")");
        }
    }

    /// <summary>
    /// 获取查询条件
    /// </summary>
    /// <returns></returns>
    private Dictionary<string, string> GetConditions()
    {
        // GetVisitSale reads these keys. beginDate and endDate are added only when non-empty.
        // visit_id is always added, because a decimal's string is never empty, and it is "0" when
        // no visitId was passed.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        if (!string.IsNullOrEmpty(beginDate))
            dic.Add("begindate", beginDate);
        if (!string.IsNullOrEmpty(endDate))
            dic.Add("enddate", endDate);
        if (!string.IsNullOrEmpty(visit_id.ToString()))
            dic.Add("visit_id", visit_id.ToString());
        // GetDataGrantConditions receives the dictionary by reference and can add its own entries.
        // Because Dictionary.Add throws on a duplicate key, none of the keys added below may
        // already be present.
        GetDataGrantConditions(ref dic);
        // Another system setting, "0" when unset. It is fetched on each call rather than kept in
        // ViewState like vip_manage_by_area.
        string vip_otherbranch_qty = PubClass.GetSystemValue("vip_otherbranch_qty", "0");
        dic.Add("vip_otherbranch_qty", vip_otherbranch_qty);
        dic.Add("LoginBranchNo", BasePage.GVar.LoginBranchNo);
        dic.Add("VipManageByArea", VipManageByArea);
        // The boolean is passed as the string "1" or "0".
        dic.Add("IsAreaOper", BasePage.GVar.IsAreaOper ? "1" : "0");
        dic.Add("CBranchAearNo", BasePage.GVar.CBranchAearNo);
        dic.Add("TradeType", BasePage.GVar.TradeType);
        return dic;
    }
    /// <summary>
    /// Loads the user's column settings for the menu into the grid and takes the grid's paging
    /// state. GetVisitSale then fills that state using GetConditions, and it is written back so the
    /// grid shows that page.
    /// </summary>
    public void gvVisitSale_Bind()
    {
        // Request["menuId"] must be present, because calling Trim on a missing value throws
        // NullReferenceException.
        ColumnsSetting.GetSettings(Request["menuId"].Trim(), (int)QueryFunction.None, GVar.OperId, gvVisitSale);
        PagingBase pb = ColumnsSetting.GetPagingModel(gvVisitSale);
        pb = _rmVipVisitBll.GetVisitSale(pb, GetConditions());
        ColumnsSetting.SetPagingModel(pb, gvVisitSale);

        // Switches to the sales tab after binding and records tab 2 in hidSelectID, matching what
        // btnSave_Click and btnClose_Click do for tab 1.
        RegisterJs2("ss", "TabShowDiv('divBlock2','btnVipSale');", this.Page);
        hidSelectID.Text = "2";
    }

}
