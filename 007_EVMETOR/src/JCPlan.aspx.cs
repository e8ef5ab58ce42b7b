/*
 * Lists plan records in a paged grid beside a tree of plan types loaded from the "JC" base codes,
 * and lets the user add, edit, delete and print them. FabricDataBind builds every query: when
 * strQurey is "1" it filters by the keyword typed in txtQuery, otherwise by the type code held in
 * hidParent. Add and edit open JCPlanDetail.aspx in a modal dialog and pass btnRefresh's client
 * ID, so the dialog can click that button to rebind the grid. Printing stores the full result as
 * JSON in session, and the GetPrintObj page method hands it back to client script.
 */
using EVMETOR.Common;
using EVMETOR.Common.Vip.RMVIP;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using Microsoft.Reporting.WebForms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EVMETOR.WebControl;

public partial class ProCode_Vip_JCPlan : BasePage
{
    /// <summary>
    /// Search mode, kept in ViewState so it survives postbacks: "1" after btnQuery, "0" after a
    /// tree click, and empty before either has run.
    /// </summary>
    string strQurey
    {
        get { return ViewState["strQurey"] as string ?? string.Empty; }
        set { ViewState["strQurey"] = value; }
    }

    private BDBranchInfoBll _bif = new BDBranchInfoBll();
    private BDBaseCodeBll _baseCodeBll = new BDBaseCodeBll();
    private RmVipStoredInfoBll _storedInfoBll = new RmVipStoredInfoBll();
    private RmVipStoredBll _sBll = new RmVipStoredBll();
    private PCBranchPriceBll _pcb = new PCBranchPriceBll();
    CommReport objprint = new CommReport();
    private SYSColumnsBll _objColumnBll = new SYSColumnsBll();
    private string server_id = "";
    /// <summary>
    /// Static, so one value is shared by every request to this page class in the application, not
    /// held per user.
    /// </summary>
    private static int index = 0; //隐藏按钮刷新页码

    protected void Page_Load(object sender, EventArgs e)
    {

        // The box counts as empty while it still holds the grey prompt text, and this runs on
        // every request so the colour follows the current text.
        if (txtQuery.Text == "关键字可输入编号、名称进行查询")
        {
            txtQuery.ForeColor = System.Drawing.Color.Silver;
        }
        else
        {
            txtQuery.ForeColor = System.Drawing.Color.Black;
        }
        if (!IsPostBack)
        {

            if (this.Request.QueryString["menuId"] != null)
                this.hidMenuId.Value = this.Request.QueryString["menuId"].ToString();

            // Client-side guards: modify and delete post back only when RunCheck accepts the
            // hidClsNo selection, and delete also asks for confirmation. Enter in the query box
            // clicks btnQuery instead of submitting the form.
            btnModify.Attributes.Add("onclick", "if(!RunCheck('" + this.hidClsNo.ClientID + "')) return false;");
            btnDelete.Attributes.Add("onclick", "if(!RunCheck('" + this.hidClsNo.ClientID + "')){return false; } else if(!confirm('确认删除本条记录吗?')){return false;}else{} ");
            this.txtQuery.Attributes.Add("onkeydown", "if(event.keyCode==13) {$('#" + this.btnQuery.ClientID + "').click();return false; }");

            TVItemType.Attributes.Add("onclick", "tree_cilck();");
            // An empty selNode leaves the root selected, so the first load shows every type.
            BindTree("");
            SetData();

            hidTreeSelectedValue.Value = TVItemType.SelectedNode.Value.Trim() + "," + TVItemType.SelectedNode.Text.Trim();
        }
        hidTreeSelectedValue.Value = "";
        // Registered on every request, including partial postbacks, so the panel heights and the
        // fixed grid header are reapplied after each refresh.
        RegisterJs2("divHegith", "SetDivHegith(2, '', 'divQuery');SetDivTreeHeightIn5();", Page);
        RegisterJs2("", "SetHeader('div_RootHeader','ctl00_MPContent_gvItemFabric', 'SheetDetailDiv')", Page);
    }



