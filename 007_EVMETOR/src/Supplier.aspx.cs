/*
 * Back end of a supplier list page: a grid of supplier records filtered by a tree on the left, by
 * keyword search, and by the operator's data-grant and branch context. The tree runs in one of two
 * modes picked by ddlTreeSelect. In mode "0" the children are supplier classes; in mode "1" they
 * are base codes of type "SW". DataBindGridView turns the current tree selection, or a keyword
 * search, into one business-layer query and fills a PagingBase; grid binding, printing and Excel
 * export all go through it. The ViewState key "strQurey" is shared state: when it holds "1",
 * keyword search wins over the tree. Add, copy and edit open SupplierInput.aspx in a modal dialog,
 * and delete, print and export run on the server.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Web.Services;
using EVMETOR.Common;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.WebControl;
using Microsoft.Reporting.WebForms;
using EVMETOR.ESHOP5.Common;

public partial class ProCode_Pur_Supplier : BasePage
{
    /// <summary>
    /// Business-layer helpers are created with each page instance, so each request gets fresh
    /// objects and nothing is carried between postbacks through these fields.
    /// </summary>
    BDBaseCodeBll _objBasecode = new BDBaseCodeBll();
    BDSupcustItemBll _objSupcustBll = new BDSupcustItemBll();
    BDSupcustClsBll _objSupClsBll = new BDSupcustClsBll();
    SYSColumnsBll _objColumnBll = new SYSColumnsBll();
    CommReport objprint = new CommReport();
    private string strQurey = string.Empty;
    SYSRoleBll _objRole = new SYSRoleBll();

    #region load
    protected void Page_Load(object sender, EventArgs e)
    {
        //PRJ-2803 供应商关键字搜索
        if (txtItemNo.Text == "关键字可输入编码、名称、助记码、电话、手机号、地址进行查询")
        {
            // The grey colour marks the textbox as still showing its placeholder hint, so the hint
            // is not mistaken for a typed keyword; any other text is shown in black.
            txtItemNo.ForeColor = System.Drawing.Color.Silver;
        }
        else
        {
            txtItemNo.ForeColor = System.Drawing.Color.Black;
        }
        if (!IsPostBack)
        {
            // Pressing Enter in the keyword box clicks the query button on the client and returns
            // false, so the form is not also submitted by the browser's default action.
            txtItemNo.Attributes.Add("onkeydown", "if(event.keyCode==13) {document.all." + this.btnQuery.ClientID + ".click();return false;}");
            // Each toolbar button first calls a client-side check with the hidden selected-number
            // box; a false result cancels the postback, so the server handler does not run.
            btnDelete.Attributes.Add("onclick", "if(!RunCheck('" + hidItemN0.ClientID + "')) return false;");
            btnModify.Attributes.Add("onclick", "if(!ModifyCheck('" + hidItemN0.ClientID + "')) return false;");
            btnCopy.Attributes.Add("onclick", "if(!CopyCheckS('" + hidItemN0.ClientID + "')) return false;");
            
            // The system setting "diabled_export" (default "0") equal to "1" disables the export
            // button up front; btnExport_Click checks the same setting again on the server.
            if (PubClass.GetSystemValue("diabled_export", "0").Equals("1"))
            {
                btnExport.Disabled = true;
            }



            //PRJ-3134 供应商资料 >增加查询条件（按供应商档案或按经销方式）
            BindTree("所有区域");

        }

        // These layout scripts are registered on every request, postbacks included, so sizes and
        // the fixed grid header are reapplied after each partial update.
        BasePage.RegisterJs2("divHegith", "SetDivHegith(2, '', 'divQuery');SetDivTreeHeightIn5();", this.Page);
        BasePage.RegisterJs2("", "SetHeader('div_RootHeader','ctl00_MPContent_gvOrderList', 'SheetDetailDiv')", this.Page);

       
    }


    /// <summary>
    /// 树节点点击事件
    /// </summary>
    protected void TVItem_clsno_SelectedNodeChanged(object sender, EventArgs e)
    {
        // A tree click clears the selected record and the keyword flag, so after a click the grid
        // filters by the tree node instead of the last keyword search.
        hidItemN0.Text = "";
        ViewState["strQurey"] = string.Empty;
        if (TVItemType.SelectedNode.ChildNodes != null)
        {
            hidParentCls.Text = TVItemType.SelectedNode.Value;
        }
        else if (TVItemType.SelectedNode.Parent != null)
        {
            hidParentCls.Text = TVItemType.SelectedNode.Parent.Value;
        }
        // The page index goes back to 0 before rebinding, because the new filter may return fewer
        // pages than the old one.
        gvOrderList.CurrentPageIndex = 0;
        gvOrderList.DataTableBing();
    }

    /// <summary>
    /// 树形结构绑定
    /// </summary>
    private void BindTree()
    {
        TVItemType.Nodes.Clear();
        // Root value is an empty string; when the root is selected, DataBindGridView sees empty
        // filters and falls back to SelectAll.
        TreeNode objRootNode = new TreeNode("经销方式", "");
        objRootNode.Expanded = true;
        TVItemType.Nodes.Add(objRootNode);
        BindTreeByClass(objRootNode);


        gvOrderList.CurrentPageIndex = 0;
        gvOrderList.DataTableBing();
    }

    /// <summary>
    /// 供应商绑定节点
    /// </summary>
    /// <param name="TopNode"></param>
    private void BindTreeByClass(TreeNode TopNode)
    {
        // Base codes of type "SW" become one flat level of child nodes, labelled
        // "[code_id]code_name" with the trimmed code_id as value; an empty table leaves the root
        // with no children.
        DataTable dtB = _objBasecode.Select("SW");
        TreeNode objNode;
        foreach (DataRow dr in dtB.Rows)
        {
            objNode = new TreeNode();
            objNode.Text = "[" + dr["code_id"].ToString().Trim() + "]" + dr["code_name"].ToString();
            objNode.Value = dr["code_id"].ToString().Trim();
            objNode.Expanded = true;
            TopNode.ChildNodes.Add(objNode);
        }
    }

    //PRJ-3134 供应商资料 >增加查询条件（按供应商档案或按经销方式）
    private void BindTreeByArea(TreeNode TopNode) {

        // Supplier classes for flag "S" become one flat level of child nodes, labelled
        // "[supcust_clsno]supcust_clsname" with the trimmed class number as value.
        DataTable dtB = _objSupClsBll.Select("S");
        TreeNode objNode;
        foreach (DataRow dr in dtB.Rows)
        {
            objNode = new TreeNode();
            objNode.Text = "[" + dr["supcust_clsno"].ToString().Trim() + "]" + dr["supcust_clsname"].ToString();
            objNode.Value = dr["supcust_clsno"].ToString().Trim();
            objNode.Expanded = true;
            TopNode.ChildNodes.Add(objNode);
        }
    }

    #endregion
    #region 自定义方法

    //点击编码打开“修改”界面
    protected void lbItem_no_Click(object sender, EventArgs e)
    {
        // The supplier number comes from the clicked link's own text, trimmed and
        // JavaScript-encoded before it is put into the dialog URL.
        LinkButton lbItemNo = sender as LinkButton;

        string iScript = "var iWidth=720;var iHeight=520;var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;";
        // type=3 opens the input page for editing. Refreshid passes the refresh button's client
        // ID, and the random filter value makes each dialog URL unique.
        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOW", "<script> " + iScript + " window.showModalDialog('SupplierInput.aspx?item_no=" + HttpUtility.JavaScriptStringEncode(lbItemNo.Text.Trim()) + "&supFlag=S&type=3&Refreshid=" + btnRefresh.ClientID + "&gvCount=" + gvOrderList.RowCount + "&filter='+Math.random(), window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px;title=" + Title + " - 编辑; center=yes; scroll=no; resizable=no; status=no');</script>", false);
    }

    /// <summary>
    /// Turns each data row's supplier-number cell into a javascript: link that opens the edit
    /// dialog (type=3) for that row's supcust_no.
    /// </summary>
    protected void gvOrderList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Reads menuId from the query string with ToString, so this handler needs menuId to be
            // present in the page URL.
            string id = "var iWidth=720;var iHeight=520;var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;\r\n                       window.showModalDialog('SupplierInput.aspx?menuId=" + HttpUtility.JavaScriptStringEncode(Request.QueryString["menuId"].ToString()) + "&item_no=" + HttpUtility.JavaScriptStringEncode(((DataRowView)e.Row.DataItem)["supcust_no"].ToString().Trim()) + "&supFlag=S&type=3&Refreshid=" + btnRefresh.ClientID + "&gvCount=" + gvOrderList.RowCount + "&filter='+Math.random(), window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px;title=" + Title + " - 编辑;  center=yes; scroll=no; resizable=no; status=no');";
            // GetColIndex returns a negative index when the supcust_no column is not in the grid,
            // and then the link setup is skipped.
            int idIndex = gvOrderList.GetColIndex("supcust_no");
            if (idIndex >= 0)
            {
                ((HyperLink)e.Row.Cells[idIndex].Controls[0]).NavigateUrl = "javascript:" + id;
                ((HyperLink)e.Row.Cells[idIndex].Controls[0]).Style.Add("text-decoration", "underline");
                ((HyperLink)e.Row.Cells[idIndex].Controls[0]).Attributes.Add("onmouseover", "this.style.color='red';");
                ((HyperLink)e.Row.Cells[idIndex].Controls[0]).Attributes.Add("onmouseout", "this.style.color='black';");
            }
        }
    }

    /// <summary>
    /// Rebinds with the current page index and search mode unchanged, so the grid stays on the same
    /// filter after a dialog saves.
    /// </summary>
    public void btnRefresh_Click(object sender, EventArgs e)
    {
        this.gvOrderList.DataTableBing();
    }
    #endregion
    //工具栏功能*************************************************


    protected void btnQuery_Click(object sender, EventArgs e)
    {
        //PRJ-2803 供应商关键字搜索
        if (txtItemNo.Text == "关键字可输入编码、名称、助记码、电话、手机号、地址进行查询" || txtItemNo.Text.Trim() == "")
        {
            // When only the placeholder or whitespace is present, the box is emptied, and the
            // search then runs with an empty keyword.
            txtItemNo.Text = "";

        }
        if (txtItemNo.Text != "关键字可输入编码、名称、助记码、电话、手机号、地址进行查询")
        {
            // After the clearing above the text can no longer equal the placeholder, so a query
            // click always turns on keyword mode until a tree click clears it.
            ViewState["strQurey"] = "1";
        }
        txtItemNo.Focus();

        // The search restarts from the first page, since the new result set may be shorter than
        // the page being shown.
        this.gvOrderList.CurrentPageIndex = 0;
        this.gvOrderList.DataTableBing();
    }

    /// <summary>
    /// Column settings must be loaded for this menu, operator and grid type 1 before the paging
    /// model is read, so the query runs against the configured columns; the filled model is then
    /// written back to the grid.
    /// </summary>
    protected void gvOrderList_Bind()
    {
        ColumnsSetting.GetSettings(Request["menuId"].Trim(), 1, GVar.OperId, gvOrderList);
        PagingBase pageModel = ColumnsSetting.GetPagingModel(gvOrderList);
        pageModel = DataBindGridView(pageModel);
        ColumnsSetting.SetPagingModel(pageModel, gvOrderList);
    }


    /// <summary>
    /// 查询功能
    /// </summary>
    /// <returns></returns>
    public PagingBase DataBindGridView(PagingBase pageModel)
    {
        // dept and cls stay empty when no node is selected, or when the root (value "") is
        // selected, which leads to the SelectAll branch.
        string cls = "";
        string dept = "";
        if (TVItemType.SelectedNode != null)
        {

            //PRJ-3134 供应商资料 >增加查询条件（按供应商档案或按经销方式）
            if (ddlTreeSelect.SelectedValue == "0")
            {
                // In mode "0" the node value is a supplier class number, and it is passed as the
                // dept argument of TVSelect.
                dept = TVItemType.SelectedNode.Value.Trim();
            }
            else {
                // In any other mode the node value is a base code_id from type "SW", and it is
                // passed as the cls argument.
                cls = TVItemType.SelectedNode.Value.Trim();
            }
        }
        Dictionary<string, string> dicInParams = new Dictionary<string, string>();
        // Data-grant conditions go in first. The context entries below use Dictionary.Add, which
        // throws if a key with the same name is already present.
        GetDataGrantConditions(ref dicInParams);//数据授权
        dicInParams.Add("LoginBranchNo", GVar.LoginBranchNo);
        dicInParams.Add("OperId", GVar.OperId);
        dicInParams.Add("IsAreaOper", GVar.IsAreaOper.ToString());
        dicInParams.Add("IsBranchLeague", GVar.IsBranchLeague.ToString());
        dicInParams.Add("BranchHeader", GVar.BranchHeader);
        //此值为 1、连锁  2、单体
        dicInParams.Add("TradeType", GVar.TradeType);
        if (GVar.IsSupermarketMode)
        {
            // This entry is added only when supermarket mode is on, so when it is present its
            // value is always "1".
            dicInParams.Add("isSupermarketMode", GVar.IsSupermarketMode ? "1" : "0");
            dicInParams.Add("isProjectRole", GVar.IsProjectRole ? "1" : "0");
        }

        // Keyword mode wins over the tree. For example, with the flag at "1" and a tree node
        // selected, only SelectQurey runs and the node is ignored.
        if ((ViewState["strQurey"] as string) == "1")
        {
            //PRJ-2803 供应商关键字搜索
            string queryKeys = string.Empty;
            if (txtItemNo.Text != "关键字可输入编码、名称、助记码、电话、手机号、地址进行查询")
            {
                queryKeys = txtItemNo.Text.Trim();
            }
            else
            {
                queryKeys = "";
            }


            // The placeholder text is never sent as a keyword; an empty keyword is passed through
            // to SelectQurey as it is.
            _objSupcustBll.SelectQurey(queryKeys, "S", pageModel, dicInParams);
        }
        else if (cls == "" && dept == "")
        {
            _objSupcustBll.SelectAll("S", pageModel, dicInParams);
        }

        else
        {
            _objSupcustBll.TVSelect(cls, dept, "S", pageModel, dicInParams);
        }


        // The business methods fill the passed-in model, and the same object is returned to the
        // caller.
        return pageModel;
    }



    /// <summary>
    /// 新增
    /// </summary>
    protected void btnInsert_Click(object sender, EventArgs e)
    {
        // Only one of these prefills is set for the new-record dialog, based on the tree mode:
        // supperNo in mode "0", saleWay in mode "1". With no selected node, both stay empty.
        string saleWay = "";
        string supperNo = "";
        //PRJ-3134 供应商资料 >增加查询条件（按供应商档案或按经销方式）
        if (TVItemType.SelectedNode != null)
        {
            if (ddlTreeSelect.SelectedValue == "0")
            {
                supperNo = TVItemType.SelectedNode.Value.Trim();
            }
            else if (ddlTreeSelect.SelectedValue == "1")
            {
                saleWay = TVItemType.SelectedNode.Value.Trim();
            }
        }

        string iScript = "var iWidth=720;var iHeight=520;var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;";
        // type=1 opens the input page for a new record. item_no is left empty and the tree
        // prefills are JavaScript-encoded into the URL.
        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOW", "<script> " + iScript + "window.showModalDialog('SupplierInput.aspx?menuId=" + HttpUtility.JavaScriptStringEncode(Request.QueryString["menuId"].ToString()) +
            "&item_no=&saleWay=" + HttpUtility.JavaScriptStringEncode(saleWay) + "&supperNo=" + HttpUtility.JavaScriptStringEncode(supperNo) + "&supFlag=S&type=1&Refreshid=" + btnRefresh.ClientID + "&filter='+Math.random(), window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px;title=" + Title + " - 新增; center=yes; scroll=no; resizable=no; status=no');</script>", false);
    }

    /// <summary>
    /// 复制
    /// </summary>
    protected void btnCopy_Click(object sender, EventArgs e)
    {
        string iScript = "var iWidth=720;var iHeight=520;var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;";
        // type=2 opens a copy of the record whose number is in hidItemN0.
        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOW", "<script> " + iScript + "window.showModalDialog('SupplierInput.aspx?menuId=" + HttpUtility.JavaScriptStringEncode(Request.QueryString["menuId"].ToString()) 
            + "&item_no=" + HttpUtility.JavaScriptStringEncode(hidItemN0.Text.Trim()) + "&supFlag=S&type=2&Refreshid=" + btnRefresh.ClientID + "&filter='+Math.random(), window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px;title=" + Title + " - 复制; center=yes; scroll=no; resizable=no; status=no');</script>", false);
    }

    /// <summary>
    /// 修改
    /// </summary>
    protected void btnModify_Click(object sender, EventArgs e)
    {
        string iScript = "var iWidth=720;var iHeight=520;var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;";
        // type=3 opens the record in hidItemN0 for editing, the same mode used by the row link.
        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOW", "<script> " + iScript + "window.showModalDialog('SupplierInput.aspx?menuId=" + HttpUtility.JavaScriptStringEncode(Request.QueryString["menuId"].ToString()) + "&item_no=" + HttpUtility.JavaScriptStringEncode(hidItemN0.Text.Trim()) + "&supFlag=S&type=3&Refreshid=" + btnRefresh.ClientID + "&filter='+Math.random(), window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px; title=" + Title + " - 编辑;center=yes; scroll=no; resizable=no; status=no');</script>", false);
    }

    /// <summary>
    /// 删除
    /// </summary>
    protected void btnDelete_Click(object sender, EventArgs e)
    {
        // With nothing selected the handler does nothing.
        if (!string.IsNullOrEmpty(hidItemN0.Text.Trim()))
        {
            // The number "0" is refused with an alert before any business call is made.
            if (hidItemN0.Text.Trim() == "0")
            {
                BasePage.Alert("系统默认数据，不能删除！", this.Page);
                return;
            }
            _objSupcustBll.Del(hidItemN0.Text.Trim(), "S");
            // The selection is cleared before rebinding, so it cannot point at the deleted row.
            hidItemN0.Text = "";
            // The message shown comes from the business object after Del, whether the delete
            // succeeded or failed.
            BasePage.Alert(_objSupcustBll.AlterMessage, this.Page);
            gvOrderList.DataTableBing();
        }
    }

    /// <summary>
    /// 打印
    /// </summary>
    protected void btnPrint_Click(object sender, EventArgs e)
    {
        // RowCount checks the grid as bound on this page; printing is refused when it shows no
        // rows.
        if (this.gvOrderList.RowCount == 0)
        {
            BasePage.Alert("当前列表无数据，不能打印！", Page);
            return;
        }

        // In demo or no-lock state, printing is allowed only when the system value print_demo_use
        // is "1".
        if ((GVar.IsDemo || GVar.IsNoneDog))
        {
            if (PubClass.GetSystemValue("print_demo_use") != "1")
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "commprint", "<script>alert('演示版或无锁状态下,不支持打印功能！');</script>", false);
                return;
            }
        }

        CommReport printReport = new CommReport();
        string menuId = Request.QueryString["MenuId"].ToString();
        ReportParameter pOper = new ReportParameter("inoper_id", GVar.OperName);
        ReportParameter pTitle = new ReportParameter("print_title", CommonBLL.GetMenuName(menuId).Trim());
        ReportParameter pSearch = new ReportParameter("searchTime", "");
        ReportParameter[] rptParam = new ReportParameter[] { pOper, pTitle, pSearch };
        PagingBase pageModel = new PagingBase();
        // GeAllData asks for every row that matches the current tree or keyword filter, not just
        // the current page.
        pageModel.GeAllData = true;
        printReport.menuId = menuId;
        printReport.listDf = this.gvOrderList.Columns;
        printReport.rptParam = rptParam;
        printReport.dtdata = DataBindGridView(pageModel).ResultDt;
        // The report object and a JSON copy of the rows go into session; the client-side Print
        // call can then fetch the JSON through GetPrintObj.
        Session["pintQryData"] = printReport;
        Session["Supplier_PrintObj"] = printReport.dtdata.ToJson();
        // The menu title, JavaScript-encoded, becomes the print title.
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "onrptprint", "<script>Print(\"" + HttpUtility.JavaScriptStringEncode(pTitle.Values[0]) + "\")</script>", false);
    }


    /// <summary>
    /// 导出
    /// </summary>
    protected void btnExport_Click(object sender, EventArgs e)
    {

        //针对 ：不再支持 WEB/office 方式Excel报表(含VS2007条件)
        if (PubClass.GetSystemValue("diabled_export", "0").Equals("1"))
        {
            // This server-side check repeats the one that disables the button on load, so a
            // postback from a stale page still cannot export.
            BasePage.Alert("您的系统暂不支持导出功能！", this.Page);
            return;
        }

        if (this.gvOrderList.RowCount == 0)
        {
            BasePage.Alert("当前列表无数据，不能导出！", Page);
            return;
        }

        if ((GVar.IsDemo || GVar.IsNoneDog))
        {
            if (PubClass.GetSystemValue("print_demo_use") != "1")
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "commprint", "<script>alert('演示版或无锁状态下,不支持导出功能！');</script>", false);
                return;
            }
        }
        CommReport printReport = new CommReport();
        PagingBase pageModel = new PagingBase();
        string menuId = Request.QueryString["MenuId"].ToString();
        ReportParameter pOper = new ReportParameter("inoper_id", GVar.OperName);
        ReportParameter pTitle = new ReportParameter("print_title", CommonBLL.GetMenuName(menuId).Trim());
        ReportParameter pSearch = new ReportParameter("searchTime", "");
        ReportParameter[] rptParam = new ReportParameter[] { pOper, pTitle, pSearch };
        pageModel.GeAllData = true;
        printReport.menuId = menuId;
        printReport.listDf = this.gvOrderList.Columns;
        printReport.rptParam = rptParam;
        // All matching rows are fetched with the same filter logic as the grid, through
        // DataBindGridView.
        printReport.dtdata = DataBindGridView(pageModel).ResultDt;

        #region
        // rptParam[1] is the title parameter built above, so the file is named after the menu
        // title.
        string strExportFileName = printReport.rptParam[1].Values[0];
        // The file name is the title plus a "yyyy-MM-dd_HHmmss" timestamp and ".xls", so two
        // exports in different seconds do not collide.
        string strFileName = strExportFileName + System.DateTime.Now.ToString("yyyy-MM-dd_HHmmss") + ".xls";
        // Columns are reordered, renamed and formatted to match the grid before the workbook is
        // written.
        printReport.dtdata = dtFormat(printReport.dtdata, printReport.listDf);
        string strExportFullPath = System.IO.Path.Combine(GenerateExportDir(), strFileName);
        // This relative URL points to the same ExportFiles folder that GenerateExportDir maps, so
        // the browser can download the file written there.
        string strFileUrl = "ExportFiles/" + strFileName;
        ExcelHelper.GenerateExcel(printReport.dtdata, strExportFullPath);
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "onrptexport", "<script>Export('" + strFileUrl + "');</script>", false);
        #endregion
    }

    #region 导出所用方法
    /// <summary>
    /// Maps ~/ExportFiles and creates it on first use. The IIS_IUSRS access rule is added only when
    /// the folder is created; an existing folder's permissions are left as they are. It is virtual
    /// so the location can be overridden.
    /// </summary>
    public virtual string GenerateExportDir()
    {
        string path = System.Web.HttpContext.Current.Server.MapPath(@"~/ExportFiles");
        if (!System.IO.Directory.Exists(path))
        {
            System.IO.DirectoryInfo dirInfo = System.IO.Directory.CreateDirectory(path);
            System.Security.AccessControl.DirectorySecurity sec = new System.Security.AccessControl.DirectorySecurity();
            sec.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(
                @"IIS_IUSRS",
                System.Security.AccessControl.FileSystemRights.Modify,
                System.Security.AccessControl.InheritanceFlags.ContainerInherit,
                System.Security.AccessControl.PropagationFlags.InheritOnly,
                System.Security.AccessControl.AccessControlType.Allow));
            dirInfo.SetAccessControl(sec);
        }
        return path;
    }

    /// <summary>
    /// Turns query rows into an export table that follows the grid. Columns are placed in grid
    /// field order and renamed to their header texts, hidden fields are dropped, every value
    /// becomes a string, and each field's display format is applied.
    /// </summary>
    private System.Data.DataTable dtFormat(System.Data.DataTable targetDt, DataControlFieldCollection formatCols)
    {
        List<string> visibleCols = new List<string>();


        int columnIndex = 0;
        foreach (DataControlField c in formatCols)
        {
            BoundFieldEx boundField = c as BoundFieldEx;
            if (boundField != null && targetDt.Columns.IndexOf(boundField.DataField) != -1)
            {
                // Matched columns are moved to the next output position in grid field order.
                // Renaming them to the header text requires header texts to be unique, since a
                // DataTable does not allow two columns with the same name.
                targetDt.Columns[boundField.DataField].SetOrdinal(columnIndex++);
                targetDt.Columns[boundField.DataField].ColumnName = boundField.HeaderText;
                visibleCols.Add(boundField.HeaderText);
                // Hidden fields are still placed and renamed first; they are then removed by their
                // new header name and taken off the keep-list.
                if (!boundField.Visible)
                {
                    targetDt.Columns.Remove(boundField.HeaderText);
                    visibleCols.Remove(boundField.HeaderText);
                }
                continue;
            }
            HyperLinkFieldEx hylinkField = c as HyperLinkFieldEx;
            if (hylinkField != null && targetDt.Columns.IndexOf(hylinkField.DataTextField) != -1)
            {
                targetDt.Columns[hylinkField.DataTextField].SetOrdinal(columnIndex++);
                targetDt.Columns[hylinkField.DataTextField].ColumnName = hylinkField.HeaderText;
                visibleCols.Add(hylinkField.HeaderText);
                if (!hylinkField.Visible)
                {
                    targetDt.Columns.Remove(hylinkField.HeaderText);
                    visibleCols.Remove(hylinkField.HeaderText);
                }
                continue;
            }
            TemplateFieldEx tempField = c as TemplateFieldEx;
            if (tempField != null && tempField.ColFlag == 1)
            {
                visibleCols.Add(tempField.HeaderText);
                // A template field with ColFlag 1 adds a row-number column at its position in grid
                // order; the numbers are filled in later.
                targetDt.Columns.Add("行号").SetOrdinal(columnIndex++);
                if (!tempField.Visible)
                {
                    targetDt.Columns.Remove(tempField.ColName);
                    visibleCols.Remove(tempField.HeaderText);
                }
                continue;
            }
            CheckBoxFieldEx chkField = c as CheckBoxFieldEx;
            if (chkField != null && targetDt.Columns.IndexOf(chkField.DataField) != -1)
            {
                targetDt.Columns[chkField.DataField].SetOrdinal(columnIndex++);
                targetDt.Columns[chkField.DataField].ColumnName = chkField.HeaderText;
                visibleCols.Add(chkField.HeaderText);
                if (!chkField.Visible)
                {
                    targetDt.Columns.Remove(chkField.HeaderText);
                    visibleCols.Remove(chkField.HeaderText);
                }
            }
        }
        // The columns are copied to an array first, because removing items from a
        // DataColumnCollection while enumerating it would throw.
        DataColumn[] cols = new DataColumn[targetDt.Columns.Count];
        targetDt.Columns.CopyTo(cols, 0);
        foreach (DataColumn getColName in cols)
        {
            // Any query column not named in the keep-list is dropped, but the row-number column is
            // always kept.
            if (visibleCols.IndexOf(getColName.ColumnName) == -1 && getColName.ColumnName != "行号")
            {
                targetDt.Columns.Remove(getColName.ColumnName);
            }
        }
        // Clone copies only the schema. Column DataType can only be changed while the table holds
        // no data, so the types are switched to string before any row is added.
        DataTable tempDt = targetDt.Clone();
        tempDt.Clear();
        foreach (DataColumn dc in tempDt.Columns)
        {
            dc.DataType = typeof(string);
        }
        int seq = 1;
        foreach (DataRow dr in targetDt.Rows)
        {
            var tempRow = tempDt.NewRow();
            // Copying the ItemArray turns every value into its string form in the string-typed
            // columns.
            tempRow.ItemArray = dr.ItemArray;
            // Column 0 gets a 1-based sequence; when a ColFlag 1 template field is the first grid
            // field, this is the row-number column.
            tempRow[0] = seq++;

            foreach (DataControlField c in formatCols)
            {
                BoundFieldEx boundField = c as BoundFieldEx;
                if (boundField != null && boundField.GlobalFormat != GlobalFormatType.None && targetDt.Columns.Contains(c.HeaderText) &&
                    !string.IsNullOrEmpty(dr[c.HeaderText].ToString()))
                {
                    // The value is read by header name, because the columns were renamed to header
                    // texts above; empty values skip formatting.
                    tempRow[boundField.HeaderText] = formatter(dr[boundField.HeaderText].ToString(), boundField.GlobalFormat, boundField.GlobalFormatString);
                    continue;
                }
                HyperLinkFieldEx hylinkField = c as HyperLinkFieldEx;
                if (hylinkField != null && hylinkField.GlobalFormat != GlobalFormatType.None &&
                    !string.IsNullOrEmpty(dr[c.HeaderText].ToString()))
                {
                    tempRow[hylinkField.HeaderText] = formatter(dr[hylinkField.HeaderText].ToString(), hylinkField.GlobalFormat, hylinkField.GlobalFormatString);
                    continue;
                }
                TemplateFieldEx tempField = c as TemplateFieldEx;
                if (tempField != null && tempField.GlobalFormat != GlobalFormatType.None &&
                    !string.IsNullOrEmpty(dr[c.HeaderText].ToString()))
                {
                    tempRow[tempField.HeaderText] = formatter(dr[tempField.HeaderText].ToString(), tempField.GlobalFormat, tempField.GlobalFormatString);
                    continue;
                }
                CheckBoxFieldEx chkField = c as CheckBoxFieldEx;
                if (chkField != null && targetDt.Columns.Contains(c.HeaderText) && !string.IsNullOrEmpty(dr[c.HeaderText].ToString()))
                {
                    // Check-box values become yes/no text: "1" maps to the first label and
                    // anything else to the second.
                    tempRow[chkField.HeaderText] = dr[chkField.HeaderText].ToString() == "1" ? "是" : "否";
                }

            }
            tempDt.Rows.Add(tempRow);
        }
        // Both tables' pending changes are committed before the formatted copy is returned.
        targetDt.AcceptChanges();
        tempDt.AcceptChanges();
        return tempDt;
    }

    /// <summary>
    /// Applies a grid format to one exported value; the default case returns the value unchanged.
    /// </summary>
    private string formatter(string value, GlobalFormatType type, string formatStr)
    {
        string dstr = value;
        switch (type)
        {
            case GlobalFormatType.Text:
                // Text-typed fields are also parsed as dates here, so a value that is not a date
                // makes DateTime.Parse throw.
                DateTime dt = DateTime.Parse(value);
                dstr = dt.ToString(formatStr);
                if (formatStr.Trim() == "yyyy/MM/dd")
                {
                    // In a .NET format string, "/" is the culture's date separator, which may be
                    // "-"; the replacement makes the output read like 2/3/4-style slashes, for
                    // example "2001/02/03".
                    dstr = dstr.Replace("-", "/");
                }
                break;
            case GlobalFormatType.Date:
                dstr = DateTime.Parse(value).ToString(formatStr);
                break;
            case GlobalFormatType.Integer:
            case GlobalFormatType.Float:
            case GlobalFormatType.Money:
            case GlobalFormatType.Percent:
            case GlobalFormatType.Thousand:
                // Numeric kinds share one decimal path. For example, "1234.5" with format "N2"
                // gives "1,234.50" under an en-US culture; text that is not a number throws.
                dstr = decimal.Parse(value).ToString(formatStr);
                break;
            default:
                break;
        }
        return dstr;
    }
    #endregion
    /// <summary>
    /// Page method with session access; it returns the JSON rows stored by btnPrint_Click, or null
    /// if no print has run in this session.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static Object GetPrintObj()
    {
        return HttpContext.Current.Session["Supplier_PrintObj"];
    }

    protected void btnSet_Click(object sender, EventArgs e)

    {

        string menuId = Request.QueryString["menuId"].ToString();
        // Grid type 1 matches the type used by ColumnsSetting.GetSettings in gvOrderList_Bind, so
        // both read the same saved column layout.
        int gridViewType = 1;
        EVMETOR.ESHOP5.PublicComponent.GlobalVar gVar = BasePage.GVar;
        // The query button's client ID is passed along with the key "Supplier" to the column
        // settings window.
        BasePage.OpenColumnsSettingWindow(menuId, gridViewType, gVar.OperId, gvOrderList, this.Page, this.btnQuery.ClientID, "Supplier");

    }
    //PRJ-3134 供应商资料 >增加查询条件（按供应商档案或按经销方式）

    protected void ddlTreeSelect_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Switching modes rebuilds the tree and rebinds from page 0; a value other than "0" or "1"
        // leaves the tree as it was.
        if (ddlTreeSelect.SelectedValue == "0")
        {
            BindTree("所有区域");

        }
        else if (ddlTreeSelect.SelectedValue == "1")
        {
            BindTree("经销方式");
        }

    }

    /// <summary>
    /// Clears and rebuilds the tree under a root labelled with the given text. The root value is
    /// "", so selecting the root means no tree filter.
    /// </summary>
    private void BindTree(string ddlValue)
    {
        TVItemType.Nodes.Clear();

        TreeNode objRootNode = new TreeNode(ddlValue, "");
        objRootNode.Expanded = true;
        TVItemType.Nodes.Add(objRootNode);
        //PRJ-3134 供应商资料 >增加查询条件（按供应商档案或按经销方式）
        if (ddlTreeSelect.SelectedValue == "0")
        {
            // Mode "0" fills the tree with supplier classes and mode "1" with "SW" base codes;
            // DataBindGridView reads the same mode to choose dept or cls.
            BindTreeByArea(objRootNode);
        }
        else if (ddlTreeSelect.SelectedValue == "1")
        {
            BindTreeByClass(objRootNode);
        }


        // The grid is rebound from page 0 so it matches the rebuilt tree.
        gvOrderList.CurrentPageIndex = 0;
        gvOrderList.DataTableBing();

    }
}
