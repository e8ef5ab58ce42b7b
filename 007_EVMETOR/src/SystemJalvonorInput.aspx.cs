/*
 * Dialog page for one notice. Depending on the type query value, it opens a stored notice
 * read-only, loads one for copying, or starts a blank one. Save publishes the notice to a list of
 * branches. setDate fills the form from the stored row and marks it read for the login branch,
 * while NewToControl and CopyAdd re-enable Save. btnSave_Click expands the recipient text into a
 * comma-ended branch list, checks that each branch exists, and inserts the notice with that list.
 * btnClose_Click closes the parent window and refreshes it.
 */
using System;
using System.Data;
using EVMETOR.Common;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.BLL;
using System.Web.UI;
public partial class ProCode_Amd_SystemJalvonorInput : BasePage
{
    EVMETOR.ISHOP4.BLL.SYSMailmsgInfoBll _sysMailMessageBll = new EVMETOR.ISHOP4.BLL.SYSMailmsgInfoBll();
    /// <summary>
    /// One model instance per page object; ControlToModel fills it, while btnSave_Click builds its
    /// own model.
    /// </summary>
    EVMETOR.ISHOP4.MODEL.t_sys_mailmsg_info model = new EVMETOR.ISHOP4.MODEL.t_sys_mailmsg_info();
    EVMETOR.ISHOP4.BLL.BDBranchInfoBll _dbBranchInfoBll = new EVMETOR.ISHOP4.BLL.BDBranchInfoBll();
    /// <summary>
    /// Static, so one value is shared by every request in the application domain rather than held
    /// per page.
    /// </summary>
    private static string supcustFlag = string.Empty;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            InitUI();

