/*
 * Code-behind for an operator-management page. A tree of roles, branch areas or branches filters a
 * paged operator grid, and text in the search box overrides that tree filter. Buttons open a modal
 * detail dialog for add, copy or edit, delete an operator, print the filtered list, and copy
 * rights or column settings to other operators through a panel. The selected operator travels in
 * hidOperatorID, strQurey chooses between text search and tree filtering, and hidCopyType carries
 * the copy mode from OpenCopyDialog to btnCopySave_Click.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using Microsoft.Reporting.WebForms;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using System.Collections.Generic;
using System.Web.Services;
using EVMETOR.WebControl;

public partial class ProCode_Adm_Operator : BasePage
{
    #region 全局变量
    /// <summary>
    /// Business-logic objects are created by field initializers, so each request gets a fresh set
    /// with the page instance.
    /// </summary>
    SYSRoleBll _objRole = new SYSRoleBll();
    BDBranchAreaBll _objBraAreaBll = new BDBranchAreaBll();
    BDBranchInfoBll _objBranchBll = new BDBranchInfoBll();
    SYSOperatorBll _objOperatorBll = new SYSOperatorBll();
    SYSColumnsBll _objColumnBll = new SYSColumnsBll();
    /// <summary>
    /// Kept in session rather than ViewState because the static web method GetPrintObj has no page
    /// instance; it reads whatever JSON btnPrint_Click last stored in the same session, so a later
    /// print replaces an earlier one.
    /// </summary>
    private static object PrintObj
    {
        get { return HttpContext.Current.Session["Operator_PrintObj"]; }
        set { HttpContext.Current.Session["Operator_PrintObj"] = value; }
    }
    /// <summary>
    /// "1" means the grid is filtered by the search-box text, and empty means it is filtered by the
    /// tree node; ViewState keeps the mode across postbacks, and an unset value reads as empty.
    /// </summary>
    private string strQurey
    {
        get { return (ViewState["strQurey"] as string) ?? string.Empty; }
        set { ViewState["strQurey"] = value; }
    }
    /// <summary>
    /// Static, so one value is shared by every request and user of this page in the application;
    /// the dialog-opening handlers record the grid's current page index here.
    /// </summary>
    private static int index = 0;
    #endregion

    #region 事件
    protected void Page_Load(object sender, EventArgs e)
    {
        // Grey marks the untouched placeholder hint and black marks real input; this runs on every
        // load, postbacks included, so the colour follows the current text.
        if (txtOperorId.Text == "可输入操作员编码,操作员姓名,机构编码,区域编码进行查询")
        {
            txtOperorId.ForeColor = System.Drawing.Color.Silver;
        }
        else
        {
            txtOperorId.ForeColor = System.Drawing.Color.Black;    
        }
        

        if (!IsPostBack)
        {
            // Client attributes are added only on first load because control attributes persist
            // through ViewState; CopySaveCheck receives both hidden-field client IDs joined by a
            // comma.
            btnCopySave.Attributes.Add("onclick", "if(!CopySaveCheck('" + hidOperatorID.ClientID + "," + hidOperatorsID.ClientID + "')) return false;");
            // Enter in the search box clicks the query button, and Enter in the copy panel's
            // keyword box clicks the select button.
            txtOperorId.Attributes.Add("onkeydown", "if(event.keyCode==13) {$('#" + btnQuery.ClientID + "').click();}");
            keyWord.Attributes.Add("onkeydown", "if(event.keyCode==13) {$('#" + @select.ClientID + "').click();}");

            // The menuId query value is required, because Trim on a missing value throws; the same
            // menu id with grid number 1 identifies this grid's column settings.
            ColumnsSetting.DefaultSettings(Request["menuId"].Trim(), 1, GVar.OperId, gvOperorList);

            // Role mode matches dropdown index 0 on first load, and BindTree also rebinds the
            // grid.
            BindTree("角色");
        }
        // Registered on every load so the layout and fixed-header scripts run again after each
        // postback.
        RegisterJs("SetDivHegith(3, '', 'divQuery');SetDivTreeHeightIn5();", Page);
        RegisterJs2("", "SetHeader('div_RootHeader','ctl00_MPContent_gvOperorList', 'SheetDetailDiv')", Page);
    }
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // Empty or placeholder text clears query mode so the list falls back to the tree filter.
        if (txtOperorId.Text == "可输入操作员编码,操作员姓名,机构编码,区域编码进行查询" || txtOperorId.Text.Trim() == "")
        {
            txtOperorId.Focus();
            strQurey = string.Empty;
            hidIsSetClick.Text = "";
        }
        // Whitespace-only input is cleared by the block above but still sets query mode here, so
        // SelectQurey then receives an empty string after trimming.
        if (txtOperorId.Text != "可输入操作员编码,操作员姓名,机构编码,区域编码进行查询")
        {
            strQurey = "1";
        }
        // The grid rows change, so the selected operator is cleared and paging restarts at the
        // first page.
        hidOperatorID.Text = "";
        gvOperorList.CurrentPageIndex = 0;
        gvOperorList.DataTableBing();
    }
    protected void ddlTreeSelect_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The dropdown index only picks the root label; BindTree branches on the same
        // SelectedIndex to choose which loader fills the tree.
        if (ddlTreeSelect.SelectedIndex == 0)
        {
            BindTree("角色");
        }
        else if (ddlTreeSelect.SelectedIndex == 1)
        {
            BindTree("所有区域");
        }
        else if (ddlTreeSelect.SelectedIndex == 2)
        {
            BindTree("所有分店");
        }
        gvOperorList.CurrentPageIndex = 0;
        gvOperorList.DataTableBing();
    }

    /// <summary>
    /// Loads this user's column settings, takes the paging model from the grid, fills it through
    /// DataBindGridView and writes it back to the grid.
    /// </summary>
    protected void gvOperorList_Bind()
    {
        ColumnsSetting.GetSettings(Request["menuId"].Trim(), 1, GVar.OperId, gvOperorList);
        PagingBase olderModel1 = ColumnsSetting.GetPagingModel(gvOperorList);

        olderModel1 = DataBindGridView(olderModel1); //根据active属性进行分页相关的数据绑定
        ColumnsSetting.SetPagingModel(olderModel1, gvOperorList);
        DataTable dtData = olderModel1.ResultDt.Copy();//这里是原来pageModel的值
    }

    protected void gvOperorList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Opens the edit dialog (type=3) for this row's oper_id; values pass through
            // JsUrlValue because they sit inside a single-quoted script literal, and Math.random
            // makes each dialog URL distinct.
            String _value = "var iWidth=660;var iHeight=530;var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;\r\n                        window.showModalDialog('OperatorDetail.aspx?menuId=" + JsUrlValue(Request.QueryString["menuId"].ToString()) + "&OperatorId=" + JsUrlValue((e.Row.DataItem as DataRowView)["oper_id"].ToString().Trim()) + "&type=3&Refreshid=" + btnRefresh.ClientID + "&gvCount=" + gvOperorList.RowCount + "&filter='+Math.random(), window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px;title=" + Title + " - 修改; center=yes; scroll=no; resizable=no; status=no');";

            // type=1 类型为新增， type=3 类型为修改
            int colindex = gvOperorList.GetColIndex("oper_id");
            // When GetColIndex finds no oper_id column, the row keeps its plain cell.
            if (colindex >= 0)
            {
                // The cell's first control is cast to a HyperLink, so the oper_id column must
                // render a link.
                HyperLink oHyper = (HyperLink)e.Row.Cells[colindex].Controls[0];
                oHyper.NavigateUrl = "javascript:" + _value;
                oHyper.Style.Add("text-decoration", "underline");
                oHyper.Attributes.Add("onmouseover", "this.style.color='red';");
                oHyper.Attributes.Add("onmouseout", "this.style.color='black';");
            }
        }
    }
    /// <summary>
    /// Tree filtering fills only one key, chosen by the dropdown value: "0" gives a role, "1" a
    /// branch area, and anything else a branch. The root node's value is "", so selecting the root
    /// leaves all three keys empty and the full list is loaded. Text query mode takes precedence
    /// over any tree selection.
    /// </summary>
    public PagingBase DataBindGridView(PagingBase pageModel)
    {
        string btr_no = "", radionID = "", ax = "";
        if (this.TVOpertor.SelectedNode != null)
        {
            if (this.ddlTreeSelect.SelectedValue == "0")
            {
                btr_no = this.TVOpertor.SelectedNode.Value.Trim();
            }
            else if (this.ddlTreeSelect.SelectedValue == "1")
            {
                radionID = this.TVOpertor.SelectedNode.Value.Trim();
            }
            else
                ax = this.TVOpertor.SelectedNode.Value.Trim();
        }
        if (strQurey == "1")
        {
            string _mar = txtOperorId.Text.Trim();
            _objOperatorBll.SelectQurey(_mar, pageModel);

        }
        else
        {
            // No tree key means no filter; one non-empty key is passed together with the two empty
            // ones.
            if (btr_no == "" && radionID == "" && ax == "")
                _objOperatorBll.SelectAll(pageModel);
            else
                _objOperatorBll.TVSelect(btr_no, radionID, ax, pageModel);
        }
        return pageModel;
    }
    protected void btnInsert_Click(object sender, EventArgs e)
    {
        // In role mode, the selected role is checked before the add dialog opens, so a role
        // deleted elsewhere does not become the default for a new operator.
        if (ddlTreeSelect.SelectedIndex == 0)
        {
            if (TVOpertor.SelectedNode != null && !_objRole.Exists(TVOpertor.SelectedNode.Value.Trim()))
            {
                BasePage.Alert("当前角色不存在，请重新加载页面！", Page);
                return;
            }
        }
        String _value = "var iWidth=660;var iHeight=530;var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;";
        string _str = "";
        if (TVOpertor.SelectedNode != null)
        {
            // setMess has the form "<dropdown value>$<node value>"; for example, a role node "R01"
            // in role mode gives "0$R01".
            _str = ddlTreeSelect.SelectedValue.Trim() + "$" + TVOpertor.SelectedNode.Value.Trim();
        }
        // Every dialog handler registers under the same key "SHOW"; a postback runs one handler,
        // so only one dialog script is emitted.
        System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOW", @"<script> " + _value
            + "window.showModalDialog('OperatorDetail.aspx?menuId=" + JsUrlValue(Request.QueryString["menuId"].ToString()) + "&OperatorId=&setMess=" + JsUrlValue(_str)
            + "&type=1&Refreshid=" + btnRefresh.ClientID
            + "&filter='+Math.random(), window, "
                + "'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px; title="
            + Title + " - 新增;center=yes; scroll=no; resizable=no; status=no');</script>", false);
    }
    /// <summary>
    /// The operator id is taken from the clicked link's text rather than from hidOperatorID.
    /// </summary>
    protected void lkOperatorId_Click(object sender, EventArgs e)
    {
        LinkButton oLink = (LinkButton)sender;
        index = gvOperorList.CurrentPageIndex;
        String _value = "var iWidth=660;var iHeight=530;var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;";
        System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOW", @"<script> " + _value
            + @" window.showModalDialog('OperatorDetail.aspx?menuId=" + JsUrlValue(Request.QueryString["menuId"].ToString())
            + "&OperatorId=" + JsUrlValue(oLink.Text.Trim())
            + "&type=3&Refreshid=" + btnRefresh.ClientID
            + "&gvCount=" + gvOperorList.RowCount
            + "&filter='+Math.random(), window, "
            + "'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px; title="
            + Title + " - 修改;center=yes; scroll=no; resizable=no; status=no');</script>", false);

    }
    /// <summary>
    /// Public; its client ID is passed to each dialog as Refreshid so the dialog can trigger this
    /// rebind.
    /// </summary>
    public void btnRefresh_Click(object sender, EventArgs e)
    {
        gvOperorList.DataTableBing();
    }

    /// <summary>
    /// 档案设置：点击树节点刷新列表
    /// </summary>
    protected void TVOpertor_SelectedNodeChanged(object sender, EventArgs e)
    {
        // A tree click ends text query mode and clears the selected operator, so the list shows
        // the node's operators from page one.
        hidOperatorID.Text = "";
        strQurey = string.Empty;
        if (TVOpertor.SelectedNode.ChildNodes != null)
        {
            hidPar.Text = TVOpertor.SelectedNode.Value;
        }
        else if (TVOpertor.SelectedNode.Parent != null)
        {
            hidPar.Text = TVOpertor.SelectedNode.Parent.Value;
        }
        gvOperorList.CurrentPageIndex = 0;
        gvOperorList.DataTableBing();
    }

    /// <summary>
    /// 权限设置界面：删除
    /// </summary>
    protected void btnDelect_Click(object sender, EventArgs e)
    {
        // Nothing happens when no operator is selected; the business layer's message is shown
        // after the call and the list is rebound.
        if (!string.IsNullOrEmpty(hidOperatorID.Text))
        {
            _objOperatorBll.DelOperator(hidOperatorID.Text.Trim());
            hidOperatorID.Text = "";
            BasePage.Alert(_objOperatorBll.AlterMessage, Page);
            gvOperorList.DataTableBing();
        }
    }

    /// <summary>
    /// 权限设置界面：复制操作员
    /// </summary>
    protected void btnCopy_Click(object sender, EventArgs e)
    {
        // Type=2 opens the dialog as a copy of the selected operator.
        index = gvOperorList.CurrentPageIndex;
        String _value = "var iWidth=660;var iHeight=530;var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;";

        System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOW", @"<script> " + _value
                                 + "window.showModalDialog('OperatorDetail.aspx?menuId=" + JsUrlValue(Request.QueryString["menuId"].ToString()) + "&OperatorId=" + JsUrlValue(hidOperatorID.Text.Trim())
                                 + "&type=2&Refreshid=" + btnRefresh.ClientID
                                 + "&filter='+Math.random(), window, "
                                     + "'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px; title="
                                 + Title + " - 复制新增;center=yes; scroll=no; resizable=no; status=no');</script>", false);
    }


    /// <summary>
    /// 权限设置界面：复制权限
    /// </summary>
    protected void btnGrintCoty_Click(object sender, EventArgs e)
    {
        // Resets the keyword box to its placeholder so the panel opens unfiltered; OperBind treats
        // the placeholder as an empty filter.
        InitKeyWordText();
        // Rights cannot be copied from operator "1001"; the same id is also removed from the
        // target lists in OperBind and btnCopySave_Click.
        if (hidOperatorID.Text.Trim() == "1001")
        {
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "_is1001", "<script>alert('不允许复制1001账号的权限');</script>", false);
            return;
        }
        OpenCopyDialog("1");
    }

    /// <summary>
    /// 权限设置界面：复制列表列设置
    /// </summary>
    protected void btnColomnSetCopy_Click(object sender, EventArgs e)
    {
        InitKeyWordText();
        OpenCopyDialog("2");
    }

    /// <summary>
    /// 打开复制窗口
    /// </summary>
    /// <param name="copyType">为1复制权限,为2复制列表列设置</param>
    private void OpenCopyDialog(string copyType)
    {
        // With no selected operator or an unknown copy type, nothing opens. hidCopyType keeps the
        // type for the save handler on the next postback.
        string str = "";
        if (hidOperatorID.Text.Trim() != "")
        {
            switch (copyType)
            {
                case "1": str = "复制权限"; break;
                case "2": str = "复制列设置"; break;
                default: return;
            }
            hidCopyType.Text = copyType;
            OperBind(copyType);
            // Any existing overlay is removed before the panel opens, so overlays don't stack.
            RegisterJs2("clsModifyopenDiv", "$('#BigDiv').remove();openDiv('" + pnlCopy.ClientID + "');", Page);
        }
    }

    protected void btnPrint_Click(object sender, EventArgs e)
    {
        // An empty grid cannot be printed.
        if (gvOperorList.RowCount == 0)
        {
            BasePage.Alert("当前列表无数据，不能打印！", Page);
            return;
        }

        // When GVar.IsDemo or GVar.IsNoneDog is set, printing is allowed only if the system value
        // print_demo_use is "1".
        if (GVar.IsDemo || GVar.IsNoneDog)
        {
            if (PubClass.GetSystemValue("print_demo_use") != "1")
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "commprint", "<script>alert('演示版或无锁状态下,不支持打印功能！');</script>", false);
                return;
            }
        }

        CommReport oreport = new CommReport();
        string menuId = Request.QueryString["MenuId"].ToString();
        ReportParameter param = new ReportParameter("inoper_id", GVar.OperName);
        ReportParameter param2 = new ReportParameter("print_title", CommonBLL.GetMenuName(menuId).Trim());
        ReportParameter param3 = new ReportParameter("searchTime", "");
        ReportParameter[] rptParam = { param, param2, param3 };

        // GeAllData asks for every matching row instead of one page, and DataBindGridView applies
        // the same tree or text filter the grid shows.
        PagingBase pageModel = new PagingBase();
        pageModel.GeAllData = true;
        oreport.menuId = menuId;
        oreport.listDf = gvOperorList.Columns;
        oreport.rptParam = rptParam;
        oreport.dtdata = DataBindGridView(pageModel).ResultDt;

        // The report object goes to session for the report side, and its JSON copy goes to
        // PrintObj for GetPrintObj; the client Print() script is registered only after both are
        // stored.
        Session["pintQryData"] = oreport;

        PrintObj = oreport.dtdata.ToJson();
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "onrptprint", "<script>Print();</script>", false);
    }
    /// <summary>
    /// A page method callable from client script; EnableSession is needed because PrintObj reads
    /// session state. It returns null if nothing was printed in this session.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static object GetPrintObj()
    {
        return PrintObj;
    }

    /// <summary>
    /// 权限设置界面：列表列设置
    /// </summary>
    protected void btnSet_Click(object sender, EventArgs e)
    {
        // Grid number 1 matches the one used in Page_Load and gvOperorList_Bind, so the settings
        // window edits this grid's columns.
        String menuId = Request.QueryString["menuId"].ToString();
        int seqNo = 1;
        string operId = GVar.OperId;
        ColumnsSetting.CheckSettings(menuId, seqNo, operId, gvOperorList);
        OpenColumnsSettingWindow(menuId, seqNo, GVar.OperId, gvOperorList, Page, btnQuery.ClientID, "Operator");
    }

    /// <summary>
    /// 操作详情浏览界面：点击修改进入详情界面
    /// </summary>
    protected void btnModify_Click(object sender, EventArgs e)
    {
        // Opens the edit dialog for the operator in hidOperatorID; unlike the row link, it passes
        // no gvCount.
        index = gvOperorList.CurrentPageIndex;
        String _value = "var iWidth=660;var iHeight=530;var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;";
        System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOW", @"<script> " + _value
            + @"window.showModalDialog('OperatorDetail.aspx?menuId=" + JsUrlValue(Request.QueryString["menuId"].ToString())
            + "&OperatorId=" + JsUrlValue(hidOperatorID.Text.Trim())
            + "&type=3&Refreshid=" + btnRefresh.ClientID
            + "&filter='+Math.random(), window, "
            + "'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px;title="
            + Title + " - 修改; center=yes; scroll=no; resizable=no; status=no');</script>", false);
    }

    /// <summary>
    /// 权限复制：复制权限或复制列设置，保存按钮
    /// </summary>
    protected void btnCopySave_Click(object sender, EventArgs e)
    {
        // hidCheckedOper holds comma-separated target ids from the client. If it is empty, nothing
        // is copied, but the overlay still closes and the grid rebinds.
        try
        {
            string copyOpers = hidCheckedOper.Text.Trim();
            string copyType = hidCopyType.Text.Trim();

            if (!string.IsNullOrEmpty(copyOpers))
            {
                var opers = copyOpers.Split(new char[] { ',' });
                var operId = hidOperatorID.Text.Trim();
                if (copyType == "1")
                {
                    // Only rights copies drop "1001" from the targets; for example,
                    // "1002,1001,1003" becomes 1002 and 1003. Column-setting copies keep every
                    // target.
                    if (opers.Contains("1001"))
                    {
                        var olist = opers.ToList();
                        olist.Remove("1001");
                        opers = olist.ToArray();
                    }
                    _objOperatorBll.CopyOperRightForMuti(operId, opers);
                    BasePage.Alert("复制权限成功", Page);
                }
                else if (copyType == "2")
                {
                    // Column settings are copied from the selected operator to each target id.
                    SYSColumnsBll oBll = new SYSColumnsBll();
                    oBll.CopyColumnsSet(operId, opers);
                    BasePage.Alert("复制列设置成功", Page);
                }
            }
            RegisterJs2("clsModifyopenDiv", "$('#BigDiv').remove();", Page);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        
        // Runs only when the copy did not throw, because the catch rethrows.
        gvOperorList.DataTableBing();
    }

    /// <summary>
    /// 权限复制：复制权限或复制列设置，关闭按钮
    /// </summary>
    protected void btnCopyClose_Click(object sender, EventArgs e)
    {
        RegisterJs2("clsModifyopenDiv", "$('#BigDiv').remove();", Page);
    }

    #endregion

    #region 公共方法

    /// <summary>
    /// Loads candidate operators for the selected one, drops "1001" for rights copies, then keeps
    /// the rows whose id or name contains the keyword. Matches are imported into a clone so the
    /// bound table keeps the original schema.
    /// </summary>
    public void OperBind(string type)
    {
        var dt = _objOperatorBll.SelectOperators(hidOperatorID.Text.Trim());
        int i;
        if (type == "1")
        {
            for (i = 0; i < dt.Rows.Count; i++)
            {
                if (Convert.ToString(dt.Rows[i]["oper_id"]) == "1001")
                {
                    dt.Rows.Remove(dt.Rows[i]);                    
                }
            }
        }
        // The placeholder counts as no keyword, so every row matches.
        string _str = keyWord.Text.Trim();
        if (_str == "可输入操作员编码,操作员姓名进行查询")
        {
            _str = string.Empty;
        }
        // Escaping keeps user text from breaking the filter expression; for example, a'b becomes
        // a''b and 50% becomes 50[%].
        string _filter = EscapeFilterValue(_str);
        // An empty filter gives '%%', which matches any non-null id or name.
        DataRow[] oDv = dt.Select("oper_id like '%" + _filter + "%' or oper_name like '%" + _filter + "%'");
        DataTable dtSrc = dt.Clone();
        foreach (DataRow odr in oDv)
        {
            dtSrc.ImportRow(odr);
        }
        gvOperaters.DataSource = dtSrc;
        gvOperaters.DataBind();
    }
    /// <summary>
    /// Always reopens the panel in rights-copy mode (type "1"), using the keyword now in keyWord.
    /// </summary>
    protected void select_OnClick(object sender, EventArgs e)
    {
        OpenCopyDialog("1");
    }

    #endregion

    #region 自定义函数
    /// <summary>
    /// The root node's value is "", so choosing the root means no tree filter. The tree is rebuilt
    /// from scratch, which drops the previous selection, and the grid rebinds from page one.
    /// </summary>
    void BindTree(string ddlValue)
    {
        TVOpertor.Nodes.Clear();
        TreeNode _rootNode = new TreeNode(ddlValue, "");
        _rootNode.Expanded = true;
        TVOpertor.Nodes.Add(_rootNode);
        if (ddlTreeSelect.SelectedIndex == 0)
        {
            BindTreeByRole(_rootNode);
        }
        else if (ddlTreeSelect.SelectedIndex == 1)
        {
            BindTreeByBranchArea(_rootNode);
        }
        else if (ddlTreeSelect.SelectedIndex == 2)
        {
            BindTreeByBranch(_rootNode);
        }
        gvOperorList.CurrentPageIndex = 0;
        gvOperorList.DataTableBing();
    }

    void BindTreeByRole(TreeNode TopNode)
    {
        DataTable Objtable = _objRole.SelectRole();
        foreach (DataRow dr in Objtable.Rows)
        {
            // Roles with project_role "1" are listed only when GVar.IsSupermarketMode is set.
            if (!GVar.IsSupermarketMode && dr["project_role"].ToString().Trim() == "1")
                continue;
            TreeNode MyTreeNode = new TreeNode();//定义new TreeNode节点
            // Text shows "[id]name"; the trimmed id is the value DataBindGridView reads, for
            // example "[01]Admin" with value "01".
            MyTreeNode.Text = "[" + dr["role_id"].ToString().Trim() + "]" + dr["role_name"].ToString();//为节点赋值
            MyTreeNode.Value = dr["role_id"].ToString().Trim();//绑定节点编号
            MyTreeNode.Expanded = false;
            TopNode.ChildNodes.Add(MyTreeNode);//添加到节点
        }
    }

    /// <summary>
    /// Same "[code]name" pattern, using branch_clsno as the area key.
    /// </summary>
    void BindTreeByBranchArea(TreeNode TopNode)
    {
        DataTable dtScourse;
        dtScourse = _objBraAreaBll.Select();
        foreach (DataRow dr in dtScourse.Rows)
        {
            TreeNode MyTreeNode = new TreeNode();//定义new TreeNode节点
            MyTreeNode.Text = "[" + dr["branch_clsno"].ToString().Trim() + "]" + dr["branch_clsname"].ToString();//为节点赋值
            MyTreeNode.Value = dr["branch_clsno"].ToString().Trim();//绑定节点编号
            MyTreeNode.Expanded = false;
            TopNode.ChildNodes.Add(MyTreeNode);//添加到节点
        }
    }

    /// <summary>
    /// Same pattern, using branch_no as the branch key.
    /// </summary>
    void BindTreeByBranch(TreeNode TopNode)
    {
        DataTable Objtable = _objBranchBll.SelectBranch();
        foreach (DataRow dr in Objtable.Rows)
        {
            TreeNode MyTreeNode = new TreeNode();//定义new TreeNode节点
            MyTreeNode.Text = "[" + dr["branch_no"].ToString().Trim() + "]" + dr["branch_name"].ToString();//为节点赋值
            MyTreeNode.Value = dr["branch_no"].ToString().Trim();//绑定节点编号
            MyTreeNode.Expanded = false;
            TopNode.ChildNodes.Add(MyTreeNode);//添加到节点
        }
    }

    /// <summary>
    /// Restores the placeholder, which OperBind treats as an empty keyword.
    /// </summary>
    private void InitKeyWordText()
    {
        keyWord.Text = "可输入操作员编码,操作员姓名进行查询";
    }

    /// <summary>
    /// DataTable.Select syntax: a single quote is doubled to stay inside the literal, and *, %, [
    /// and ] are each wrapped in brackets to match literally. For example, [x]* becomes [[]x[]][*].
    /// </summary>
    private static string EscapeFilterValue(string value)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        foreach (char ch in value)
        {
            if (ch == '\'')
                sb.Append("''");
            else if (ch == '*' || ch == '%' || ch == '[' || ch == ']')
                sb.Append('[').Append(ch).Append(']');
            else
                sb.Append(ch);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Percent-encoding comes first so characters such as &amp; or = in an id cannot split the
    /// dialog URL's query string. JS escaping then keeps the result inside the single-quoted
    /// literal, and null becomes "". For example, A&amp;B becomes A%26B.
    /// </summary>
    private static string JsUrlValue(string value)
    {
        return HttpUtility.JavaScriptStringEncode(Uri.EscapeDataString(value ?? string.Empty));
    }

    #endregion
}
