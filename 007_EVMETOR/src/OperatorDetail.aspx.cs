/*
 * Code-behind for an ASP.NET Web Forms page that adds, edits or copies one operator record,
 * together with its role, branch, POS, price, mobile, data and machine-address grants. On the
 * first request, Page_Load reads the query string: type 3 means edit, type 2 means copy, and
 * anything else means add, with an optional setMess preset. It fills the controls through
 * setOrderMessage and SltInitData, and UnintPage then sets OPSTATE to ADD or Modify. The role and
 * branch postback handlers keep the hidden code in hidbranchtype current, so a chosen branch can
 * be checked against the role. btnSave_Click validates the form and asks SaveOperaterCheck, then
 * builds the record with GetDataFromUI, GetUseRole, GetDataGrant and GetMacGrantData and passes it
 * to InsertOperator or UpdateOperator. Grant checkboxes are stored as fixed-length strings of '0'
 * and '1', and each position must mean the same thing in GetDataFromUI and setOrderMessage.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text.RegularExpressions;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using AjaxPro;
using EVMETOR.Common;
using EVMETOR.ESHOP5.PublicComponent;

public partial class ProCode_Adm_OperatorDetail : BasePage
{
    /// <summary>
    /// Kept in ViewState so it survives postbacks, falling back to "noRefreshid" when nothing was
    /// stored. The save and close scripts use it as the key of the opener form control whose click
    /// refreshes the list.
    /// </summary>
    String Refreshid { get { return ViewState["Refreshid"] as string ?? "noRefreshid"; } set { ViewState["Refreshid"] = value; } }
    /// <summary>
    /// The business-layer objects are created per request and hold no page state between postbacks.
    /// </summary>
    SYSOperatorBll _objOperatorBll = new SYSOperatorBll();
    BDItemClsBll _objItemClsBll = new BDItemClsBll();
    BDItemBrandBll _objItemBrand = new BDItemBrandBll();
    BDBranchInfoBll _objBranch = new BDBranchInfoBll();
    SYSRoleBll _objRoleBll = new SYSRoleBll();
    BDBranchAreaBll _objBranchArea = new BDBranchAreaBll();
    EVMETOR.ISHOP4.BLL.RMSalemanBll rmSalemanBll = new EVMETOR.ISHOP4.BLL.RMSalemanBll();
    /// <summary>
    /// These tables are instance fields, so they start empty on every request. The row-bound
    /// handlers read dtDataGrant and dtMacGrant to decide which rows to tick, which means they must
    /// be filled before the grids are bound.
    /// </summary>
    DataTable dtDataGrant = new DataTable();
    DataTable dtMacGrant = new DataTable();
    /// <summary>
    /// The class and brand lists are also cached in ViewState on the first load, so
    /// GetDataGrantType can rebind the grid on later postbacks without querying again.
    /// </summary>
    DataTable dtDataCls = new DataTable();
    DataTable dtDataBrand = new DataTable();




    /// <summary>
    /// On the first request, sets up the tabs, the mode and the initial data. On every request, it
    /// re-injects the password placeholder and the active-tab script. An early return in
    /// supermarket mode skips everything after it in this method, including those per-request
    /// scripts.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Set on every request so the confirm-password box always renders as a password field.
        txtConfirmPwd.TextMode = TextBoxMode.Password;
        if (!IsPostBack)
        {
            //默认显示的div层
            RegisterJs("TabShowDiv('divBlock1','btnOperatorInfo');", this.Page);

            // Written before the query-string check, so the hidden field holds the stored or
            // default value when the caller passes no Refreshid.
            hidRefreshid.Value = Refreshid;

            if (Request.QueryString["Refreshid"] != null)
            {
                Refreshid = Request.QueryString["Refreshid"].ToString();
                hidRefreshid.Value = Refreshid;
            }

            //初使化点击事件
            btnOperatorInfo.Attributes.Add("onclick", "if(!ShowIsDiv(1,'btnOperatorInfo')) return false;");
            // Each tab button gets a client onclick that returns false when ShowIsDiv refuses the
            // switch, which cancels the postback. The first argument is the tab's index, from 1 to
            // 6.
            btnPriceGrant.Attributes.Add("onclick", "if(!ShowIsDiv(2,'btnPriceGrant')) return false;");
            btnDataGrant.Attributes.Add("onclick", "if(!ShowIsDiv(3,'btnDataGrant')) return false;");
            btnPosGrant.Attributes.Add("onclick", "if(!ShowIsDiv(4,'btnPosGrant')) return false;");
            btnMacGrant.Attributes.Add("onclick", "if(!ShowIsDiv(5,'btnMacGrant')) return false;");
            btnMobileGrant.Attributes.Add("onclick", "if(!ShowIsDiv(6,'btnMobileGrant')) return false;");

            txtOperatorID.Enabled = true;

            // The machine-address tab starts disabled and is enabled only when the approval flag
            // is checked, either here in edit mode or in setOrderMessage.
            btnMacGrant.Enabled = false;
            srcOperId.ctlEnabled = true;

            releaseWxBindBtn.Style["width"] = "75px";
            releaseWxBindBtn.Style.Add("display", "none");

            // Edit mode. Nothing is preloaded unless an OperatorId is also supplied.
            if (Request.QueryString["type"] == "3")// 来自右键修改
            {
                if (!string.IsNullOrEmpty(Request.QueryString["OperatorId"]))
                {
                    hidoperId.Text = Request.QueryString["OperatorId"];
                    lblTitle.Text = "修改操作员";
                    txtOperatorID.Enabled = false;
                    srcOperId.ctlEnabled = false;

                    // Operator 1001 gets a locked status and role, a forced cashier flag, and
                    // hidden grant tabs. setOrderMessage runs afterwards and overwrites the two
                    // stock checkboxes with the stored values, so only the locks and the hidden
                    // tabs are guaranteed to stick.
                    if (hidoperId.Text.Trim() == "1001")
                    {
                        ddlOperStatus.Enabled = false;
                        txtRole.ctlEnabled = false;
                        btnPosGrant.Enabled = true;
                        cbCashierFlag.Checked = true;
                        cbCashierFlag.Enabled = false;
                        cbMacApprovalFlag.Checked = false;
                        cbMacApprovalFlag.Enabled = false;
                        cbStockFlag.Checked = true;
                        cbOtherStockFlag.Checked = true;

                        btnPriceGrant.Visible = false;
                        btnDataGrant.Visible = false;
                        btnPosGrant.Visible = false;
                        btnMacGrant.Visible = false;
                        btnMobileGrant.Visible = false;
                    }

                    // These read the checkbox state before setOrderMessage has loaded anything, so
                    // here they reflect only the 1001 preset or the markup defaults.
                    if (cbCashierFlag.Checked)
                    {
                        btnPosGrant.Enabled = true;
                    }
                    if (cbMacApprovalFlag.Checked)
                    {
                        btnMacGrant.Enabled = true;
                    }
                    // When price_data_grant is "0", the price and data tabs are disabled. In
                    // supermarket mode the page alerts and returns, which leaves OPSTATE unset and
                    // the grids unbound for this request.
                    if (PubClass.GetSystemValue("price_data_grant") == "0")
                    {
                        btnPriceGrant.Enabled = false;
                        btnDataGrant.Enabled = false;

                        if (GVar.IsSupermarketMode)
                        {
                            Alert("服装超市模式下请开启数据权限！", this.Page);
                            return;
                        }
                    }
                    else
                    {
                        btnDataGrant.Enabled = true;
                        btnPriceGrant.Enabled = true;
                    }
                    // Loads the stored operator into the form. This also sets hidbranchtype, which
                    // InitSuperGrantFlag reads on the next line.
                    setOrderMessage(hidoperId.Text.Trim());

                    //设置超级用户权限控制显示
                    this.InitSuperGrantFlag();
                }
            }
            else//来自新增
            {
                // setMess has the form "kind$value". Kind 0 presets the role, kind 1 the branch
                // area, and kind 2 the branch. For example, "2$0101" puts 0101 in the branch box
                // and fills the area from that branch's branch_clsno. A value is expected after
                // the '$'.
                if (!string.IsNullOrEmpty(Request.QueryString["setMess"]))//带有携带属性$号
                {
                    if (Request.QueryString["setMess"].Trim() != "")
                    {
                        string[] arr = Request.QueryString["setMess"].Trim().Split(new char[] { '$' });
                        if (arr.Length > 0)
                        {
                            string setMess = "";
                            if (arr[0].Trim() == "0")
                            {
                                txtRole.objNo.Text = arr[1];
                                setMess = GetRoleBranch(arr[1]);
                                // GetRoleBranch returns the role's branch type. Type "2" pins the
                                // branch to 0000, locks the branch picker and disables the POS
                                // tab.
                                if (setMess == "2")//连锁
                                {
                                    txtBranchNo.objNo.Text = "0000";
                                    txtBranchNo.objName.Enabled = false;
                                    txtBranchNo.objNo.Enabled = false;
                                    txtBranchNo.ctlEnabled = false;
                                    btnPosGrant.Enabled = false;
                                }
                            }
                            else if (arr[0].Trim() == "1")
                                txtBranchArea.objNo.Text = arr[1];
                            else if (arr[0].Trim() == "2")
                            {
                                txtBranchNo.objNo.Text = arr[1];
                                DataTable dtBranch = _objBranch.SelectBranchByBranchNo(txtBranchNo.objNo.Text.Trim());
                                if (dtBranch != null && dtBranch.Rows.Count > 0)
                                {
                                    txtBranchArea.objNo.Text = dtBranch.Rows[0]["branch_clsno"].ToString();
                                }
                            }
                        }
                    }
                    txtOperatorID.Focus();
                    txtOperatorID.Enabled = true;
                }
                // Copy mode loads the source operator, then blanks its ID, name and password so
                // the save creates a new record. setOrderMessage disables cbxAdd, so it is
                // re-enabled afterwards.
                if (Request.QueryString["type"] == "2")//来自右键复制
                {
                    cbxAdd.Enabled = false;
                    hidoperId.Text = Request.QueryString["OperatorId"];//显示需要复制的操作员基本信息
                    setOrderMessage(hidoperId.Text.Trim());//复制
                    CopyAdd();
                    txtOperatorID.Text = ""; txtOperatorName.Text = "";
                    txtOperatorPwd.Text = "";
                    cbxAdd.Enabled = true;
                }
                else //来自新增菜单
                {
                    // A plain add starts with the home-data flag on and the POS tab off, because
                    // the cashier flag is not yet checked.
                    ckbHomeDr.Checked = true;
                    btnPosGrant.Enabled = false;

                    //设置超级用户权限控制显示
                    this.InitSuperGrantFlag();
                }
                // On the add path, only the price tab is disabled when price_data_grant is "0";
                // the data tab keeps its markup state.
                if (PubClass.GetSystemValue("price_data_grant") == "0")
                {
                    if (GVar.IsSupermarketMode)
                    {
                        Alert("服装超市模式下请开启数据权限！", this.Page);
                        return;
                    }
                    btnPriceGrant.Enabled = false;
                }
                else
                {
                    btnDataGrant.Enabled = true;
                    btnPriceGrant.Enabled = true;
                }
            }



            // hidoperId is empty for a plain add, and the BLL call is made with that empty ID. At
            // least six tables are required. Table 0 is the saved data-grant rows, 1 the saved
            // machine addresses, 2 the address list for gvMacGrant, 3 the grant type, 4 the brand
            // list and 5 the class list.
            DataSet ds = _objOperatorBll.SltInitData(hidoperId.Text.Trim());
            if (ds != null && ds.Tables.Count > 5)
            {
                dtDataGrant = ds.Tables[0];
                // dtMacGrant must be set before GetMacGrant binds the grid, because
                // gvMacGrant_OnRowDataBound ticks the rows that match it.
                dtMacGrant = ds.Tables[1];
                // Selecting the grant type first matters, because the parameterless
                // GetDataGrantType below picks its source from the dropdown's selected index.
                GetDataGrantType(ds.Tables[3]);
                GetMacGrant(ds.Tables[2]);
                dtDataCls = ds.Tables[5];
                dtDataBrand = ds.Tables[4];

                this.ViewState["dtDataCls"] = this.dtDataCls;
                this.ViewState["dtDataBrand"] = this.dtDataBrand;
            }

            // OPSTATE decides whether btnSave_Click inserts or updates, so it must be set before
            // the first save.
            UnintPage();
            GetDataGrantType();



            // Any non-empty value of vafunc_2 shows the confirm-password field. A web-service
            // connection hides it in every case.
            var isShowConfirmPwd = EVMETOR.ISHOP4.BLL.CommonBLL.GetSystemValue("vafunc_2");
            lblConfirmPwd.Visible = !string.IsNullOrEmpty(isShowConfirmPwd);
            txtConfirmPwd.Visible = !string.IsNullOrEmpty(isShowConfirmPwd);

            if (WebHelper.GetConType() == EnumConType.WebService) {
                lblConfirmPwd.Visible = false;
                txtConfirmPwd.Visible = false;
            }
        }

        // Runs on every request. The password box is refilled with "******" so that GetDataFromUI
        // can tell an untouched box, which keeps the stored value, from a new password. The
        // confirm box value is written back through JavaScriptStringEncode.
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "setpasswold", "<script>document.getElementById('" + txtOperatorPwd.ClientID + "').value='******';$('#" + txtConfirmPwd.ClientID + "').val('" + HttpUtility.JavaScriptStringEncode(txtConfirmPwd.Text) + "');</script>", false);
        //保证转一次form1表单后仍然可以激活正确的tab
        RegisterJs2("tabClk", "activeThisTab();", this.Page);

        //多版本控制买手分配权限的显示和隐藏
        if (PubClass.GetSystemValue("TradeVersions") != "A")
        {
            // Unless TradeVersions is "A", cb39 is disabled, hidden and unticked on every request,
            // so position 38 of cashier_grant is saved as '0'.
            cb39.Disabled = true;
            td39.Visible = false;
            cb39.Checked = false;
        }
    }

    /// <summary>
    /// 微营销扫码绑定解除绑定
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    protected void btn_ReleaseWxBinding_Click(object sender, EventArgs args) {
        // Uses the ID typed in the form. When it is empty, nothing is called.
        string operId = txtOperatorID.Text.Trim();

        if (!string.IsNullOrEmpty(operId))
        {
            // The same token is compared with sopen_flag in setOrderMessage to decide whether this
            // button is shown.
            string token = GlobalContext.PublicShopCodeToken;
            //解绑关怀
            bool result = _objOperatorBll.ReleaseWeiXinBindingOfScan(operId, token);
            if (result)
            {
                // The button is hidden only when the BLL reports success; on failure it stays
                // visible and no message is shown.
                releaseWxBindBtn.Style["display"] = "none";
            }
        }
    }

    /// <summary>
    /// 手机权限
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnMobileGrant_Click(object sender, EventArgs e)
    {
        // Only switches the visible tab on the client; no data changes.
        RegisterJs("TabShowDiv('divBlock6','btnMobileGrant');", this.Page);
    }

    /// <summary>
    /// 保存
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        // HisSave stays "1" after any validation failure or failed save, and is reset to "0" only
        // after a successful save.
        HisSave.Value = "1";

        if (string.IsNullOrEmpty(txtOperatorID.Text.Trim()))
        {
            Alert("编码不能为空，请输入！", this.Page);
            txtOperatorID.Focus();
            return;
        }

        // The trimmed ID must be exactly four characters. For example, "101" is rejected and
        // "0101" is accepted.
        if (txtOperatorID.Text.Trim().Length != 4)
        {
            Alert("操作员编码必须为4位请重新输入！", this.Page);
            txtOperatorID.Focus();
            return;
        }

        if (string.IsNullOrEmpty(txtOperatorName.Text.Trim()))
        {
            Alert("名称不能为空，请输入！", this.Page);
            txtOperatorName.Focus();
            return;
        }

        if (string.IsNullOrEmpty(txtRole.objNo.Text.Trim()))
        {
            Alert("角色不能为空，请输入！", this.Page);
            txtRole.Focus();
            return;
        }

        if (string.IsNullOrEmpty(txtBranchNo.objNo.Text.Trim()))
        {
            Alert("机构不能为空，请输入！", this.Page);
            txtOperatorID.Focus();
            return;
        }

        // A linked salesperson is required only while the salesperson checkbox is ticked.
        if (ckSaleman.Checked && ucSaleman.objNo.Text.Trim() == "")
        {
            Alert("请选择需要关联的营销员！", this.Page);
            ucSaleman.objNo.Focus();
            return;
        }

        var roleId = txtRole.objNo.Text.Trim();

        bool isProjectRole = _objRoleBll.isProjectRole(roleId);
        bool superGrant = (PubClass.GetSystemValue("super_grant_flag", "0") == "1");
        // In supermarket mode with a project role, data grants are mandatory unless super grant is
        // both enabled system-wide and ticked. The operator then needs the data-grant checkbox and
        // at least one checked class row.
        if (GVar.IsSupermarketMode)
        {
            //服装超市模式，项目角色下没有勾选超级用户，必须选择数据权限
            if (isProjectRole)
            {
                //超市模式不开启超级账号权限则必须勾选数据权限
                if (!superGrant || !ckSuperFlag.Checked)
                {
                    if (!chkUseDataGrant.Checked)
                    {
                        Alert("服装超市模式的项目角色下用户必须启用数据权限！", this.Page);
                        return;
                    }
                    // GetDataGrant builds rows from the checked grid rows. Only the class view
                    // (dropdown index 0) produces item_flag "0". With the brand view selected,
                    // every row has flag "1", gvnos is empty and the save is refused.
                    DataTable dtGrant = this.GetDataGrant(txtOperatorID.Text.Trim());
                    if (dtGrant != null && dtGrant.Rows.Count > 0)
                    {
                        var gvnos = (from t in dtGrant.Rows.OfType<DataRow>() where t["item_flag"].ToString().Trim() == "0" select t).ToList();
                        if (gvnos == null || gvnos.Count == 0)
                        {
                            Alert("服装超市模式的项目角色下用户必须选择数据权限分类！", this.Page);
                            return;
                        }
                    }
                    else
                    {
                        Alert("服装超市模式的项目角色下用户必须选择数据权限分类！", this.Page);
                        return;
                    }
                }
            }
        }

        // branch_flag is always "B". srcOperId is set to "1" only when the column-template picker
        // is both enabled and filled, which is true only while adding.
        SaveCheckParams saveCheckParam = new SaveCheckParams();
        saveCheckParam.role_id = roleId;
        saveCheckParam.branch_clsno = txtBranchArea.objNo.Text.Trim();
        saveCheckParam.branch_flag = "B";
        saveCheckParam.branch_no = txtBranchNo.objNo.Text.Trim();
        saveCheckParam.isCheckSaleMan = ckSaleman.Checked ? "1" : "0";
        saveCheckParam.sale_id = ucSaleman.objNo.Text.Trim();
        saveCheckParam.IsSupermarketMode = GVar.IsSupermarketMode ? "1" : "0";
        saveCheckParam.isProjectRole = isProjectRole ? "1" : "0";
        saveCheckParam.oper_id = srcOperId.objNo.Text.Trim();
        saveCheckParam.srcOperId = "0";
        if (srcOperId.ctlEnabled && !string.IsNullOrWhiteSpace(srcOperId.objNo.Text.Trim()))
        {
            saveCheckParam.srcOperId = "1";
        }
        saveCheckParam.new_oper_id = txtOperatorID.Text.Trim();
        saveCheckParam.currOper = OPSTATE.Text.Trim();

        // The check table returns an error code in column 0 and a message in column 1. On success,
        // column 2 holds the role's branch type. An empty or null result skips the check and goes
        // on to save.
        var result = _objRoleBll.SaveOperaterCheck(saveCheckParam);
        if (result != null && result.Rows.Count > 0)
        {
            string errCode = result.Rows[0][0].ToString();
            string errMessage = result.Rows[0][1].ToString();
            if (string.IsNullOrWhiteSpace(errCode))
            {
                //保存隐藏域角色机构信息
                string roleBranch = result.Rows[0][2].ToString();
                // Refreshes hidbranchtype from the server's answer, so later branch checks use the
                // current role.
                HandRoleBranchType(roleBranch);
            }
            else
            {
                Alert(errMessage, this.Page);
                // Each error code moves focus to the field it refers to. Codes 3 and 4 both point
                // at the column-template picker, and other codes only show the message.
                switch (errCode)
                {
                    case "0":
                        txtRole.objNo.Focus();
                        break;
                    case "1":
                        txtBranchArea.objNo.Focus();
                        break;
                    case "2":
                        txtBranchNo.objNo.Focus();
                        break;
                    case "3":
                    case "4":
                        srcOperId.Focus();
                        break;
                }
                return;
            }
        }

        bool result1 = false;
        string strType = "0";

        // This object is built only for the length check. GetDataFromUI is called again for each
        // BLL call below, which repeats its database read for an unchanged password in Modify
        // mode.
        t_sys_operator objOper = GetDataFromUI();

        // The limit of 50 applies to the encrypted values, not to what the user typed.
        if ((objOper.oper_pw ?? "").Length > 50 || (objOper.confirm_pw ?? "").Length > 50)
        {
            Alert("用户密码或二级密码过长，请修正", this.Page);
            return;
        }

        if (OPSTATE.Text.Equals("ADD"))
        {
            // In ADD mode, GetUseRole returns null after alerting when this ID already holds the
            // role, and the save stops there.
            DataTable dtRole = GetUseRole(txtOperatorID.Text.Trim(), txtRole.objNo.Text.Trim());
            if (dtRole == null)
                return;

            result1 = _objOperatorBll.InsertOperator(GetDataFromUI(), dtRole, GetDataGrant(txtOperatorID.Text.Trim()), GetMacGrantData(txtOperatorID.Text.Trim()));
            // Copies the chosen template operator's column layout to the new ID.
            if (srcOperId.objNo.Text.Trim() != "")
            {
                EVMETOR.ISHOP4.BLL.SYSColumnsBll bll = new EVMETOR.ISHOP4.BLL.SYSColumnsBll();
                bll.CopyColumnsSet(srcOperId.objNo.Text.Trim(), new string[] { txtOperatorID.Text.Trim() });
            }
        }
        else if (OPSTATE.Text.Equals("Modify"))//修改
        {
            // Index 0 maps to "0" and index 1 to "1"; any other index leaves the default "0".
            if (ddlDataGrantType.SelectedIndex == 0)
            {
                strType = "0";
            }
            else if (ddlDataGrantType.SelectedIndex == 1)
            {
                strType = "1";
            }
            result1 = _objOperatorBll.UpdateOperator(GetDataFromUI(), txtOperatorID.Text.Trim(), GetUseRole(txtOperatorID.Text.Trim(), txtRole.objNo.Text.Trim()), GetDataGrant(txtOperatorID.Text.Trim()), GetMacGrantData(txtOperatorID.Text.Trim()), strType);
            // When someone edits their own account, other than 1001, they are told to sign in
            // again before the changes apply.
            if (hidoperId.Text.Trim() != "1001" && hidoperId.Text.Trim() == GVar.OperId.Trim())
            {
                RegisterJs2("messloginout", "alert('修改用户相关权限，需重新登录系统才能启用！');", this.Page);
            }
        }
        else if (Request.QueryString["type"] == "2")
        {
            //复制
            if (ddlDataGrantType.SelectedIndex == 0)
            {
                strType = "0";
            }
            else if (ddlDataGrantType.SelectedIndex == 1)
            {
                strType = "1";
            }
            // Same update call as the Modify branch, without the re-login notice.
            result1 = _objOperatorBll.UpdateOperator(GetDataFromUI(), txtOperatorID.Text.Trim(), GetUseRole(txtOperatorID.Text.Trim(), txtRole.objNo.Text.Trim()), GetDataGrant(txtOperatorID.Text.Trim()), GetMacGrantData(txtOperatorID.Text.Trim()), strType);
        }
        // With a blank password, ADD reports that the password defaults to the ID. Modify shows no
        // message in that case, because the stored password is kept.
        if (result1)
        {
            if (txtOperatorPwd.Text.ToString().Trim() == "")
            {
                if (OPSTATE.Text.Equals("ADD"))
                {
                    Alert("保存成功！密码框为空默认密码等于编码!", this.Page);
                }
            }
            else
            {
                Alert("保存成功！", this.Page);
            }

            // With "continue adding" ticked, the form returns to ADD with the ID and personal
            // fields cleared, while role, branch and grants carry over. Otherwise it switches to
            // Modify, so the next save updates the record just written.
            if (cbxAdd.Enabled && cbxAdd.Checked)
            {
                OPSTATE.Text = "ADD";
                txtOperatorID.Text = "";
                txtOperatorID.Enabled = true;
                ClearUI();
            }
            else
            {
                OPSTATE.Text = "Modify";
                txtOperatorID.Enabled = false;
                srcOperId.ctlEnabled = false;
            }
            // Clicks the opener's refresh control; any script error is ignored.
            RegisterJs2("messfresh", "try{window.dialogArguments.aspnetForm['" + HttpUtility.JavaScriptStringEncode(Refreshid) + "'].click();}catch(e){};", this.Page);

            HisSave.Value = "0";
        }
        else
        {
            Alert("保存失败！", this.Page);
        }

    }
    /// <summary>
    /// 价格权限
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnPriceGrant_Click(object sender, EventArgs e)
    {
        RegisterJs("TabShowDiv('divBlock2','btnPriceGrant');", this.Page);
    }
    /// <summary>
    /// 数据权限
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnDataGrant_Click(object sender, EventArgs e)
    {
        RegisterJs("TabShowDiv('divBlock1','btnDataGrant');", this.Page);
    }
    /// <summary>
    /// POS权限
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnPosGrant_Click(object sender, EventArgs e)
    {
        // The POS tab opens only for cashiers; otherwise an alert is shown instead.
        if (cbCashierFlag.Checked)
        {
            RegisterJs("TabShowDiv('divBlock1','btnPosGrant');", this.Page);
        }
        else
        {
            Alert("此功能只有操作员才有此权限", this.Page);
        }

    }
    /// <summary>
    /// 计算机标识
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnMacGrant_Click(object sender, EventArgs e)
    {
        RegisterJs("TabShowDiv('divBlock5','btnMacGrant');", this.Page);
    }
    /// <summary>
    /// 切换数据权限类型
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ddlDataGrantType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Reloads the saved data-grant rows before rebinding, because
        // gvDataGrantType_OnRowDataBound ticks checkboxes from dtDataGrant and the field is empty
        // on postbacks.
        dtDataGrant = _objOperatorBll.SelectDataGrantByOperId(hidoperId.Text.Trim());
        RegisterJs("TabShowDiv('divBlock3','btnDataGrant');", this.Page);
        GetDataGrantType();
    }

    protected void btnOperatorInfo_Click(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Runs after a role is picked. A role whose branch type does not contain "2" clears and locks
    /// the area, unlocks the branch and re-applies any setMess preset. A type containing "2" pins
    /// the branch to 0000 and clears the cashier flag.
    /// </summary>
    protected void btnHid_Click(object sender, EventArgs e)
    {
        string setMess = "";

        // GetRoleBranch also updates hidbranchtype as a side effect, which hidGetArea_Click then
        // checks against.
        setMess = GetRoleBranch(txtRole.objNo.Text.Trim());
        if (!String.IsNullOrEmpty(setMess))
        {
            if (!setMess.Contains("2"))//连锁
            {
                txtBranchArea.objNo.Text = "";
                txtBranchArea.objTextShow.Text = "";
                txtBranchArea.objName.Text = "";
                txtBranchArea.objName.Enabled = false;
                txtBranchArea.objNo.Enabled = false;
                txtBranchArea.ctlEnabled = false;

                txtBranchNo.objNo.Text = "";
                txtBranchNo.objName.Text = "";
                txtBranchNo.objTextShow.Text = "";
                txtBranchNo.objName.Enabled = true;
                txtBranchNo.objNo.Enabled = true;
                txtBranchNo.ctlEnabled = true;

                // Re-applies the same "kind$value" preset as the first load. Kind 2 fills the
                // branch and then calls hidGetArea_Click to derive the area from it.
                var queryCondition = Request.QueryString["setMess"] == null ? "" : Request.QueryString["setMess"].Trim();
                string[] arr = queryCondition.Split(new char[] { '$' });
                if (arr.Length > 1)
                {
                    if (arr[0].Trim() == "2")
                    {
                        txtBranchNo.objNo.Text = arr[1];
                        hidGetArea_Click(sender, e);
                    }
                    else if (arr[0].Trim() == "1")
                        txtBranchArea.objNo.Text = arr[1];
                    else
                        txtBranchArea.objName.Text = "";

                }
                else
                {
                    txtBranchArea.objName.Text = "";
                }

                // Outside chain roles the cashier flag is editable again, and the POS tab follows
                // its current state.
                cbCashierFlag.Enabled = true;
                if (cbCashierFlag.Checked)
                {
                    btnPosGrant.Enabled = true;
                }
                else
                {
                    btnPosGrant.Enabled = false;
                }
            }
            else
            {
                txtBranchArea.objName.Enabled = true;
                txtBranchArea.objNo.Enabled = true;
                txtBranchArea.ctlEnabled = true;

                txtBranchNo.objNo.Text = "0000";
                txtBranchNo.objName.Text = "总部";
                txtBranchNo.objTextShow.Text = "[0000]总部";

                txtBranchNo.objName.Enabled = false;
                txtBranchNo.objNo.Enabled = false;
                txtBranchNo.ctlEnabled = false;
                cbCashierFlag.Checked = false;
                btnPosGrant.Enabled = false;
            }
        }
        else
        {
            // An empty role branch type clears the hidden code, so hidGetArea_Click rejects any
            // branch whose trade_type is non-empty.
            hidbranchtype.Text = "";
        }
    }

    /// <summary>
    /// Fills the branch name and its area once a branch number is entered, but only when a role is
    /// already chosen.
    /// </summary>
    protected void hidGetArea_Click(object sender, EventArgs e)
    {
        if (txtRole.objName.Text.Trim() == "")
        {
            Alert("请先选择角色！", this.Page);
            txtBranchNo.objNo.Text = "";
            txtBranchNo.objName.Text = "";
            txtBranchNo.objTextShow.Text = "";
            return;
        }
        DataTable dtBranch = _objBranch.SelectBranchByBranchNo(txtBranchNo.objNo.Text.Trim());
        if (dtBranch != null)
        {
            if (dtBranch.Rows.Count > 0)
            {
                // Containment test: the branch's trade_type must appear inside hidbranchtype. For
                // example, role type "4" maps to "8", so a branch with trade_type "8" is accepted
                // and one with "3" is rejected, clearing both pickers. An empty trade_type always
                // passes, because IndexOf("") is 0.
                if (hidbranchtype.Text.Trim().IndexOf(dtBranch.Rows[0]["trade_type"].ToString().Trim()) > -1)
                {
                    txtBranchNo.objName.Text = dtBranch.Rows[0]["branch_name"].ToString(); ;
                    txtBranchNo.objTextShow.Text = string.Format("[{0}]{1}", txtBranchNo.objNo.Text.Trim(), dtBranch.Rows[0]["branch_name"].ToString());

                    txtBranchArea.objNo.Text = dtBranch.Rows[0]["branch_clsno"].ToString();
                    txtBranchArea.objName.Text = dtBranch.Rows[0]["branch_clsname"].ToString();
                    txtBranchArea.objTextShow.Text = string.Format("[{0}]{1}", txtBranchArea.objNo.Text.Trim(), txtBranchArea.objName.Text.Trim());
                }
                else
                {
                    Alert("请选择与所选角色机构类型相同的机构！", this.Page);

                    txtBranchNo.objNo.Text = "";
                    txtBranchNo.objName.Text = "";
                    txtBranchNo.objTextShow.Text = "";

                    txtBranchArea.objNo.Text = "";
                    txtBranchArea.objName.Text = "";
                    txtBranchArea.objTextShow.Text = "";
                }
            }
            else
            {
                // An unknown branch number clears only the area; the typed branch number stays.
                txtBranchArea.objNo.Text = "";
                txtBranchArea.objName.Text = "";
                txtBranchArea.objTextShow.Text = "";
            }
        }
        else
        {
            txtBranchArea.objNo.Text = "";
            txtBranchArea.objName.Text = "";
            txtBranchArea.objTextShow.Text = "";
        }
    }

    /// <summary>
    /// Closes the dialog and refreshes the opener. If clicking the Refreshid control fails, the
    /// opener is reloaded with a random filter parameter appended to its address.
    /// </summary>
    protected void btnClose_Click(object sender, EventArgs e)
    {
        RegisterJs("TabShowDiv('divBlock1','btnOperatorInfo');", this.Page);
        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOW", "<script> window.close();try{window.dialogArguments.aspnetForm['"
            + HttpUtility.JavaScriptStringEncode(Refreshid) + "'].click();}catch(e){window.dialogArguments.location.href = window.dialogArguments.location.href  + '?filter='+Math.random();}</script>", false);
    }

    /// <summary>
    /// 收银员权限
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void cbCashierFlag_CheckedChanged(object sender, EventArgs e)
    {
        // Keeps the POS tab usable only while the cashier flag is ticked.
        if (cbCashierFlag.Checked)
        {
            btnPosGrant.Enabled = true;
        }
        else
        {
            btnPosGrant.Enabled = false;
        }
    }
    /// <summary>
    /// 计算机标识权限
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void cbMacApprovalFlag_CheckedChanged(object sender, EventArgs e)
    {
        // Ticking opens the machine-address tab and prompts for addresses. Unticking only disables
        // the tab; existing grid ticks remain and are still read by GetMacGrantData.
        if (cbMacApprovalFlag.Checked)
        {
            btnMacGrant.Enabled = true;
            RegisterJs("TabShowDiv('divBlock5','btnMacGrant');alert('请为该用户分配计算机标识权限');", this.Page);
        }
        else
        {
            btnMacGrant.Enabled = false;
        }
    }
    /// <summary>
    /// 数据权限绑定选取操作员选取信息
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvDataGrantType_OnRowDataBound(object sender, GridViewRowEventArgs e)
    {
        // A row is ticked when dtDataGrant holds the same data_no with a data_type equal to the
        // dropdown's value.
        string datatype = ddlDataGrantType.SelectedValue.Trim();
        try
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Assumes the checkbox is the second control of the first cell. Any exception in
                // this lookup is shown as an alert instead of failing the bind.
                HtmlInputCheckBox chkDataGrant = (HtmlInputCheckBox)e.Row.Cells[0].Controls[1];
                for (int i = 0; i < dtDataGrant.Rows.Count; i++)
                {
                    if (dtDataGrant.Rows[i]["data_no"].ToString().Trim().Equals(chkDataGrant.Value.Trim()) && datatype.Equals(dtDataGrant.Rows[i]["data_type"].ToString().Trim()))
                    {
                        chkDataGrant.Checked = true;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Alert("数据权限数据存在异常，请重新设置！\n" + ex.Message, this.Page);
        }
    }
    /// <summary>
    /// 计算机标识绑定  选择操作员选取信息
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void gvMacGrant_OnRowDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Ticks an address that appears in dtMacGrant, which must be filled before
                // gvMacGrant is bound.
                HtmlInputCheckBox chkMacGrant = (HtmlInputCheckBox)e.Row.Cells[0].Controls[1];
                for (int i = 0; i < dtMacGrant.Rows.Count; i++)
                {
                    if (dtMacGrant.Rows[i]["mac_addr"].ToString().Trim().Equals(chkMacGrant.Value.Trim()))
                    {
                        chkMacGrant.Checked = true;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Alert("数据权限数据存在异常，请重新设置！\n" + ex.Message, this.Page);
        }
    }

    private void CopyAdd()
    {
        // Changes only the title; the blanking of the copied fields happens in Page_Load.
        lblTitle.Text = "复制新增操作员";
    }

    /// <summary>
    /// 根源角色染回对应的机构权限
    /// </summary>
    /// <param name="roleId"></param>
    private string GetRoleBranch(string roleId)
    {
        // Reads the "branch" value from the role's first row, stores the mapped code through
        // HandRoleBranchType, and returns the raw value. When the table is null, it returns "" and
        // leaves hidbranchtype unchanged.
        DataTable dtBranch = _objRoleBll.SelectBranchByRoleId1(roleId);
        string strType = "";
        if (dtBranch != null)
        {
            strType = strType + dtBranch.Rows[0]["branch"].ToString();
            HandRoleBranchType(strType);
            return strType;
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// Translates a role branch type into the code that hidGetArea_Click looks for in a branch's
    /// trade_type. Codes outside 1 to 7 leave the previous hidbranchtype in place.
    /// </summary>
    private void HandRoleBranchType(string branchType)
    {
        string ctype = branchType;//2 连锁 3零售 1 总部 4批发 6 供应商 8 移动零售 5 电子商务
        switch (ctype)
        {
            case "1":
                hidbranchtype.Text = "0";
                break;
            case "2":
                hidbranchtype.Text = "99";
                break;
            case "3":
                hidbranchtype.Text = "3";
                break;
            case "4":
                hidbranchtype.Text = "8";
                break;
            case "5":
                hidbranchtype.Text = "9";
                break;
            case "6":
                hidbranchtype.Text = "2";
                break;
            case "7":
                hidbranchtype.Text = "1";
                break;
        }
    }


    /// <summary>
    /// No OperatorId or copy mode (type 2) gives ADD; an OperatorId with any other type gives
    /// Modify.
    /// </summary>
    private void UnintPage()
    {
        if (string.IsNullOrEmpty(Request.QueryString["OperatorId"]))
        {
            OPSTATE.Text = "ADD";
        }
        else
        {
            if (Request.QueryString["type"] == "2")
            {
                OPSTATE.Text = "ADD";
            }
            else
            {
                OPSTATE.Text = "Modify";
            }
        }
    }
    /// <summary>
    /// Binds the grant grid from the cached ViewState list when it has rows, otherwise from a fresh
    /// BLL list. Index 0 shows classes and index 1 brands; any other index binds null, which leaves
    /// the grid empty.
    /// </summary>
    private void GetDataGrantType()
    {
        DataTable dt = null;
        if (ddlDataGrantType.SelectedIndex == 0)
        {
            dtDataCls = this.ViewState["dtDataCls"] == null ? new DataTable() : this.ViewState["dtDataCls"] as DataTable;
            if (this.dtDataCls != null && this.dtDataCls.Rows.Count > 0)
            {
                dt = this.dtDataCls;
            }
            else
            {
                dt = _objItemClsBll.SelectOneItemCls();
            }
        }
        else if (ddlDataGrantType.SelectedIndex == 1)
        {
            dtDataBrand = this.ViewState["dtDataBrand"] == null ? new DataTable() : this.ViewState["dtDataBrand"] as DataTable;
            if (this.dtDataBrand != null && this.dtDataBrand.Rows.Count > 0)
            {
                dt = this.dtDataBrand;
            }
            else
            {
                dt = _objItemBrand.SelectOneItemBrand();
            }
        }
        gvDataGrantType.DataSource = dt;
        gvDataGrantType.DataBind();
    }
    /// <summary>
    /// A null or empty table leaves gvMacGrant as it was, unbound.
    /// </summary>
    private void GetMacGrant(DataTable dt)
    {
        if (dt != null && dt.Rows.Count > 0)
        {
            gvMacGrant.DataSource = dt;
            gvMacGrant.DataBind();
        }
    }

    /// <summary>
    /// 获得从界面输入的收款员信息
    /// </summary>
    /// <returns></returns>
    private t_sys_operator GetDataFromUI()
    {
        // Builds the operator model from the form. It also reformats the discount box, so each
        // call sees the value formatted by the previous one.
        t_sys_operator objOper = new t_sys_operator();
        objOper.oper_id = txtOperatorID.Text.Trim();
        objOper.oper_name = txtOperatorName.Text.Trim();
        objOper.oper_status = ddlOperStatus.SelectedValue.ToString();
        // A blank password or the "******" placeholder means the password was not changed. In ADD,
        // the ID itself is encrypted as the password; in Modify, the stored value is copied back
        // unchanged. For example, ID "0101" with a blank box becomes Encrypt("0101").
        if (txtOperatorPwd.Text.ToString().Trim() == "" || txtOperatorPwd.Text.ToString().Trim() == "******" || txtOperatorPwd.Text.ToString().Trim() == null)
        {

            if (OPSTATE.Text.Equals("ADD"))
            {
                objOper.oper_pw = EVMETOR.Common.SIString.Encrypt(txtOperatorID.Text.Trim());
            }
            else
            {
                // The ID box is disabled in Modify mode, so oper_id here equals the loaded
                // operator.
                DataTable dt = _objOperatorBll.SelectOperatorById(objOper.oper_id);
                objOper.oper_pw = dt.Rows[0]["oper_pw"].ToString().Trim();
            }
        }
        else
        {
            objOper.oper_pw = EVMETOR.Common.SIString.Encrypt(txtOperatorPwd.Text.Trim());
        }

        // The confirm password is encrypted when given. The placeholder on a loaded operator
        // restores the stored value instead. An empty box leaves confirm_pw unset.
        if (!string.IsNullOrEmpty(txtConfirmPwd.Text))
        {
            objOper.confirm_pw = EVMETOR.Common.SIString.Encrypt(txtConfirmPwd.Text.Trim());
            if (txtConfirmPwd.Text.Trim() == "******" && hidoperId.Text.Trim() != "")
            {
                DataTable dtConfirm = _objOperatorBll.SelectOperatorById(hidoperId.Text.Trim());
                if (dtConfirm != null && dtConfirm.Rows.Count > 0)
                    objOper.confirm_pw = dtConfirm.Rows[0]["confirm_pw"].ToString().Trim();
            }
        }

        // A blank discount means 1. A non-numeric entry makes decimal.Parse throw a
        // FormatException.
        if (txtDiscount.Text.Trim() != "")
        {
            objOper.discount_rate = decimal.Parse(txtDiscount.Text.Trim());
        }
        else
        {
            objOper.discount_rate = new decimal(1);
        }

        if (txtDiscount.Text.Trim() != "")
            //格式化整单折扣
            txtDiscount.Text = PubClass.FormatRate(decimal.Parse(txtDiscount.Text.Trim()));

        // Blank per-item and whole-order cashier discounts are stored as 0.
        if (txtCashierDctOne.Text.Trim() != "")
        {
            objOper.cashier_dct_one = Convert.ToDecimal(txtCashierDctOne.Text);
        }
        else
        {
            objOper.cashier_dct_one = 0;
        }
        if (txtCashierDctAll.Text.Trim() != "")
        {
            objOper.cashier_dct_all = Convert.ToDecimal(txtCashierDctAll.Text);
        }
        else
        {
            objOper.cashier_dct_all = 0;
        }
        // branch_no is assigned only when a branch is chosen; otherwise the model keeps its
        // default.
        if (txtBranchNo.objNo.Text != "")
        {
            objOper.branch_no = txtBranchNo.objNo.Text;
        }
        objOper.sale_flag = ckSaleman.Checked ? "1" : "0";
        objOper.sale_id = ckSaleman.Checked ? ucSaleman.objNo.Text.Trim() : "";
        // Decision_Flag is set only when ticked; unticked leaves the model default.
        if (this.ckbDecFlag.Checked) objOper.Decision_Flag = "1";
        if (!string.IsNullOrEmpty(txtOperatorMobile.Text))
        {
            objOper.Mobile = txtOperatorMobile.Text.Trim();
        }

        if (!string.IsNullOrEmpty(txtOpenId.Text))
        {
            objOper.OpenId = txtOpenId.Text.Trim();
        }
        objOper.last_time = DateTime.Now;

        objOper.cashier_flag = cbCashierFlag.Checked ? "1" : "0";
        objOper.approval_mac_flag = cbMacApprovalFlag.Checked ? true : false;//计算机标识
        objOper.stock_flag = cbStockFlag.Checked ? "1" : "0";//收银员护照权限
        objOper.other_stock_flag = cbOtherStockFlag.Checked ? "1" : "0";//超权限收银员护照权限
        objOper.audit_flag = chkAudit.Checked ? "1" : "0";
        objOper.wxlongin_flag = cbWxSaoMa.Checked ? "1" : "0";
        // cashier_grant is 50 characters and is filled only for cashiers; otherwise it stays all
        // '0'. Index i takes cb(i+1), except that index 30 is always '0', indexes 46 to 48 stay
        // '0', and index 49 takes cb50. For example, only cb1 and cb50 ticked gives '1', then 48
        // '0's, then '1'.
        string str1 = "00000000000000000000000000000000000000000000000000";
        if (cbCashierFlag.Checked)
        {
            char[] ch1 = str1.ToCharArray();
            ch1[0] = cb1.Checked ? '1' : '0';
            ch1[1] = cb2.Checked ? '1' : '0';
            ch1[2] = cb3.Checked ? '1' : '0';
            ch1[3] = cb4.Checked ? '1' : '0';
            ch1[4] = cb5.Checked ? '1' : '0';
            ch1[5] = cb6.Checked ? '1' : '0';
            ch1[6] = cb7.Checked ? '1' : '0';
            ch1[7] = cb8.Checked ? '1' : '0';
            ch1[8] = cb9.Checked ? '1' : '0';
            ch1[9] = cb10.Checked ? '1' : '0';
            ch1[10] = cb11.Checked ? '1' : '0';
            ch1[11] = cb12.Checked ? '1' : '0';
            ch1[12] = cb13.Checked ? '1' : '0';
            ch1[13] = cb14.Checked ? '1' : '0';
            ch1[14] = cb15.Checked ? '1' : '0';
            ch1[15] = cb16.Checked ? '1' : '0';
            ch1[16] = cb17.Checked ? '1' : '0';
            ch1[17] = cb18.Checked ? '1' : '0';
            ch1[18] = cb19.Checked ? '1' : '0';
            ch1[19] = cb20.Checked ? '1' : '0';
            ch1[20] = cb21.Checked ? '1' : '0';
            ch1[21] = cb22.Checked ? '1' : '0';
            ch1[22] = cb23.Checked ? '1' : '0';
            ch1[23] = cb24.Checked ? '1' : '0';
            ch1[24] = cb25.Checked ? '1' : '0';
            ch1[25] = cb26.Checked ? '1' : '0';
            ch1[26] = cb27.Checked ? '1' : '0';
            ch1[27] = cb28.Checked ? '1' : '0';
            ch1[28] = cb29.Checked ? '1' : '0';
            ch1[29] = cb30.Checked ? '1' : '0';
            ch1[30] = '0';
            ch1[31] = cb32.Checked ? '1' : '0';
            ch1[32] = cb33.Checked ? '1' : '0';//DDS平台 禁止客户段上报数据
            ch1[33] = cb34.Checked ? '1' : '0';//DDS平台 数据异常，允许重传权限
            ch1[34] = cb35.Checked ? '1' : '0';//DDS平台 会员关怀和短信发送页面权限（3012-短信格式和3013-DM详单）
            ch1[35] = cb36.Checked ? '1' : '0';//红券补发确认层-新增密码验证功能
            ch1[36] = cb37.Checked ? '1' : '0';//会员积分转发限制
            ch1[37] = cb38.Checked ? '1' : '0';//会员预约单取消
            ch1[38] = cb39.Checked ? '1' : '0';//买手分配权限
            ch1[39] = cb40.Checked ? '1' : '0';//会员标签导入
            ch1[40] = cb41.Checked ? '1' : '0';//流水敏感信息界面开关
            ch1[41] = cb42.Checked ? '1' : '0';//流水注册单管理
            ch1[42] = cb43.Checked ? '1' : '0';//暂存界面小票打印折扣明细开关
            ch1[43] = cb44.Checked ? '1' : '0';
            ch1[44] = cb45.Checked ? '1' : '0';
            ch1[45] = cb46.Checked ? '1' : '0';//会员标签导入
            ch1[49] = cb50.Checked ? '1' : '0';//悬挂批操作权限
            // Rebuilds the string from the array, keeping all 50 positions.
            str1 = "";
            foreach (char ch in ch1)
            {
                str1 += ch;
            }
        }
        objOper.cashier_grant = str1;
        // Operator 1001 always receives all 50 positions set, whatever is ticked.
        if (txtOperatorID.Text.Trim() == "1001")
        {
            objOper.cashier_grant = "11111111111111111111111111111111111111111111111111";
        }

        //移动权限限制
        string mbilStr = "00000000";
        {
            // The mobile grant is built for every operator, not only cashiers. Each of its eight
            // positions follows one checkbox, in the same order setOrderMessage reads them.
            char[] ch1 = mbilStr.ToCharArray();
            ch1[0] = cbsale.Checked ? '1' : '0';
            ch1[1] = cbsumguest.Checked ? '1' : '0';
            ch1[2] = cbavgguest.Checked ? '1' : '0';
            ch1[3] = cbvipguest.Checked ? '1' : '0';
            ch1[4] = cbgross.Checked ? '1' : '0';
            ch1[5] = cbguossamount.Checked ? '1' : '0';
            ch1[6] = cbguossma.Checked ? '1' : '0';
            ch1[7] = cbsalezoushi.Checked ? '1' : '0';
            mbilStr = "";
            foreach (char ch in ch1)
            {
                mbilStr += ch;
            }
            objOper.mobile_grant = mbilStr;
        }
        if (txtOperatorID.Text.Trim() == "1001")
        {
            objOper.mobile_grant = "11111111";
        }
        //价格权限限制
        string pricestr = "000000";
        {
            // Six price positions follow r1 to r6. Ticking the super flag forces all of them,
            // giving "111111".
            char[] ch1 = pricestr.ToCharArray();
            ch1[0] = r1.Checked ? '1' : '0';
            ch1[1] = r2.Checked ? '1' : '0';
            ch1[2] = r3.Checked ? '1' : '0';
            ch1[3] = r4.Checked ? '1' : '0';
            ch1[4] = r5.Checked ? '1' : '0';
            ch1[5] = r6.Checked ? '1' : '0';
            pricestr = "";
            foreach (char ch in ch1)
            {
                pricestr += ch;
            }
            objOper.price_grant = pricestr;
        }
        if (txtOperatorID.Text.Trim() == "1001")
        {
            objOper.cashier_grant = "11111111111111111111111111111111111111111111111111";
            objOper.price_grant = "111111";
        }
        // Stored inverted: a ticked box saves "0" and an unticked one saves "1". setOrderMessage
        // reverses this when loading.
        objOper.data_grant = chkUseDataGrant.Checked ? "0" : "1";
        objOper.output_rate = new decimal(1);
        objOper.oper_type = "用户";
        // The area comes from the area picker, which is cleared and locked for roles outside type
        // "2".
        objOper.area_no = txtBranchArea.objNo.Text.Trim();
        objOper.Home_data_flag = ckbHomeDr.Checked ? "1" : "0";
        objOper.Member_salesperson = ckbAlterMemberSalesperson.Checked ? "1" : "0";
        objOper.Columnset_oper = srcOperId.objNo.Text.Trim();
        objOper.SuperGrant_flag = ckSuperFlag.Checked ? "1" : "0";
        objOper.AppLongin_flag = chkapplogin.Checked ? "1" : "0";



        return objOper;
    }

    /// <summary>
    /// 获得从界面输入的计算机标识信息
    /// </summary>
    /// <param name="operId"></param>
    /// <returns></returns>
    private DataTable GetMacGrantData(string operId)
    {
        // One row per ticked grid row whose address cell is not "&nbsp;", the text an empty
        // GridView cell renders as. Returns an empty table when nothing is ticked.
        DataTable dt = new DataTable();
        dt.Columns.Add("oper_id");
        dt.Columns.Add("mac_addr");

        for (int i = 0; i < gvMacGrant.Rows.Count; i++)
        {
            if (((HtmlInputCheckBox)gvMacGrant.Rows[i].FindControl("chkMacGrant")).Checked && !gvMacGrant.Rows[i].Cells[2].Text.Equals("&nbsp;"))
            {
                DataRow dr = dt.NewRow();
                dr["oper_id"] = operId;
                dr["mac_addr"] = gvMacGrant.Rows[i].Cells[2].Text.ToString();
                dt.Rows.Add(dr);
            }
        }
        return dt;
    }
    /// <summary>
    /// 获得从界面输入的数据权限信息
    /// </summary>
    /// <returns></returns>
    private DataTable GetDataGrant(string operId)
    {
        // The dropdown must be at index 0 or 1 here, since drGrantNo is otherwise null. Only that
        // list's schema is used, through Clone.
        DataTable drGrantNo = null;
        if (ddlDataGrantType.SelectedIndex == 0)
        {
            drGrantNo = _objItemClsBll.SelectOneItemCls();

        }
        else if (ddlDataGrantType.SelectedIndex == 1)
        {
            drGrantNo = _objItemBrand.SelectOneItemBrand();
        }
        DataTable dtInputData = drGrantNo.Clone();

        for (int j = 0; j < gvDataGrantType.Rows.Count; j++)
        {
            // A ticked row is kept only when cell 2 is non-empty. nos gets the operator ID, names
            // gets cell 1's text, and parent is "1". item_flag is "0" for classes and "1" for
            // brands, which the supermarket check in btnSave_Click relies on.
            if (((HtmlInputCheckBox)gvDataGrantType.Rows[j].FindControl("chkDataGrant")).Checked && !gvDataGrantType.Rows[j].Cells[2].Text.Equals("&nbsp;"))
            {
                DataRow dtIn = dtInputData.NewRow();
                if (ddlDataGrantType.SelectedIndex == 0)
                {
                    dtIn["nos"] = operId;
                    dtIn["item_flag"] = "0";
                    dtIn["names"] = gvDataGrantType.Rows[j].Cells[1].Text.ToString();
                    dtIn["parent"] = "1";
                    dtInputData.Rows.Add(dtIn);
                }
                else if (ddlDataGrantType.SelectedIndex == 1)
                {
                    dtIn["nos"] = operId;
                    dtIn["item_flag"] = "1";
                    dtIn["names"] = gvDataGrantType.Rows[j].Cells[1].Text.ToString();
                    dtIn["parent"] = "1";
                    dtInputData.Rows.Add(dtIn);
                }
            }
        }
        return dtInputData;
    }

    /// <summary>
    /// 获取用户角色信息
    /// </summary>
    /// <returns></returns>
    public DataTable GetUseRole(string operId, string RoleId)
    {
        // Any existing operator and role pair in ADD mode alerts and returns null, which stops the
        // insert. In Modify mode, existing rows are ignored.
        DataTable dt = null;
        dt = _objOperatorBll.SelectOperatorRole(operId, RoleId);

        if (dt.Rows.Count > 0 && OPSTATE.Text.Equals("ADD"))
        {
            Alert("请选择其他角色", this.Page);
            return null;
        }


        DataTable dtRole = dt.Clone();
        // Splits on commas and skips empty parts. For example, "R1,,R2" yields two rows, each
        // paired with operId.
        string[] arrRole = Regex.Split(RoleId, ",");
        string objRole = "";
        foreach (string str in arrRole)
        {
            DataRow dr = dtRole.NewRow();
            if (str.ToString() == "")
            {
                continue;
            }
            else
            {
                objRole = str.ToString();
            }
            dr["oper_id"] = operId;
            dr["role_id"] = objRole;
            dtRole.Rows.Add(dr);
        }
        return dtRole;
    }

    //获取操作员信息
    private void setOrderMessage(string strOperatorId)
    {
        // Loads everything about one operator into the form. When no row is found, the form is
        // left as it was.
        DataTable dtOperator = _objOperatorBll.SelectOperatorById(strOperatorId);
        if (dtOperator.Rows.Count > 0)
        {
            object obj = null;
            txtOperatorID.Text = dtOperator.Rows[0]["oper_id"].ToString().Trim();
            txtOperatorName.Text = dtOperator.Rows[0]["oper_name"].ToString().Trim();
            // A stored confirm password is shown only as the placeholder, which GetDataFromUI
            // later maps back to the stored value.
            txtConfirmPwd.Text = string.IsNullOrEmpty(dtOperator.Rows[0]["confirm_pw"].ToString().Trim()) ? "" : "******";
            txtLastTime.Text = dtOperator.Rows[0]["last_time"].ToString().Trim();

            ddlOperStatus.SelectedValue = dtOperator.Rows[0]["oper_status"].ToString().Trim();
            obj = dtOperator.Rows[0]["discount_rate"];
            if (dtOperator.Rows[0]["decision_flag"].ToString().Trim() == "1") ckbDecFlag.Checked = true;
            // The literal text "NULL" is treated as empty for openid, mobile and columnset_oper.
            if (dtOperator.Rows[0]["openid"].ToString() != "NULL")
            { txtOpenId.Text = dtOperator.Rows[0]["openid"].ToString().Trim(); }
            else { txtOpenId.Text = ""; }
            if (dtOperator.Rows[0]["mobile"].ToString() != "NULL")
            { txtOperatorMobile.Text = dtOperator.Rows[0]["mobile"].ToString().Trim(); }
            else txtOperatorMobile.Text = "";
            // An empty discount is treated as 1 before formatting, so the box never loads blank.
            if (obj.Equals(null))
            {
                obj = "1";
            }
            else
            {
                if (obj.ToString().Trim() == "")
                {
                    obj = "1";
                }
            }
            //格式化整单折扣
            txtDiscount.Text = PubClass.FormatRate(Convert.ToDecimal(obj).ToString("N2"));


            txtCashierDctOne.Text = PubClass.FormatNum(Convert.ToDecimal(dtOperator.Rows[0]["cashier_dct_one"].ToString()));
            txtCashierDctAll.Text = PubClass.FormatNum(Convert.ToDecimal(dtOperator.Rows[0]["cashier_dct_all"].ToString()));
            // Any stored value other than "0" ticks the stock checkboxes.
            string stock_flag = EVMETOR.Common.SIString.TryStr(dtOperator.Rows[0]["stock_flag"].ToString().Trim());//收银员护照权限
            if (stock_flag.Equals("0"))
            {
                cbStockFlag.Checked = false;
            }
            else
            {
                cbStockFlag.Checked = true;
            }
            string other_stock_flag = EVMETOR.Common.SIString.TryStr(dtOperator.Rows[0]["other_stock_flag"].ToString().Trim());//超权限收银员护照权限
            if (other_stock_flag.Equals("0"))
            {
                cbOtherStockFlag.Checked = false;
            }
            else
            {
                cbOtherStockFlag.Checked = true;
            }

            if (dtOperator.Columns.Contains("columnset_oper"))
            {
                srcOperId.objNo.Text = dtOperator.Rows[0]["columnset_oper"].ToString() != "NULL" ? dtOperator.Rows[0]["columnset_oper"].ToString().Trim() : "";
            }

            string sale_flag = EVMETOR.Common.SIString.TryStr(dtOperator.Rows[0]["sale_flag"].ToString().Trim());
            this.ckSaleman.Checked = sale_flag == "1";
            string sale_id = EVMETOR.Common.SIString.TryStr(dtOperator.Rows[0]["sale_id"].ToString().Trim());
            this.ucSaleman.objNo.Text = sale_id;
            this.ucSaleman.ctlEnabled = ckSaleman.Checked;

            // The role picker is filled only when the operator has exactly one role; with several
            // roles it keeps its previous contents.
            DataTable dt1 = _objOperatorBll.SelectOperRolesByOperId(strOperatorId);
            int intCount1 = dt1.Rows.Count;
            if (intCount1 == 1)
            {
                txtRole.objNo.Text = dt1.Rows[0][0].ToString();
                txtRole.objName.Text = dt1.Rows[0][1].ToString();
                string setMessRole = "";
                setMessRole = GetRoleBranch(txtRole.objNo.Text.Trim());
                if (!String.IsNullOrEmpty(setMessRole))
                {
                    if (setMessRole.Contains("2"))     //连锁权限
                    {
                        btnPosGrant.Enabled = false;
                    }
                }
            }

            DataTable dt2 = _objOperatorBll.SelectOperAreaByOperId(strOperatorId);
            if (dt2.Rows.Count > 0)
            {
                txtBranchArea.objNo.Text = dt2.Rows[0][0].ToString();
                txtBranchArea.objName.Text = dt2.Rows[0][1].ToString();
            }
            DataTable dt3 = _objOperatorBll.SelectBranchByOperId(strOperatorId);
            if (dt3.Rows.Count > 0)
            {
                txtBranchNo.objNo.Text = dt3.Rows[0][0].ToString();
                txtBranchNo.objName.Text = dt3.Rows[0][1].ToString();
            }

            // Re-reads the role's branch type, which also sets hidbranchtype. A type containing
            // "2" unlocks the area and locks the branch; any other non-empty type does the
            // reverse.
            string strRoleBranch = GetRoleBranch(txtRole.objNo.Text.Trim());
            if (!String.IsNullOrEmpty(strRoleBranch))
            {
                if (!strRoleBranch.Contains("2"))//连锁
                {
                    txtBranchArea.objName.Enabled = false;
                    txtBranchArea.objNo.Enabled = false;
                    txtBranchArea.ctlEnabled = false;

                    txtBranchNo.objName.Enabled = true;
                    txtBranchNo.objNo.Enabled = true;
                    txtBranchNo.ctlEnabled = true;
                }
                else
                {
                    txtBranchArea.objName.Enabled = true;
                    txtBranchArea.objNo.Enabled = true;
                    txtBranchArea.ctlEnabled = true;

                    txtBranchNo.objName.Enabled = false;
                    txtBranchNo.objNo.Enabled = false;
                    txtBranchNo.ctlEnabled = false;
                }
            }

            // POS positions are decoded only when cashier_flag is "1", using the same index layout
            // GetDataFromUI writes.
            string ckFlag = dtOperator.Rows[0]["cashier_flag"].ToString().Trim();
            string strVsType = PubClass.GetSystemValue("TradeVersions");
            if (ckFlag.Equals("1"))//收银员 
            {
                cbCashierFlag.Checked = true;
                btnPosGrant.Enabled = true;
                try
                {
                    // Positions 0 to 25 and 32 to 34 are read without a length check. A shorter
                    // stored string throws, the empty catch swallows it, and the remaining boxes
                    // keep their earlier state.
                    string cashier_grant1 = dtOperator.Rows[0]["cashier_grant"].ToString().Trim();//POS权限

                    char[] ch1 = cashier_grant1.ToCharArray();
                    cb1.Checked = ch1[0].Equals('1') ? true : false;
                    cb2.Checked = ch1[1].Equals('1') ? true : false;
                    cb3.Checked = ch1[2].Equals('1') ? true : false;
                    cb4.Checked = ch1[3].Equals('1') ? true : false;
                    cb5.Checked = ch1[4].Equals('1') ? true : false;
                    cb6.Checked = ch1[5].Equals('1') ? true : false;
                    cb7.Checked = ch1[6].Equals('1') ? true : false;
                    cb8.Checked = ch1[7].Equals('1') ? true : false;
                    cb9.Checked = ch1[8].Equals('1') ? true : false;
                    cb10.Checked = ch1[9].Equals('1') ? true : false;
                    cb11.Checked = ch1[10].Equals('1') ? true : false;
                    cb12.Checked = ch1[11].Equals('1') ? true : false;
                    cb13.Checked = ch1[12].Equals('1') ? true : false;
                    cb14.Checked = ch1[13].Equals('1') ? true : false;
                    // Under version "A", cb14 and cb26 are shown but cannot be changed.
                    if (strVsType == "A") cb14.Disabled = true;
                    cb15.Checked = ch1[14].Equals('1') ? true : false;
                    cb16.Checked = ch1[15].Equals('1') ? true : false;
                    cb17.Checked = ch1[16].Equals('1') ? true : false;
                    cb18.Checked = ch1[17].Equals('1') ? true : false;
                    cb19.Checked = ch1[18].Equals('1') ? true : false;
                    cb20.Checked = ch1[19].Equals('1') ? true : false;
                    cb21.Checked = ch1[20].Equals('1') ? true : false;
                    cb22.Checked = ch1[21].Equals('1') ? true : false;
                    cb23.Checked = ch1[22].Equals('1') ? true : false;
                    cb24.Checked = ch1[23].Equals('1') ? true : false;
                    cb25.Checked = ch1[24].Equals('1') ? true : false;
                    cb26.Checked = ch1[25].Equals('1') ? true : false;
                    if (strVsType == "A") cb26.Disabled = true;
                    cb27.Checked = ch1.Length > 26 ? ch1[26].Equals('1') ? true : false : false;//监测发货数
                    cb28.Checked = ch1.Length > 27 ? ch1[27].Equals('1') ? true : false : false;//操作日志查询
                    cb29.Checked = ch1.Length > 28 ? ch1[28].Equals('1') ? true : false : false;//操作日志删除
                    cb30.Checked = ch1.Length > 29 ? ch1[29].Equals('1') ? true : false : false;//操作日志输出
                    cb32.Checked = ch1.Length > 31 ? ch1[31].Equals('1') ? true : false : false;//批量关怀
                    cb33.Checked = ch1[32].Equals('1') ? true : false;
                    cb34.Checked = ch1[33].Equals('1') ? true : false;//消息下载权限
                    cb35.Checked = ch1[34].Equals('1') ? true : false;//[会员详单管理]菜单
                    cb36.Checked = ch1.Length > 35 ? ch1[35].Equals('1') ? true : false : false;//红券补发确认层-新增密码验证功能
                    cb37.Checked = ch1.Length > 36 ? ch1[36].Equals('1') ? true : false : false;//会员积分转发限制
                    cb38.Checked = ch1.Length > 37 ? ch1[37].Equals('1') ? true : false : false;//会员预约单取消
                    cb39.Checked = ch1.Length > 38 ? ch1[38].Equals('1') ? true : false : false;//买手分配
                    // Outside version "A", cb39 is hidden and cleared even when its stored
                    // position is '1'.
                    if (strVsType != "A")
                    {
                        cb39.Disabled = true;
                        td39.Visible = false;
                        cb39.Checked = false;
                    }
                    cb40.Checked = ch1.Length > 39 ? ch1[39].Equals('1') ? true : false : false;//会员标签导入	
                    cb41.Checked = ch1.Length > 40 ? ch1[40].Equals('1') ? true : false : false;//流水敏感信息界面开关
                    cb42.Checked = ch1.Length > 41 ? ch1[41].Equals('1') ? true : false : false;//申请单管理
                    cb43.Checked = ch1.Length > 42 ? ch1[42].Equals('1') ? true : false : false;//暂存界面小票打印折扣明细开关
                    cb44.Checked = ch1.Length > 43 ? ch1[43].Equals('1') ? true : false : false;
                    cb45.Checked = ch1.Length > 44 ? ch1[44].Equals('1') ? true : false : false;
                    cb46.Checked = ch1.Length > 45 ? ch1[45].Equals('1') ? true : false : false;
                    cb50.Checked = ch1.Length > 49 ? ch1[49].Equals('1') ? true : false : false;
                }
                catch
                {
                }
            }

            string price_grant = dtOperator.Rows[0]["price_grant"].ToString().Trim();//价格权限
            // Decoding stops at the first missing position, because the catch is empty.
            if (price_grant != "" || price_grant != null)
            {
                char[] ch1 = price_grant.ToCharArray();
                try
                {
                    r1.Checked = ch1[0].Equals('1') ? true : false;
                    r2.Checked = ch1[1].Equals('1') ? true : false;
                    r3.Checked = ch1[2].Equals('1') ? true : false;
                    r4.Checked = ch1[3].Equals('1') ? true : false;
                    r5.Checked = ch1[4].Equals('1') ? true : false;
                    r6.Checked = ch1[5].Equals('1') ? true : false;
                }
                catch
                {
                }
            }
            // The bit column is compared as the text "True". A false value leaves the checkbox and
            // tab in whatever state they already had.
            string macApproval = dtOperator.Rows[0]["approval_mac_flag"].ToString().Trim();//计算机标识权限
            if (macApproval.Equals("True"))
            {
                cbMacApprovalFlag.Checked = true;
                cbMacApprovalFlag.Enabled = true;
                btnMacGrant.Enabled = true;
            }

            string strAudit_flag = dtOperator.Rows[0]["audit_flag"].ToString().Trim();
            chkAudit.Checked = strAudit_flag.Equals("1");

            // A missing home_data_flag counts as "1", so the box is ticked. A missing
            // member_salesperson counts as "0".
            string home = EVMETOR.Common.SIString.TryStr(dtOperator.Rows[0]["home_data_flag"], "1");
            this.ckbHomeDr.Checked = home != "0";

            string MbrSls = EVMETOR.Common.SIString.TryStr(dtOperator.Rows[0]["member_salesperson"], "0");
            this.ckbAlterMemberSalesperson.Checked = MbrSls != "0";

            // A stored "1" unticks the data-grant box, the reverse of how GetDataFromUI saves it.
            chkUseDataGrant.Checked = EVMETOR.Common.SIString.TryStr(dtOperator.Rows[0]["data_grant"], "0").Equals("1") ? false : true;
            // While an existing operator is loaded, "continue adding" is disabled; copy mode
            // re-enables it afterwards.
            cbxAdd.Enabled = false;

            //加载超级用户标识权限赋值
            if (PubClass.GetSystemValue("super_grant_flag", "0") == "1")
            {
                // The handler is called directly so the stored flag also locks the data and price
                // tabs. It does not use its EventArgs, so null is fine.
                this.ckSuperFlag.Checked = EVMETOR.Common.SIString.TryStr(dtOperator.Rows[0]["super_grant_flag"], "0").Equals("1") ? true : false;
                ckSuperFlag_CheckedChanged(this.ckSuperFlag, null);
            }

            #region MBill相关权限
            //根据数据库编辑的单0单1字符串赋值显示权限
            string mobileGrant = dtOperator.Rows[0]["mobile_grant"].ToString().Trim();
            // Only the first eight characters are read; a blank value leaves the mobile boxes
            // unchanged.
            if (!String.IsNullOrWhiteSpace(mobileGrant))
            {
                char[] ch1 = mobileGrant.ToCharArray();
                try
                {
                    cbsale.Checked = ch1[0].Equals('1') ? true : false; //配合DDS更新
                    cbsumguest.Checked = ch1[1].Equals('1') ? true : false; //当日销售汇总
                    cbavgguest.Checked = ch1[2].Equals('1') ? true : false; //客单平均
                    cbvipguest.Checked = ch1[3].Equals('1') ? true : false; //新增客户
                    cbgross.Checked = ch1[4].Equals('1') ? true : false;//昨日当月毛利
                    cbguossamount.Checked = ch1[5].Equals('1') ? true : false; //当日门店毛利
                    cbguossma.Checked = ch1[6].Equals('1') ? true : false; //年累计销售
                    cbsalezoushi.Checked = ch1[7].Equals('1') ? true : false; //销售趋势
                }
                catch
                {
                }
            }
            #endregion
            string strWxLongin = EVMETOR.Common.SIString.TryStr(dtOperator.Rows[0]["wxlongin_flag"], "0");
            cbWxSaoMa.Checked = (strWxLongin == "1");

            // The release button becomes visible only when sopen_flag matches the shop token;
            // otherwise it stays hidden from Page_Load.
            string sopenId = EVMETOR.Common.SIString.TryStr(dtOperator.Rows[0]["sopen_flag"], "");
            releaseWxBindBtn.Style.Add("margin-right", "15px");
            releaseWxBindBtn.Style.Add("float", "right");
            if (sopenId != "" && sopenId == GlobalContext.PublicShopCodeToken)
            {
                releaseWxBindBtn.Style["display"] = "block";
            }

            //2013-04-23 操作员展现时 cashier_grant 用于判断是否选中，但是实际的权限是由checkbox状态作为最终判断依据
            if (!cbCashierFlag.Checked)
            {
                // The checkbox, not the stored string, decides the POS tab. A stored cashier_grant
                // only pre-ticks boxes.
                btnPosGrant.Enabled = false;
            }

            // A missing applongin_flag counts as "0", which leaves the box unticked.
            chkapplogin.Checked = EVMETOR.Common.SIString.TryStr(dtOperator.Rows[0]["applongin_flag"], "0").Equals("1");
        }
    }

    public void GetDataGrantType(string OperId)
    {
        //数据权限--根据操作员读出设置类型
        string datatype = "";
        // Sets the dropdown straight from the BLL value; the value must match one of its items.
        datatype = _objOperatorBll.SelectDataGrantTypeByOperId(OperId);
        ddlDataGrantType.SelectedValue = datatype;
    }
    public void GetDataGrantType(DataTable dt)
    {
        //数据权限--根据操作员读出设置类型
        string datatype = "All";
        if (dt != null && dt.Rows.Count > 0)
        {
            // A null, empty or DBNull first cell selects "All".
            datatype = dt.Rows[0][0] == DBNull.Value ? "All" : dt.Rows[0][0].ToString().Trim();
        }
        ddlDataGrantType.SelectedValue = datatype;
    }
    #region 其他

    /// <summary>
    /// 清空界面功能
    /// </summary>
    public void ClearUI()
    {
        // Clears the personal and discount fields only. The ID is cleared by the caller, and role,
        // branch and grant checkboxes carry over to the next operator.
        txtOperatorName.Text = "";
        txtOperatorPwd.Text = "";
        txtConfirmPwd.Text = "";
        txtLastTime.Text = "";

        txtDiscount.Text = "";
        txtCashierDctAll.Text = "";
        txtCashierDctOne.Text = "";

        cbMacApprovalFlag.Checked = false;

        // The POS tab stays in step with the cashier flag, which is not cleared.
        btnPosGrant.Enabled = cbCashierFlag.Checked;

        ddlOperStatus.SelectedValue = "正常";

        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "pass", "<script>document.getElementById('" + txtOperatorPwd.ClientID + "').value='******';</script>", false);

        var ckCashierStatus = cbCashierFlag.Checked ? "{keepStatusType:1}" : string.Empty;
        // Passes keepStatusType only while the cashier flag is ticked; otherwise SetCheckedStatus
        // gets no argument.
        RegisterJs2("SetCheckBoxCheckedStatus", string.Format("SetCheckedStatus({0});", ckCashierStatus), this.Page);
    }
    #endregion

    /// <summary>
    /// 设置超级用户权限控制显示
    /// </summary>
    public void InitSuperGrantFlag()
    {
        //非系统自带超级用户才可以配置
        if (hidoperId.Text.Trim() != "1001" && hidbranchtype.Text.Trim() == "0"
            && PubClass.GetSystemValue("super_grant_flag", "0") == "1")
        {
            // Shown only for an operator other than 1001 whose role maps to hidbranchtype "0"
            // (role type "1"), when super_grant_flag is enabled. This method never hides the
            // checkbox.
            ckSuperFlag.Visible = true;
        }
    }

    /// <summary>
    /// 超级用户标识勾选
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ckSuperFlag_CheckedChanged(object sender, EventArgs e)
    {
        // Ticking disables the data and price tabs, clears the data-grant box and ticks all six
        // price boxes. Unticking re-enables the tabs only when price_data_grant is not "0", and
        // leaves the price boxes ticked.
        if (ckSuperFlag.Checked)
        {
            this.btnDataGrant.Enabled = false;
            this.btnPriceGrant.Enabled = false;
            this.chkUseDataGrant.Checked = false;
            r1.Checked = true;
            r2.Checked = true;
            r3.Checked = true;
            r4.Checked = true;
            r5.Checked = true;
            r6.Checked = true;
        }
        else
        {
            if (PubClass.GetSystemValue("price_data_grant") != "0")
            {
                this.btnDataGrant.Enabled = true;
                this.btnPriceGrant.Enabled = true;
            }
        }
    }

    protected void ckSaleman_CheckedChanged(object sender, EventArgs e)
    {
        // Unticking also clears the chosen salesperson, so GetDataFromUI saves an empty sale_id.
        this.ucSaleman.ctlEnabled = this.ckSaleman.Checked;
        if (!this.ckSaleman.Checked)
        {
            this.ucSaleman.objNo.Text = "";
            this.ucSaleman.objName.Text = "";
            this.ucSaleman.objTextShow.Text = "";
        }
    }
}