    /// <summary>
    /// Rebuilds the tree from scratch: a root "类型" with an empty value, and one child per JC code
    /// with text "[code_id]code_name". The child whose trimmed code_id equals selNode is selected;
    /// when none matches, the root is selected instead. For example, selNode "03" selects child
    /// "[03]..." and BindTree("") selects the root.
    /// </summary>
    private void BindTree(string selNode)
    {
        TVItemType.Nodes.Clear();

        TreeNode root = new TreeNode("");
        root.Text = "类型";
        root.Value = "";
        bool selected = false;

        DataTable dtType = _baseCodeBll.Select("JC");
        for (int i = 0; i < dtType.Rows.Count; i++)
        {
            TreeNode child = new TreeNode();
            child.Text = "[" + dtType.Rows[i]["code_id"].ToString() + "]" + dtType.Rows[i]["code_name"].ToString();
            child.Value = dtType.Rows[i]["code_id"].ToString();
            child.Expand();
            root.ChildNodes.Add(child);
            if (dtType.Rows[i]["code_id"].ToString().Trim().Equals(selNode))
            {
                child.Selected = true;
                selected = true;
            }
        }
        root.Selected = !selected;
        TVItemType.Nodes.Add(root);
        root.Expand();

        hidTreeSelectedValue.Value = TVItemType.SelectedNode.Value.Trim() + "," + TVItemType.SelectedNode.Text.Trim();
    }

    public void SetData()
    {
        // Returns to the first page before rebinding, so a new filter never opens on a page past
        // its end.
        gvItemFabric.CurrentPageIndex = 0;


        gvItemFabric.DataTableBing();
    }

    #region==表格绑定
    public void gvItemFabric_Bind()
    {
        // Needs menuId in the request; without it Trim throws. Column settings are loaded per menu
        // and operator before paging is read from the grid.
        ColumnsSetting.GetSettings(Request["menuId"].Trim(), 1, GVar.OperId, gvItemFabric);//列设置储存
        PagingBase page = ColumnsSetting.GetPagingModel(gvItemFabric);
        page = FabricDataBind(page);
        ColumnsSetting.SetPagingModel(page, gvItemFabric);
    }

    /// <summary>
    /// branch_no carries whichever filter is active. With strQurey "1" and text "A01" it is "A01",
    /// or "" if the prompt text is still shown. Otherwise it is hidParent, the type code stored by
    /// the tree click, for example "03". server_id always comes from the tree's current selection.
    /// </summary>
    public PagingBase FabricDataBind(PagingBase pageModel)
    {
        string branch_no = string.Empty;
        string server_id = SIString.TryStr(TVItemType.SelectedValue);


        if (strQurey == "1")
        {
            if (txtQuery.Text != "关键字可输入编号、名称进行查询")
            {
                branch_no = txtQuery.Text.Trim();
            }
            else
                branch_no = "";
        }
        else if (TVItemType.SelectedNode != null)
        {
            branch_no = hidParent.Text;
        }
        string bulidNo = GVar.LoginBranchNo;
        Dictionary<string, string> args = new Dictionary<string, string>();
        // Only the DataGrantBranch condition is used; if the grant lookup does not supply it, an
        // empty string is passed.
        GetDataGrantConditions(ref args);
        string dataGrantBranch = "";
        if (args.ContainsKey("DataGrantBranch"))
        {
            dataGrantBranch = args["DataGrantBranch"];
        }
        // The paging model goes in and comes back filled, so the same method serves both the grid
        // and printing.
        pageModel = _storedInfoBll.GetPlanByID(server_id, bulidNo, branch_no, strQurey, pageModel, dataGrantBranch, GVar.TradeType, GVar.OperId, GVar.IsAreaOper, GVar.CBranchAearNo);

        return pageModel;
    }
    #endregion

