/*
 * Add-or-edit form for a single plan, opened as a modal dialog from JCPlan.aspx. GetData picks the
 * mode from the query string: with server_no it loads that plan, locks the plan number and branch,
 * and disables "continue adding"; otherwise it starts a new plan with the type preselected from
 * server_id. btnInsert_Click saves in both modes and chooses insert or update by whether
 * hidServerNo is empty. A stored flag of "0" requires a count and a number of valid days, while
 * any other flag means an unlimited count.
 */
using EVMETOR.Common;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
// NPOI
using NPOI.HSSF.UserModel;
using System.Data.OleDb;

public partial class ProCode_Vip_JCPlanDetail : BasePage
{
    BDBranchInfoBll _bif = new BDBranchInfoBll();
    private BDBaseCodeBll _baseCodeBll = new BDBaseCodeBll();
    private RmVipStoredInfoBll _storedInfoBll = new RmVipStoredInfoBll();
    private BDBranchAreaBll _bab = new BDBranchAreaBll();
    
    /// <summary>
    /// Kept in ViewState so the add/edit mode survives postbacks. Only the exact value "方案新增"
    /// allows the continue-adding branch after an insert.
    /// </summary>
    string strTitle { get { return ViewState["strTitle"] as string ?? string.Empty; } set { ViewState["strTitle"] = value; } }
    /// <summary>
    /// Client ID of the list page's refresh button, which btnClose clicks. It falls back to
    /// "noRefreshid" when the query string has none.
    /// </summary>
    public string Refreshid { get { return ViewState["Refreshid"] as string ?? "noRefreshid"; } set { ViewState["Refreshid"] = value; } }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            btnSave.Attributes.Add("onkeydown", "if(event.keyCode==13){$('#" + btnSave.ClientID + "').click();}");
            if (Request.QueryString["Refreshid"] != null)
            {
                Refreshid = Request.QueryString["Refreshid"].ToString(); //窗口父页面按钮ID
            }
            initUI(); //初始化下拉列表
            GetData();  //获取数据
            txtBranchList.objTextShow.ReadOnly = true;  
        }
        Page.Title = "方案维护";
        txtBranchList.objTextShow.Text = txtBranchList.objNo.Text;


    }
    //获取数据修改的值
    public void GetData()
    {
        if (Request.QueryString["server_no"] != null)
        {
            strTitle = "方案修改 ";
            cbxAdd.Checked = false;
            cbxAdd.Enabled = false;
            string server_no = Request.QueryString["server_no"];
            hidServerNo.Text = server_no;
            string branch_no = Request.QueryString["branch_no"];
            DataTable dt = _storedInfoBll.GetPlanByID1(server_no, branch_no);
            // Same rule as deleting on the list page: "ALL" plans can be saved only from branch
            // "0000" or by operator "1001".
            if (branch_no == "ALL" && GVar.LoginBranchNo!="0000" && GVar.OperId != "1001")
            {
                btnSave.Enabled = false;
            }
            else
            {
                btnSave.Enabled = true;
            }
            if (dt.Rows.Count > 0)
            {
                txtplan_no.Enabled = false;
                txtplan_no.Text = dt.Rows[0]["server_no"].ToString();
                txtplan_name.Text = dt.Rows[0]["server_name"].ToString();
                // Called only to set hidIsChanged to "1"; it does not change the dropdown, which
                // is set on the next line.
                ddljctype_option_SelectChanged(null,null);
                ddljctype_option.SelectedValue = dt.Rows[0]["server_id"].ToString();
                Ddljcstoredflag_option.SelectedValue = dt.Rows[0]["stored_flag"].ToString();
                txtBranchList.objNo.Text = dt.Rows[0]["branch_no"].ToString();
                txtBranchList.objNo.Enabled = false;
                txtplan_flag.SelectedValue = dt.Rows[0]["stop_flag"].ToString();
                comsum_amt.Text = dt.Rows[0]["consum_amt"].ToString();
                txtcomsum_count.Text = dt.Rows[0]["consum_count"].ToString();
                ddlValidDays.Text = dt.Rows[0]["valid_days"].ToString();
                txtMemo.Text = dt.Rows[0]["memo"].ToString();
                // For any stored flag other than "0" the count shows "不限" and the valid days are
                // blanked, matching what the stored-flag handler shows.
                if (Ddljcstoredflag_option.SelectedValue != "0")
                {
                    txtcomsum_count.Enabled = false;
                    ddlValidDays.Enabled = false;
                    txtcomsum_count.Text = "不限";
                    ddlValidDays.Text = "";
                }
            }
        }
        else   //计次新增
        {
            strTitle = "方案新增";
            txtplan_no.Enabled = true;
            // Add mode needs server_id in the query string, and that code must be one of the
            // dropdown's values, or ToString or the SelectedValue assignment throws.
            string server_id = Request.QueryString["server_id"].ToString();
            ddljctype_option_SelectChanged(null, null);
            ddljctype_option.SelectedValue = server_id;
            Ddljcstoredflag_option.SelectedValue = "0";
            comsum_amt.Text = "";
            
            txtcomsum_count.Text = "";
            ddlValidDays.Text = "";
            txtplan_flag.SelectedValue = "0";
        }
    }



    protected void btnInsert_Click(object sender, EventArgs e)
    {

        // An empty hidServerNo means the plan is not saved yet. After a successful insert it is
        // filled with the new number unless "continue adding" is on, so saving again in the same
        // dialog takes the update branch.
        if (hidServerNo.Text.Trim() == "") //如果是新增按钮
        {
            t_rm_vip_storedinfo model = new t_rm_vip_storedinfo();
            model.server_no = txtplan_no.Text; 
            model.server_name = txtplan_name.Text.Trim();
            model.branch_no = txtBranchList.objNo.Text.Trim();
            // Trailing commas left by the branch picker are removed: "0001,0002," becomes
            // "0001,0002".
            model.branch_no = model.branch_no.TrimEnd(',');
            model.server_id = ddljctype_option.SelectedValue.Trim();
            model.stored_flag = Ddljcstoredflag_option.SelectedValue.Trim();
            decimal amt;
            // An empty or invalid amount becomes 0 here, but the TryParse check further down still
            // rejects it, so an empty amount box stops the save.
            model.consum_amt = comsum_amt.Text.Trim() == "" ? 0 : (decimal.TryParse(comsum_amt.Text.Trim(), out amt) ? amt : 0);
            if (model.stored_flag != "0")
            {
                // For non-"0" flags the count box holds "不限", so it is set to 0 directly instead
                // of being parsed.
                model.consum_count = 0;
            }
            else
            {
                // An unparsable count becomes -1, which the ">= 0" check below rejects. For
                // example, "abc" gives -1 and the save stops with an alert.
                model.consum_count = txtcomsum_count.Text.Trim() == "" ? 0 : SIString.TryInt(txtcomsum_count.Text.Trim(), -1);
            }
            model.valid_days = ddlValidDays.Text.Trim() == "" ? 0 : SIString.TryInt(ddlValidDays.Text.Trim(), -1);
            model.stop_flag = txtplan_flag.SelectedValue.Trim();
            model.memo = txtMemo.Text.Trim();

            if (txtBranchList.objNo.Text.Trim() == "")
            {
                Alert("请选择门店！", Page);
                txtBranchList.Focus();
                return;
            }
            // While the system value enable_hq_pos is not "1", any branch list containing "0000"
            // is refused, for example "0001,0000".
            if (PubClass.GetSystemValue("enable_hq_pos", "0") != "1" &&  model.branch_no.Contains("0000"))
            {
                Alert("总部不允许添加计次方案，请重新选择其它门店！", Page);
                txtBranchList.Focus();
                return;
            }
            if (ddljctype_option.Text.Trim() == "")
            {
                Alert("请选择类型！", Page);
                ddljctype_option.Focus();
                return;
            }
            if (Ddljcstoredflag_option.SelectedValue.Trim() == "")
            {
                Alert("请选择卡类型！", Page);
                Ddljcstoredflag_option.Focus();
                return;
            }
            if (Ddljcstoredflag_option.SelectedValue == "0")
            {
                if (txtcomsum_count.Text.Trim() == "")
                {
                    Alert("普通卡，请输入消费次数！", Page);
                    txtcomsum_count.Focus();
                    return;
                }
                if (ddlValidDays.Text.Trim() == "")
                {
                    Alert("普通卡，请输入有效天数！", Page);
                    ddlValidDays.Focus();
                    return;
                }
                if (SIString.TryInt(model.consum_count, -1) < 0)
                {
                    Alert("请输入消费次数必须大于等于0！", Page);
                    txtcomsum_count.Focus();
                    return;
                }
                if (SIString.TryInt(model.valid_days, -1) < 0)
                {
                    Alert("有效天数必须大于等于0！", Page);
                    ddlValidDays.Focus();
                    return;
                }
            }
            decimal money = 0;
            bool flag = Decimal.TryParse(comsum_amt.Text.Trim(), out money);
            if (!flag)
            {
                Alert("请输入有效的消费金额！", Page);
                comsum_amt.Focus();
                return;
            }
            if (money < 0)
            {
                Alert("消费金额不能小于0！", Page);
                comsum_amt.Focus();
                return;
            }
            // A plan number that already exists is rejected before the insert runs.
            if (_storedInfoBll.Exists(model.server_no,""))
            {
                Alert("该计次方案编号已存在，请重新输入！", Page);
                txtplan_no.Focus();
                return;
            }
            if (_storedInfoBll.InsertNewRecords(model))
            {
                // With "continue adding" checked, the form is cleared and stays in add mode for
                // the next plan. Otherwise hidServerNo is locked to the new number.
                if (strTitle.Equals("方案新增") && cbxAdd.Checked)
                {
                    SetNew();
                    hidServerNo.Text = "";
                }
                else
                {
                    hidServerNo.Enabled = false;
                    hidServerNo.Text = model.server_no.Trim();
                }
                Alert("保存成功！", Page);
                // Marks the form as saved, so the change flag set by the dropdown handlers is
                // cleared.
                hidIsChanged.Text = "0";
            }
            else
            {
                Alert("保存失败！", Page);
            }
            hidServerNo.Focus();
        }
        else
        {
            t_rm_vip_storedinfo model = new t_rm_vip_storedinfo();
            model.server_no = hidServerNo.Text.Trim();
            model.server_id = ddljctype_option.SelectedValue;
            model.server_name = txtplan_name.Text;
            model.branch_no = txtBranchList.objNo.Text;
            model.branch_no = model.branch_no.TrimEnd(',');
            // The branch from the query string is passed as old_branch_no, so the update gets the
            // plan's original branch even if a new list was chosen.
            string old_branch_no = Request.QueryString["branch_no"];
            model.old_branch_no = old_branch_no;
            model.stored_flag = Ddljcstoredflag_option.SelectedValue;
            decimal amt;
            model.consum_amt = comsum_amt.Text == "" ? 0 : (decimal.TryParse(comsum_amt.Text, out amt) ? amt : 0);
            // In edit mode an unparsable count falls back to 0, and unlike insert there is no
            // check for a negative count.
            model.consum_count =txtcomsum_count.Text==""? 0:SIString.TryInt( txtcomsum_count.Text,0);
            model.valid_days = ddlValidDays.Text == "" ? 0 : SIString.TryInt(ddlValidDays.Text, -1);
            model.stop_flag = txtplan_flag.SelectedValue;
            model.memo = txtMemo.Text.Trim();

            if (txtBranchList.objNo.Text.Trim() == "")
            {
                Alert("请选择门店！", Page);
                txtBranchList.Focus();
                return;
            }
            if (ddljctype_option.Text.Trim() == "")
            {
                Alert("请选择类型！", Page);
                ddljctype_option.Focus();
                return;
            }
            if (Ddljcstoredflag_option.SelectedValue.Trim() == "")
            {
                Alert("请选择卡类型！", Page);
                Ddljcstoredflag_option.Focus();
                return;
            }
            if (Ddljcstoredflag_option.SelectedValue == "0")
            {
                if (txtcomsum_count.Text.Trim() == "")
                {
                    Alert("普通卡，请输入消费次数！", Page);
                    txtcomsum_count.Focus();
                    return;
                }
                if (ddlValidDays.Text.Trim() == "")
                {
                    Alert("普通卡，请输入有效天数！", Page);
                    ddlValidDays.Focus();
                    return;
                }
                if (SIString.TryInt(model.valid_days, -1) < 0)
                {
                    Alert("有效天数必须大于等于0！", Page);
                    ddlValidDays.Focus();
                    return;
                }
            }
            decimal money = 0;
            bool flag = Decimal.TryParse(comsum_amt.Text.Trim(), out money);
            if (!flag)
            {
                Alert("请输入有效的消费金额！", Page);
                comsum_amt.Focus();
                return;
            }
            if (money < 0)
            {
                Alert("消费金额不能小于0！", Page);
                comsum_amt.Focus();
                return;
            }
            if (_storedInfoBll.UpRecords(model))
            {
                Alert("保存成功！", Page);
                txtBranchList.Focus();
                hidIsChanged.Text = "0";
            }
            else
            {
                Alert("保存失败！", Page);
            }
        }
        // Only add mode can reach this with the box checked, because GetData unchecks and disables
        // it for edits. The script clicks the list page's hidBtn through dialogArguments and
        // ignores any error.
        if (cbxAdd.Checked)
        {
            ScriptManager.RegisterStartupScript(Page, GetType(), "SHOW", "<script> try{window.dialogArguments.aspnetForm.ctl00_MPContent_hidBtn.click();}catch(e){ }</script>", false);
        }
    }
    /// <summary>
    /// Blanks every field and resets both dropdowns to their first item. It re-enables count and
    /// days so the next plan can be a "0"-flag plan.
    /// </summary>
    public void SetNew()
    {
        hidServerNo.Text = "";
        txtplan_no.Text = "";
        txtplan_name.Text = "";
        txtBranchList.objNo.Text = "";
        txtBranchList.objTextShow.Text="";
        Ddljcstoredflag_option.SelectedIndex = 0;
        txtcomsum_count.Enabled = true;
        ddlValidDays.Enabled=true;
        txtcomsum_count.Text = "";
        comsum_amt.Text = "";
        txtcomsum_count.Text = "";
        ddlValidDays.Text = "";
        txtplan_flag.SelectedIndex = 0;
        txtMemo.Text = "";
    }
    /// <summary>
    /// Leaves the dialog by redirecting to BranchWarehouse.aspx.
    /// </summary>
    protected void btnExit_Click(object sender, EventArgs e)
    {
        Response.Redirect("BranchWarehouse.aspx");
    }

    protected void btnClose_Click(object sender, EventArgs e)
    {
        // Closes the dialog and clicks the parent's refresh button. If that throws, the parent
        // page reloads with a random filter value instead.
        ScriptManager.RegisterStartupScript(Page, GetType(), "SHOW", "<script>parent.close();try{parent.document.getElementById('" + HttpUtility.JavaScriptStringEncode(Refreshid) + "').click();}catch(e){parent.location.href = parent.location.href  + '?filter='+Math.random();}</script>", false);

    }

    protected void initUI()
    {
        // Filled from the same "JC" base codes as the list page's tree, so a type code passed in
        // server_id can be selected here.
        DataTable jcType = _baseCodeBll.Select("JC");
        ddljctype_option.DataTextField = "code_name";
        ddljctype_option.DataValueField = "code_id";
        ddljctype_option.DataSource = jcType;
        ddljctype_option.DataBind();

    }


    /// <summary>
    /// A "0" flag enables count and days and blanks the count. Any other flag disables both, shows
    /// "不限" and clears the days, so they are not validated on save.
    /// </summary>
    protected void Ddljcstoredflag_option_SelectChanged(object sender, EventArgs e)
    {
        hidIsChanged.Text = "1";
        if (Ddljcstoredflag_option.SelectedValue == "0")
        {
            txtcomsum_count.Enabled = true;
            ddlValidDays.Enabled = true;
            txtcomsum_count.Text = "";
        }
        else
        {
            txtcomsum_count.Enabled = false;
            ddlValidDays.Enabled = false;
            ddlValidDays.Text = "";
            txtcomsum_count.Text = "不限";
        }
    }
    protected void ddljctype_option_SelectChanged(object sender, EventArgs e)
    {
        // Only marks the form as changed.
        hidIsChanged.Text = "1";
    }
}