            // type "3" opens a notice read-only and needs a type_id; without one nothing is
            // loaded. type "2" loads the notice and re-enables Save through CopyAdd, and type "1"
            // fills new defaults. Any other value leaves the form as rendered.
            if (Request.QueryString["type"] == "3")// 查看
            {
                if (!string.IsNullOrEmpty(Request.QueryString["type_id"]))
                {
                    hidItem.Text = Request.QueryString["type_id"];
                    this.lblTitle.Text = "查看";
                    txtTo.objNo.ReadOnly = true;
                    txtTo.objImage.Disabled = true;
                    jalvonor_subject.ReadOnly = true;
                    jalvonor_detail.ReadOnly = true;
                    btnInsert.Enabled = false;
                    setDate(hidItem.Text.Trim());
                }
            }
            else if (Request.QueryString["type"] == "2")//复制新增
            {
                hidItem.Text = Request.QueryString["type_id"];
                setDate(hidItem.Text.Trim());
                CopyAdd();
            }
            else if (Request.QueryString["type"] == "1")// 新增
            {
                NewToControl();
            }
            //设置保存时的Js验证
            string script = "var list = new Array('" + this.oper_name.ClientID + "||发布人', '" + this.oper_date.ClientID + "||日期', '" + this.jalvonor_subject.ClientID + "||公告标题') ; "
                + "      if (document.getElementById('" + this.txtTo.objNo.ClientID + "').value == '') "
                + "     {"
                + "         alert('收件门店不能为空!');document.getElementById('" + this.txtTo.objNo.ClientID + "').focus();"
                + "         return false; "
                + "     }"
                + "     else if (document.getElementById('" + this.jalvonor_subject.ClientID + "').value == '') "
                + "     {"
                + "        alert('公告标题不能为空!');document.getElementById('" + this.jalvonor_subject.ClientID + "').focus();"
                + "         return false; "
                + "     }"
                + "     else if (document.getElementById('" + this.jalvonor_detail.ClientID + "').value == '') "
                + "     {"
                + "        alert('公告内容不能为空!');document.getElementById('" + this.jalvonor_detail.ClientID + "').focus();"
                + "         return false; "
                + "     }"
              ;
            btnSave.Attributes.Add("onclick", script);
        }
    }

    public void InitUI()
    {
    }

    /// <summary>
    /// 新增时写控件的默认值
    /// </summary>
    private void NewToControl()
    {
        // The publisher box shows the operator id, and both it and the date box are disabled.
        this.oper_name.Text = GVar.OperId;
        this.oper_date.Text = PubClass.FormatDate(System.DateTime.Now);
        this.txtTo.objNo.Text = "";
        this.txtTo.objName.Text = "";
        this.txtTo.objTextShow.Text = "";
        this.jalvonor_subject.Text = "";
        this.jalvonor_detail.Text = "";
        this.oper_name.Enabled = false;
        this.oper_date.Enabled = false;
        this.btnSave.Enabled = true;
    }

    /// <summary>
    /// 复制新增不能修改编号
    /// </summary>
    private void CopyAdd()
    {
        this.lblTitle.Text = "复制新增";
        this.btnSave.Enabled = true;
    }

    /// <summary>
    /// 将界面数据上传到model中
    /// </summary>
    private void ControlToModel()
    {
        // SIString.TryDateTime converts the date box text for the model.
        model.oper_date = SIString.TryDateTime(this.oper_date.Text);
        model.oper_id = this.oper_name.Text;
        model.jalvonor_branch = this.txtTo.objNo.Text;
        model.jalvonor_subject = this.jalvonor_subject.Text;
        model.jalvonor_detail = this.jalvonor_detail.Text;
    }

    /// <summary>
    /// 展示公告信息并标记为已读
    /// </summary>
    /// <param name="typeId"></param>
    private void setDate(string typeId)
    {
        // Save stays disabled for a loaded notice, so a view cannot be republished until
        // Add or copy-add re-enables it.
        this.btnSave.Enabled = false;
        DataTable detailDst = _sysMailMessageBll.GetMailMessage(typeId);
        if (detailDst.Rows.Count > 0)
        {
            oper_name.Text = detailDst.Rows[0]["oper_id"].ToString();
            oper_date.Text = detailDst.Rows[0]["oper_date"].ToString();
            txtTo.objNo.Text = detailDst.Rows[0]["jalvonor_branch"].ToString();
            txtTo.objName.Text = detailDst.Rows[0]["jalvonor_branchName"].ToString();
            jalvonor_subject.Text = detailDst.Rows[0]["jalvonor_subject"].ToString();
            jalvonor_detail.Text = detailDst.Rows[0]["jalvonor_detail"].ToString();
        }
        // The notice is marked read for the login branch even when no row was found.
        _sysMailMessageBll.SetHasRead(typeId.ToString(), GVar.LoginBranchNo);
    }

    protected void btnInsert_Click(object sender, EventArgs e)
    {
        // Clearing hidItem detaches the form from the loaded notice before new defaults are filled
        // in.
        hidItem.Text = "";
        NewToControl();
    }
    protected void btnCopy_Click(object sender, EventArgs e)
    {
        CopyAdd();
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        // Recipient text containing "ALL" anywhere means every branch. The list is then rebuilt
        // from SelectBranch, with each branch number followed by a comma, such as "001,002,".
        string toBranch = txtTo.objNo.Text.IndexOf("ALL") > -1 ? "*" : txtTo.objNo.Text;
        string toStrBranchs = "";
        if (toBranch == "*")
        {
            DataTable dtAll = _dbBranchInfoBll.SelectBranch();
            if (dtAll.Rows.Count > 0)
            {
                for (int j = 0; j < dtAll.Rows.Count; j++)
                {
                    toStrBranchs += dtAll.Rows[j]["branch_no"].ToString() + ",";
                }
            }
        }
        else
        {
            // A list typed without a trailing comma gets one, so "001,002" becomes "001,002,",
            // matching the form built for all branches.
            if (toBranch.Substring(toBranch.Length - 1, 1) != ",")
                toBranch += ",";
            toStrBranchs = toBranch;
        }

        if (string.IsNullOrEmpty(toStrBranchs.Trim()))
        {
            BasePage.Alert("收件门店编号不能为空！", this.Page);
            return;
        }
        // The trailing comma leaves an empty last element, which the check skips. The first
        // unknown branch stops the save with an alert.
        string[] arrBranch = toStrBranchs.Split(',');
        foreach (string s in arrBranch)
        {
            if (!string.IsNullOrEmpty(s) && !_dbBranchInfoBll.BranchExist(s))
            {
                BasePage.Alert("收件门店编号输入错误！", this.Page);
                return;
            }
        }
        DateTime systemdate = DateTime.Now;

        // Operator and sender branch come from the login, and the date is the server time, not the
        // form's date box. toBranch keeps the raw recipient text such as "ALL", while the expanded
        // list goes to InsertMailMessage separately.
        t_sys_mailmsg_info modelMessage = new t_sys_mailmsg_info()
        {
            oper_id = GVar.OperId,
            jalvonor_from = GVar.LoginBranchNo,
            jalvonor_subject = jalvonor_subject.Text,
            oper_date = systemdate,
            jalvonor_detail = jalvonor_detail.Text,
            toBranch = txtTo.objNo.Text
        };
        if (_sysMailMessageBll.InsertMailMessage(modelMessage, toStrBranchs))
        {
            BasePage.Alert("发布成功！", this.Page);
            // Save is disabled after a successful publish, so another click cannot send the same
            // notice again.
            btnSave.Enabled = false;
        }
        else
        {
            BasePage.Alert("发布失败！", this.Page);
        }
    }
    protected void btnClose_Click(object sender, EventArgs e)
    {
        // Closes the parent window and tries to click its refresh button. If that throws, the
        // script reloads the parent with a random filter parameter.
        ScriptManager.RegisterStartupScript(Page, this.GetType(), "SHOW", "<script> parent.close();"
            + "try{parent.document.getElementById('ctl00_MPContent_btnRefresh').click();}catch(e){parent.document.location.href = parent.document.location.href  + '?filter='+Math.random();}"
         + "</script>", false);
    }
}