    protected void gvItemFabric_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Each row's plan number becomes a link that opens the edit dialog for that row's
            // server_no and branch_no. The values are JavaScript-encoded, and Math.random gives
            // every URL a unique tail so the dialog page is not served from cache.
            string webUrl = @"var iWidth=600;var iHeight=290;var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;
                        window.showModalDialog('JCPlanDetail.aspx?menuId=" + HttpUtility.JavaScriptStringEncode(Request.QueryString["menuId"].ToString()) + "&server_no=" + HttpUtility.JavaScriptStringEncode((e.Row.DataItem as DataRowView)["server_no"].ToString().Trim())
                        + "&branch_no=" + HttpUtility.JavaScriptStringEncode((e.Row.DataItem as DataRowView)["branch_no"].ToString().Trim()) + "&Refreshid=" + btnRefresh.ClientID + "&filter='+Math.random(), window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px; title=修改方案; center=yes; scroll=no; resizable=no; status=no');";

            // This local index hides the static field. A result of -1 means the server_no column
            // is not shown, and then no link is added.
            int index = gvItemFabric.GetColIndex("server_no");
            if (index >= 0)
            {
                (e.Row.Cells[index].Controls[0] as HyperLink).NavigateUrl = "javascript:" + webUrl;
                (e.Row.Cells[index].Controls[0] as HyperLink).Style.Add("text-decoration", "underline");
                (e.Row.Cells[index].Controls[0] as HyperLink).Attributes.Add("onmouseover", "this.style.color='red';");
                (e.Row.Cells[index].Controls[0] as HyperLink).Attributes.Add("onmouseout", "this.style.color='black';");
            }
        }
    }

    protected void TVItemType_SelectedNodeChanged(object sender, EventArgs e)
    {
        // Clicking the root clears both the filter and the node value, so all types are listed.
        // The query box is then reset to its prompt and strQurey to "0", so the tree filter takes
        // over from any earlier keyword.
        if (TVItemType.SelectedNode.Text == "类型")
        {
            server_id = "";
            TVItemType.SelectedNode.Value = "";
        }
        else
        {
            server_id = TVItemType.SelectedValue.Trim();
        }
        hidParent.Text = server_id;
        hidTreeSelectedValue.Value = TVItemType.SelectedNode.Value.Trim() + "," + TVItemType.SelectedNode.Text.Trim();
        txtQuery.Text = "关键字可输入编号、名称进行查询";
        txtQuery.ForeColor = System.Drawing.Color.Silver;
        strQurey = "0";
        SetData();
    }



    public void btnSet_Click(object sender, EventArgs e)
    {
        string menuId = Request.QueryString["menuId"].ToString();   //页面编号
        int summary_flag = 1;
        // The summary flag 1 matches the second argument that gvItemFabric_Bind passes to
        // ColumnsSetting.GetSettings.
        BasePage.OpenColumnsSettingWindow(menuId, summary_flag, GVar.OperId, gvItemFabric, Page, btnRefresh.ClientID,"BranchWarehouse");
    }

    #region==方案操作

    protected void btnInsert_Click(object sender, EventArgs e)
    {
        // The dialog receives the selected type code and node text. With the root selected,
        // server_id is empty.
        if (TVItemType.SelectedNode == null)
        {
            Alert("请选择添加计次类型！", Page);
            return;
        }
        string webUrl = @"var iWidth=600;var iHeight=290;var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;";
        ScriptManager.RegisterStartupScript(Page, GetType(), "SHOW", "<script> " + webUrl + " window.showModalDialog('JCPlanDetail.aspx?menuId=" + HttpUtility.JavaScriptStringEncode(Request.QueryString["menuId"].ToString())
            + "&server_id=" + HttpUtility.JavaScriptStringEncode(TVItemType.SelectedValue) + "&Refreshid=" + btnRefresh.ClientID + "&value=" + HttpUtility.JavaScriptStringEncode(TVItemType.SelectedNode.Text)
            + "&filter='+Math.random(), window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px; title=方案新增; center=yes; scroll=no; resizable=no; status=no');</script>", false);
    }

    protected void btnModify_Click(object sender, EventArgs e)
    {

        index = gvItemFabric.CurrentPageIndex;
        // hidClsNo holds "server_no|branch_no" for the row selected on the client. With fewer than
        // two parts no dialog opens.
        string[] hidvalue = hidClsNo.Text.Split('|');
        if (hidvalue.Length <= 1)
            return;

        string webUrl = @"var iWidth=600;var iHeight=290;var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;";
        ScriptManager.RegisterStartupScript(Page, GetType(), "SHOW", "<script> " + webUrl + "window.showModalDialog('JCPlanDetail.aspx?menuId=" + HttpUtility.JavaScriptStringEncode(Request.QueryString["menuId"].ToString())
            + "&branch_no=" + hidvalue[1] + "&server_no=" + hidvalue[0].Trim() + "&Refreshid=" + btnRefresh.ClientID
            + "&filter='+Math.random(), window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px; title=修改方案; center=yes; scroll=no; resizable=no; status=no');</script>", false);
    }

    protected void btnRefresh_Click(object sender, EventArgs e)
    {
        // Rebinds without resetting CurrentPageIndex, unlike SetData, so the user stays on the
        // current page after the dialog saves.
        gvItemFabric.DataTableBing();
    }

    protected void btnDelete_Click(object sender, EventArgs e)
    {
        string hidText = hidClsNo.Text.Trim();
        string[] hidValue = hidText.Split('|');
        if (hidValue.Length <= 1)
        {
            Alert("删除失败！", Page);
            return;
        }

        string server_no = hidValue[0];
        string branch_no = hidValue[1];

        // A plan whose branch is "ALL" can be deleted only when logged in at branch "0000" or as
        // operator "1001"; JCPlanDetail applies the same rule to saving.
        if (branch_no == "ALL" && GVar.LoginBranchNo != "0000" && GVar.OperId != "1001")
        {
            Alert("门店不允许删除分店为ALL的计次方案", Page);
            return;
        }

        // A plan that already has stored recharge records under it cannot be deleted.
        if (_sBll.IsJCPlanExist(server_no, branch_no) == true)
        {
            Alert("该方案存在计次充值信息无法删除！", Page);
            return;
        }

        // Delete returns an affected-row count, and only a count above zero counts as success.
        if (_storedInfoBll.Delete(server_no, branch_no) > 0)
        {
            Alert("删除成功！", Page);
            hidTreeSelectedValue.Value = "";
        }
        else
        {
            Alert("删除失败！", Page);
            return;
        }

        // Rebuilds the tree with the previously selected type still selected, goes back to page
        // one, and clears the selection so a later delete cannot reuse the removed row.
        BindTree(hidParent.Text.Trim());
        SetData();

        hidClsNo.Text = "";
    }
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        if (txtQuery.Text == "关键字可输入编号、名称进行查询")
        {
            server_id = "";
        }
        else
            server_id = txtQuery.Text.Trim();

        // Switches FabricDataBind to keyword mode until the next tree click sets it back to "0".
        strQurey = "1";
        SetData();
    }
    #endregion

    /// <summary>
    /// Clicked by JCPlanDetail's script after a save with "continue adding" checked, so the list
    /// picks up the new plan while the dialog stays open.
    /// </summary>
    protected void hidBtn_Click(object sender, EventArgs e)
    {
        BindTree(hidParent.Text.Trim());
        SetData();
    }
    protected void btnPrint_Click(object sender, EventArgs e)
    {
        if (this.gvItemFabric.RowCount == 0)
        {
            Alert("当前列表无数据，不能打印！", Page);
            return;
        }
        if (GVar.IsDemo == true)
        {
            // In demo mode, printing is refused unless the system value print_demo_use is "1".
            if (PubClass.GetSystemValue("print_demo_use") != "1")
            {
                string _script = "<script>alert('演示版状态下,不支持打印功能！');</script>";
                ScriptManager.RegisterStartupScript(this as Page, this.GetType(), "commprint", _script, false);
                return;
            }
        }
        #region 组织打印需要的数据和参数
        CommReport objprint = new CommReport();
        //报表参数
        string menuId = Request.QueryString["MenuId"].ToString();
        ReportParameter operaname = new ReportParameter("inoper_id", GVar.OperName);
        ReportParameter printtitle = new ReportParameter("print_title", CommonBLL.GetMenuName(menuId).Trim());
        ReportParameter halftitle = new ReportParameter("searchTime", "");



        //调用方法获取所要打印的数据
        PagingBase pagemodel = new PagingBase();
        // A fresh paging model with GeAllData set is used rather than the grid's own model, so the
        // grid's paging state is left untouched.
        pagemodel.GeAllData = true;

        objprint.menuId = menuId;
        objprint.listDf = ((GridView)this.gvItemFabric).Columns;
        objprint.rptParam = new ReportParameter[] { operaname, printtitle, halftitle };
        objprint.dtdata = FabricDataBind(pagemodel).ResultDt;
        // The rows are stored as JSON in session under "JCPlanPrintObj", and the Print() script
        // registered below fetches them back through GetPrintObj.
        PrintObj = objprint.dtdata.ToJson();
        #endregion

        ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "onrptprint", @"<script>Print()</script>", false);
    }

    /// <summary>
    /// Backed by the current request's session, so each user's print data is kept separate and
    /// stays there until that user's next print overwrites it.
    /// </summary>
    private static object PrintObj
    {
        get { return HttpContext.Current.Session["JCPlanPrintObj"]; }
        set { HttpContext.Current.Session["JCPlanPrintObj"] = value; }
    }
    /// <summary>
    /// EnableSession is needed for PrintObj to reach the session. The result is null if this
    /// session has not printed yet.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static object GetPrintObj()
    {
        return PrintObj;

    }

}
