/*
 * Lists customer records (flag "C") in a paged grid, filtered by a class tree on the left and a
 * keyword box, and opens a modal input dialog to add, copy or edit them. The tree is built once on
 * the first request, and selecting a node, querying or refreshing rebinds the grid through
 * gvOrderList.DataTableBing(). Every query goes through DataBindGridView, which reads the selected
 * node, the keyword and the login branch. Print and export call it with a paging model asking for
 * all rows; print puts the result in session for the static GetPrintObj, while export reshapes it
 * with dtFormat and writes an .xls file under ExportFiles. The selected row's code lives in
 * hidItemN0, which copy, modify and delete all read.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.Reporting.WebForms;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.WebControl;
using System.Data;
using System.IO;
using EVMETOR.ESHOP5.Application;
using System.Security.AccessControl;

namespace EVMETOR.ESHOP5.Web
{
    public class ProCode_Wsm_Customer : BasePage
    {
        protected UpdatePanel UpdatePanel1;
        protected TreeView TVItemType;
        protected System.Web.UI.HtmlControls.HtmlButton btnInsert;
        protected System.Web.UI.HtmlControls.HtmlButton btnCopy;
        protected System.Web.UI.HtmlControls.HtmlButton btnModify;
        protected System.Web.UI.HtmlControls.HtmlButton btnDelete;
        protected System.Web.UI.HtmlControls.HtmlButton btnPrint;
        protected System.Web.UI.HtmlControls.HtmlButton btnExport;
        protected System.Web.UI.HtmlControls.HtmlButton btnSet;
        protected System.Web.UI.HtmlControls.HtmlButton btnReturn;
        protected TextBox hidItemN0;
        protected TextBox hidParentCls;
        protected TextBox hidPageIndex;
        protected TextBox txtItemNo;
        protected Button btnQuery;
        protected GridViewEx gvOrderList;
        protected Button btnRefresh;

        BDBaseCodeBll _objBasecode = new BDBaseCodeBll();
        /// <summary>
        /// Serves the customer list query in DataBindGridView and the deletion in btnDelete_Click.
        /// </summary>
        BDSupcustItemBll _objSupcustBll = new BDSupcustItemBll();
        /// <summary>
        /// Provides the class rows that BindTreeByClass turns into tree nodes.
        /// </summary>
        BDSupcustClsBll _objSupClsBll = new BDSupcustClsBll();
        SYSColumnsBll _objColumnBll = new SYSColumnsBll();
        /// <summary>
        /// The field is static, so one value is shared by every instance of this page; in the code
        /// shown it is only ever reset to empty, on tree selection.
        /// </summary>
        static string strQurey = string.Empty;//保存前一次查询条件

        CommReport objprint = new CommReport();//定义打印类

        protected void Page_Load(object sender, EventArgs e)
        {

            // The keyword box carries its hint text as real content, so its colour is reset on
            // every request: grey while the hint is there, black once the user has typed something
            // else.
            if (txtItemNo.Text == "关键字可输入编码、名称、助记码进行查询")
            { txtItemNo.ForeColor = System.Drawing.Color.Silver; }
            else
            { txtItemNo.ForeColor = System.Drawing.Color.Black; }
            // Client attributes and the tree are set only on the first request; view state carries
            // them across postbacks.
            if (!IsPostBack)
            {
                // Pressing Enter (key code 13) in the keyword box clicks the query button, found
                // through its generated client ID.
                txtItemNo.Attributes.Add("onkeydown", "if(event.keyCode==13) document.all." + btnQuery.ClientID + ".click();");
                // Delete, modify and copy each run a client check against the hidden selected-code
                // box first; a false result returns false and cancels the postback.
                btnDelete.Attributes.Add("onclick", "if(!RunCheck('" + hidItemN0.ClientID + "')) return false;");
                btnModify.Attributes.Add("onclick", "if(!ModifyCheck('" + hidItemN0.ClientID + "')) return false;");
                btnCopy.Attributes.Add("onclick", "if(!CopyCheckC('" + hidItemN0.ClientID + "')) return false;");
                #region 暂不支持导出功能赋值
                // The system value diabled_export, with fallback "0", disables the export button
                // when it is "1". btnExport_Click checks the same value again on the server.
                if (PubClass.GetSystemValue("diabled_export", "0").Equals("1"))
                {
                    btnExport.Disabled = true;
                }
                #endregion
                // BindTree also binds the first page of the grid, so the first request shows data
                // without any further call.
                BindTree();
            }
            // These layout and fixed-header scripts are registered on every request, postbacks
            // included, not only on the first one.
            RegisterJs2("divHegith", "SetDivHegith(2, '', 'divQuery');SetDivTreeHeightIn5();", this.Page);
            RegisterJs2("", "SetHeader('div_RootHeader','ctl00_MPContent_gvOrderList', 'SheetDetailDiv')", this.Page);
        }

        /// <summary>
        /// 树选择事件
        /// </summary>
        protected void TVItem_clsno_SelectedNodeChanged(object sender, EventArgs e)
        {
            // Clearing the selected code means delete, copy and modify no longer point at a row
            // from the previously shown class.
            hidItemN0.Text = "";
            strQurey = string.Empty;
            if (TVItemType.SelectedNode.ChildNodes != null)
            {
                // The selected node's value goes into hidParentCls; the other branch would store
                // the parent's value instead.
                hidParentCls.Text = TVItemType.SelectedNode.Value;
            }
            else if (TVItemType.SelectedNode.Parent != null)
            {
                hidParentCls.Text = TVItemType.SelectedNode.Parent.Value;
            }
            // Rebinding starts at page 0 because the new class filter may have fewer pages than
            // the current index.
            gvOrderList.CurrentPageIndex = 0;
            gvOrderList.DataTableBing();
        }

        /// <summary>
        /// 绑定树
        /// </summary>
        private void BindTree()
        {
            // Clearing first keeps repeated calls from duplicating nodes.
            TVItemType.Nodes.Clear();
            // The root has an empty value, so selecting it makes DataBindGridView pass an empty
            // class code.
            TreeNode TopNode = new TreeNode("区域信息", "");
            TopNode.Expanded = true;
            TVItemType.Nodes.Add(TopNode);
            BindTreeByClass(TopNode);
            gvOrderList.CurrentPageIndex = 0;
            gvOrderList.DataTableBing();
        }
        /// <summary>
        /// 绑定树的节点
        /// </summary>
        private void BindTreeByClass(TreeNode TopNode)
        {
            // Each row of the "C" class list becomes one child node. For example, supcust_clsno "
            // 01 " with name "North" shows as "[01]North" with value "01". btnInsert_Click later
            // cuts the name back out after the "]".
            DataTable dtCls = _objSupClsBll.GetLeaguerTypeList("C");
            TreeNode nodeAreaNo;
            foreach (DataRow drTemp in dtCls.Rows)
            {
                nodeAreaNo = new TreeNode();
                nodeAreaNo.Text = "[" + drTemp["supcust_clsno"].ToString().Trim() + "]" + drTemp["supcust_clsname"].ToString();
                nodeAreaNo.Value = drTemp["supcust_clsno"].ToString().Trim();
                nodeAreaNo.Expanded = true;
                TopNode.ChildNodes.Add(nodeAreaNo);
            }
        }
        /// <summary>
        /// lbItem_no单击事件
        /// </summary>
        protected void lbItem_no_Click(object sender, EventArgs e)
        {
            // The sender's text is the customer code, which is passed as item_no to the input page
            // in edit mode (type=3), with the grid's row count and the refresh button's client ID.
            // The dialog is 720 by 520 pixels, and the random filter value makes each dialog URL
            // distinct.
            LinkButton lb = sender as LinkButton;
            string strSize = "var iWidth=720;var iHeight=520;var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;";
            ScriptManager.RegisterStartupScript(Page, this.GetType(), "SHOW", "<script> " + strSize + " window.showModalDialog('" + Settings.Path + "/ProCode/Pur/SupplierInput.aspx?item_no=" + lb.Text.Trim() + "&supFlag=C&type=3&Refreshid=" + btnRefresh.ClientID + "&gvCount=" + gvOrderList.RowCount + "&filter='+Math.random(), window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px; center=yes; scroll=no; resizable=no; status=no');</script>", false);
        }
        /// <summary>
        /// gvOrderList_RowDataBound事件
        /// </summary>
        protected void gvOrderList_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows get the link; header, footer and pager rows are skipped.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The script runs as a javascript: link, which the browser URL-decodes once first,
                // so the values are URL-encoded twice.
                string size = "var iWidth=720;var iHeight=520;var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;\r\n                       " +
                       "window.showModalDialog('" + Settings.Path + "/ProCode/Pur/SupplierInput.aspx?menuId=" + HttpUtility.UrlEncode(HttpUtility.UrlEncode(Request.QueryString["menuId"].ToString())) +
                       "&item_no=" + HttpUtility.UrlEncode(HttpUtility.UrlEncode(((DataRowView)e.Row.DataItem)["supcust_no"].ToString().Trim())) + "&supFlag=C&type=3&Refreshid=" + btnRefresh.ClientID +
                       "&gvCount=" + gvOrderList.RowCount + "&filter='+Math.random(), window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px;title=" + Title + " - 编辑; center=yes; scroll=no; resizable=no; status=no');";
                // The link is wired only when the grid has a supcust_no column. The cell's first
                // control is cast to HyperLink, and that cast throws if it is anything else.
                int index = this.gvOrderList.GetColIndex("supcust_no");
                if (index >= 0)
                {
                    ((HyperLink)e.Row.Cells[index].Controls[0]).NavigateUrl = "javascript:" + size;
                    ((HyperLink)e.Row.Cells[index].Controls[0]).Style.Add("text-decoration", "underline");
                    ((HyperLink)e.Row.Cells[index].Controls[0]).Attributes.Add("onmouseover", "this.style.color='red';");
                    ((HyperLink)e.Row.Cells[index].Controls[0]).Attributes.Add("onmouseout", "this.style.color='black';");
                }
            }
        }

        /// <summary>
        /// 刷新按钮事件
        /// </summary>
        public void btnRefresh_Click(object sender, EventArgs e)
        {
            // Rebinds at the current page index, unlike query and tree selection, which reset to
            // page 0. Its client ID is also what the dialogs receive as Refreshid.
            gvOrderList.DataTableBing();
        }

        /// <summary>
        /// 查询按钮Click事件
        /// </summary>
        protected void btnQuery_Click(object sender, EventArgs e)
        {
            // Hint text or whitespace-only input becomes empty, so the search then applies no
            // keyword filter.
            if (txtItemNo.Text == "关键字可输入编码、名称、助记码进行查询" || txtItemNo.Text.Trim() == "")
            {
                txtItemNo.Text = "";
            }
            txtItemNo.Focus();
            // Reset to the first page because the new keyword may leave fewer pages than the
            // current index.
            gvOrderList.CurrentPageIndex = 0;
            gvOrderList.DataTableBing();
        }

        /// <summary>
        /// 信息列表绑定 解绑模式
        /// </summary>
        protected void gvOrderList_Bind()
        {
            // Order matters. The saved column settings for this menu (type 1, current operator)
            // are applied first, then the grid's paging state is read, queried and written back.
            // The request must carry menuId, otherwise Trim() throws.
            ColumnsSetting.GetSettings(Request["menuId"].Trim(), 1, GVar.OperId, gvOrderList);

            PagingBase pagingModel = ColumnsSetting.GetPagingModel(gvOrderList);

            pagingModel = DataBindGridView(pagingModel);

            ColumnsSetting.SetPagingModel(pagingModel, gvOrderList);
        }

        /// <summary>
        /// 根据条件进行数据绑定
        /// </summary>
        /// <returns></returns>
        public PagingBase DataBindGridView(PagingBase pageModel)
        {
            // Grid binding, print and export all use this method. The caller's paging model
            // decides whether one page or all rows come back; print and export set GeAllData.
            string clsNo = "";

            string branchNo = GVar.LoginBranchNo;

            string tradeType = GVar.TradeType;

            // With no node selected, the class filter stays empty.
            if (TVItemType.SelectedNode != null)
            {
                clsNo = TVItemType.SelectedNode.Value.Trim();
            }

            // The hint is cleared here too because binding also runs from paths that skip
            // btnQuery_Click, such as tree selection and refresh.
            if (txtItemNo.Text.Trim() == "关键字可输入编码、名称、助记码进行查询")
            {
                txtItemNo.Text = "";
            }
            // When the login branch is "0000" and the operator is an area operator, the query uses
            // GVar.CBranchAearNo as the branch and trade type "99" instead of the login values.
            if (branchNo == "0000" && GVar.IsAreaOper)
            {
                branchNo = GVar.CBranchAearNo;
                tradeType = "99";
            }

            string operId = GVar.OperId;

            return _objSupcustBll.GetCustomerList(tradeType, txtItemNo.Text.Trim(), clsNo, branchNo, pageModel, operId);
        }

        /// <summary>
        /// 新增按钮事件
        /// </summary>
        protected void btnInsert_Click(object sender, EventArgs e)
        {
            string regionNo = "";//区域
            string regionName = "";

            if (TVItemType.SelectedNode != null)
            {
                regionNo = TVItemType.SelectedNode.Value.Trim();
                // The region name is the node text after the first "]": "[01]North" gives "North".
                // For the root, IndexOf returns -1, so Substring(0) keeps the whole text and
                // regionNo stays "".
                regionName = TVItemType.SelectedNode.Text.Substring(TVItemType.SelectedNode.Text.IndexOf("]") + 1).Trim();
            }

            string strSize = "var iWidth=720;var iHeight=520;var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;";
            // type=1 opens the input page for a new record with an empty item_no, prefilled with
            // the selected region; menuId is passed through ScriptUrlParam.
            ScriptManager.RegisterStartupScript(Page, this.GetType(), "SHOW", "<script> " + strSize +
                "window.showModalDialog('" + Settings.Path + "/ProCode/Pur/SupplierInput.aspx?menuId="
                + ScriptUrlParam(Request.QueryString["menuId"].ToString()) + "&item_no=&regionNo="
                + regionNo + "&regionName=" + regionName + "&supFlag=C&type=1&Refreshid=" + btnRefresh.ClientID + "&filter='+Math.random(), window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px; title="
                + Title + " - 新增;center=yes; scroll=no; resizable=no; status=no');</script>", false);
        }

        /// <summary>
        /// 复制按钮事件
        /// </summary>
        protected void btnCopy_Click(object sender, EventArgs e)
        {
            // type=2 copies the record whose code is in hidItemN0; the client check CopyCheckC
            // added in Page_Load runs before this postback.
            string strSize = "var iWidth=720;var iHeight=520;var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;";
            ScriptManager.RegisterStartupScript(Page, this.GetType(), "SHOW", "<script> " + strSize + "window.showModalDialog('" + Settings.Path + "/ProCode/Pur/SupplierInput.aspx?menuId=" + ScriptUrlParam(Request.QueryString["menuId"].ToString()) + "&item_no=" + hidItemN0.Text.Trim() + "&supFlag=C&type=2&Refreshid=" + btnRefresh.ClientID + "&filter='+Math.random(), window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px;title=" + Title + " - 复制; center=yes; scroll=no; resizable=no; status=no');</script>", false);
        }
        /// <summary>
        /// 编辑按钮Click事件
        /// </summary>
        protected void btnModify_Click(object sender, EventArgs e)
        {
            // type=3 is the same edit mode used by the row links and lbItem_no_Click, here for the
            // code held in hidItemN0.
            string strSize = "var iWidth=720;var iHeight=520;var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;";
            ScriptManager.RegisterStartupScript(Page, this.GetType(), "SHOW", "<script> " + strSize + "window.showModalDialog('" + Settings.Path + "/ProCode/Pur/SupplierInput.aspx?menuId=" + ScriptUrlParam(Request.QueryString["menuId"].ToString()) + "&item_no=" + hidItemN0.Text.Trim() + "&supFlag=C&type=3&Refreshid=" + btnRefresh.ClientID + "&filter='+Math.random(), window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px; title=" + Title + " - 编辑;center=yes; scroll=no; resizable=no; status=no');</script>", false);
        }

        /// <summary>
        /// 删除按钮Click事件
        /// </summary>
        protected void btnDelete_Click(object sender, EventArgs e)
        {
            // Nothing happens when no row is selected. Otherwise the record is deleted with flag
            // "C" and the selection is cleared so no later action reuses the deleted code. The
            // BLL's AlterMessage is then shown and the grid is rebound at its current page.
            if (!string.IsNullOrEmpty(hidItemN0.Text.Trim()))
            {
                _objSupcustBll.Del(hidItemN0.Text.Trim(), "C");
                hidItemN0.Text = "";
                Alert(_objSupcustBll.AlterMessage, this.Page);
                gvOrderList.DataTableBing();
            }
        }

        /// <summary>
        /// 列选择Click事件
        /// </summary>
        protected void btnSet_Click(object sender, EventArgs e)
        {
            // Uses the same menuId, type 1 and operator that gvOrderList_Bind passes to
            // ColumnsSetting.GetSettings.
            string menuId = Request.QueryString["menuId"].ToString();
            int type = 1;//公共类型
            string oper_id = GVar.OperId;
            //列名设置弹出
            OpenColumnsSettingWindow(menuId, type, oper_id, gvOrderList, this.Page, btnQuery.ClientID, "Customer");
        }

        /// <summary>
        /// 打印
        /// </summary>
        protected void btnPrint_Click(object sender, EventArgs e)
        {
            // An empty grid stops here, before any query is run.
            if (gvOrderList.RowCount == 0)
            {
                Alert("当前列表无数据，不能打印！", this.Page);
                return;
            }

            // When GVar.IsDemo or GVar.IsNoneDog is set, printing goes on only if the system value
            // print_demo_use is "1".
            if (GVar.IsDemo || GVar.IsNoneDog)
            {
                #region 控制演示版或无锁状态下,不能导出功能
                //演示版可以打印操作
                if (!(PubClass.GetSystemValue("print_demo_use") == "1"))
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "commprint", "<script>alert('演示版或无锁状态下,不支持打印功能！');</script>", false);
                    return;
                }
                #endregion
            }
            //定义打印相关类
            CommReport objprint = new CommReport();

            // QueryString lookups ignore case, so "MenuId" finds the same value as "menuId"
            // elsewhere in this page.
            string menuId = Request.QueryString["MenuId"].ToString();

            ReportParameter reportParam99 = new ReportParameter("inoper_id", GVar.OperName);//当前操作人

            ReportParameter reportParam100 = new ReportParameter("print_title", CommonBLL.GetMenuName(menuId).Trim());//报表标题

            ReportParameter reportParam101 = new ReportParameter("searchTime", "");//如果查询时间设置了默认起始日期&结束结束日期

            // The report receives three parameters: the operator name, the menu's name as the
            // title, and an empty searchTime.
            ReportParameter[] reportParam = { reportParam99, reportParam100, reportParam101 };

            PagingBase pagingModel = new PagingBase();
            // Asks DataBindGridView for every matching row, so the printout covers the whole
            // filtered list and not just the visible page.
            pagingModel.GeAllData = true;
            objprint.menuId = menuId;
            objprint.listDf = this.gvOrderList.Columns;
            objprint.rptParam = reportParam;  //传参数到报表中            
            objprint.dtdata = DataBindGridView(pagingModel).ResultDt;

            // The report object is stored under the session key pintQryData, which GetPrintObj
            // reads back; the client Print() function is registered right after.
            Session["pintQryData"] = objprint;
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "onrptprint", "<script>Print();</script>", false);
        }
        #region 导出
        /// <summary>
        /// 导出事件
        /// </summary>
        protected void btnExport_Click(object sender, EventArgs e)
        {
            #region 跳过导出模版设置，暂时解决通讯、酒店版用户不能使用导出模板文件功能的问题
            // The same diabled_export flag that disables the button in Page_Load is checked again
            // on the server.
            if (PubClass.GetSystemValue("diabled_export", "0").Equals("1"))
            {
                Alert("您的系统暂不支持导出功能！", this.Page);
                return;
            }
            #endregion

            if (gvOrderList.RowCount == 0)
            {
                Alert("当前列表无数据，不能导出！", this.Page);
                return;
            }

            // Same gate as printing, including the print_demo_use exception, with an
            // export-specific message.
            if (GVar.IsDemo || GVar.IsNoneDog)
            {
                #region 控制演示版或无锁状态下,不能导出功能
                //演示版可以打印操作
                if (!(PubClass.GetSystemValue("print_demo_use") == "1"))
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "commprint", "<script>alert('演示版或无锁状态下,不支持导出功能！');</script>", false);
                    return;
                }
                #endregion
            }
            #region 常规导出方法

            CommReport objprint = new CommReport();

            PagingBase pagingModel = new PagingBase();

            string menuId = Request.QueryString["MenuId"].ToString();


            ReportParameter reportParam99 = new ReportParameter("inoper_id", GVar.OperName);//当前操作人
            ReportParameter reportParam100 = new ReportParameter("print_title", CommonBLL.GetMenuName(menuId).Trim());//报表标题
            ReportParameter reportParam101 = new ReportParameter("searchTime", "");//结束日期

            ReportParameter[] reportParam = { reportParam99, reportParam100, reportParam101 };

            // All rows are requested, so the file holds the whole filtered list under the current
            // tree and keyword filters.
            pagingModel.GeAllData = true;
            objprint.menuId = menuId;
            objprint.listDf = this.gvOrderList.Columns;
            objprint.rptParam = reportParam;  //传参数到报表中            
            objprint.dtdata = DataBindGridView(pagingModel).ResultDt;

            // Index 1 is the print_title parameter, so this is the menu name, which becomes the
            // file name prefix.
            string titleName = objprint.rptParam[1].Values[0];  //Menu的URL

            // The name is the title, then the current time in yyyy-MM-dd_HHmmss form, then ".xls";
            // the time stamp keeps repeated exports from overwriting each other.
            string fileName = titleName + (System.DateTime.Now.ToString("yyyy-MM-dd_HHmmss") + ".xls");

            // After dtFormat, the table's columns match the grid's visible columns in order and
            // header text, and every value is a string.
            objprint.dtdata = dtFormat(objprint.dtdata, objprint.listDf);
            string filePath = Path.Combine(GenerateExportDir(), fileName);
            // The file is written at the physical path, while the client Export() function
            // receives the path relative to the site root.
            string returnPath = @"ExportFiles/" + fileName;

            ExcelHelper.GenerateExcel(objprint.dtdata, filePath);

            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "onrptexport", "<script>Export('" + returnPath + "');</script>", false);
            #endregion

        }

        /// <summary>
        /// 导出时exportFiles文件夹不存在，自动生成
        /// </summary>
        public virtual string GenerateExportDir()
        {
            // ~/ExportFiles is created on first use with a Modify rule for IIS_IUSRS. An existing
            // folder is returned as it is, so its access rules are left alone. The method is
            // virtual, so a derived page can choose another folder.
            string folder = HttpContext.Current.Server.MapPath("~/ExportFiles");
            if (!Directory.Exists(folder))
            {
                DirectoryInfo dirInfo = Directory.CreateDirectory(folder);
                DirectorySecurity dirSecurity = new DirectorySecurity();
                dirSecurity.AddAccessRule(new FileSystemAccessRule("IIS_IUSRS", FileSystemRights.Modify, InheritanceFlags.ContainerInherit, PropagationFlags.InheritOnly, AccessControlType.Allow));
                dirInfo.SetAccessControl(dirSecurity);
            }
            return folder;
        }

        /// <summary>
        /// 格式化待导出的数据集
        /// </summary>
        /// <param name="targetDt">待导出的数据集</param>
        /// <param name="formatCols">数据集字段的格式化列表</param>
        /// <returns>格式话后的数据集</returns>
        private DataTable dtFormat(DataTable targetDt, DataControlFieldCollection formatCols)
        {
            List<string> colNames = new List<string>();
            // Holds the header texts of visible grid fields that matched a data column; any column
            // not listed here is dropped later.
            List<string> visibleColNames = new List<string>();
            // The next ordinal to assign, so matched columns line up in the same order as the
            // grid's fields.
            int index = 0;
            foreach (DataControlField item in formatCols)
            {
                // A bound field whose DataField exists is moved to the next ordinal and renamed to
                // its header text. With grid fields supcust_no (header "Code") then supcust_name
                // (header "Name"), they become ordinals 0 and 1 named "Code" and "Name". A hidden
                // field's column is removed at once.
                if (item is BoundFieldEx && targetDt.Columns.IndexOf(((BoundFieldEx)item).DataField) != -1)
                {
                    //如果是BoundField物理列，则依次放置在前面
                    targetDt.Columns[((BoundFieldEx)item).DataField].SetOrdinal(index++);
                    //替换为标题，以便于后面手动设置的列名称只显示最后标签头字符
                    targetDt.Columns[((BoundFieldEx)item).DataField].ColumnName = ((BoundFieldEx)item).HeaderText;
                    visibleColNames.Add(((BoundFieldEx)item).HeaderText);
                    if (!((BoundFieldEx)item).Visible)
                    {
                        targetDt.Columns.Remove(((BoundFieldEx)item).HeaderText);
                        visibleColNames.Remove(((BoundFieldEx)item).HeaderText);
                    }
                }
                else if (item is HyperLinkFieldEx && targetDt.Columns.IndexOf(((HyperLinkFieldEx)item).DataTextField) != -1)
                {
                    //如果是HyperLink物理列，则依次放置在前面
                    targetDt.Columns[((HyperLinkFieldEx)item).DataTextField].SetOrdinal(index++);
                    //替换为标题，以便于后面手动设置的列名称只显示最后标签头字符
                    targetDt.Columns[((HyperLinkFieldEx)item).DataTextField].ColumnName = ((HyperLinkFieldEx)item).HeaderText;
                    visibleColNames.Add(((HyperLinkFieldEx)item).HeaderText);
                    if (!((HyperLinkFieldEx)item).Visible)
                    {
                        targetDt.Columns.Remove(((HyperLinkFieldEx)item).HeaderText);
                        visibleColNames.Remove(((HyperLinkFieldEx)item).HeaderText);
                    }
                }
                else if (item is TemplateFieldEx && ((TemplateFieldEx)item).ColFlag == 1)
                {
                    //如果是行号设置列
                    visibleColNames.Add(((TemplateFieldEx)item).HeaderText);
                    targetDt.Columns.Add("行号").SetOrdinal(index++);//放置在第一列
                    //截止行号设置列的见隐藏
                    if (!item.Visible)
                    {
                        targetDt.Columns.Remove(((TemplateFieldEx)item).ColName);
                        visibleColNames.Remove(((TemplateFieldEx)item).HeaderText);
                    }
                }
            }
            //将隐藏字段移除
            DataColumn[] myArray = new DataColumn[targetDt.Columns.Count];
            // Columns are copied to an array first because removing items from Columns while
            // enumerating it would throw.
            targetDt.Columns.CopyTo(myArray, 0);
            foreach (DataColumn item in myArray)
            {
                // Every column left unmatched by a visible field is dropped, except the row-number
                // column.
                if (visibleColNames.IndexOf(item.ColumnName) == -1 && item.ColumnName != "行号")
                {
                    targetDt.Columns.Remove(item.ColumnName);
                }
            }

            //以上判断先重排数据列的顺序：如型号、规格
            //到此，数据集的列已经按照网格显示的格式进行了重排，并且去掉了隐藏列
            //以下循环添加全局格式化处理后的值到新的数据集中，并保留离散列的原有值，没有格式化的值取原值填充

            DataTable ftDt = targetDt.Clone();
            ftDt.Clear();
            //先对新数据集的列的类型设置为string，否则格式化后为赋值为的错误
            foreach (DataColumn item in ftDt.Columns)
            {
                item.DataType = typeof(string);
            }
            int rowIndex = 1;

            foreach (DataRow row in targetDt.Rows)
            {
                DataRow newRow = ftDt.NewRow();
                // Values are copied by position and converted to string by the string-typed
                // columns.
                newRow.ItemArray = row.ItemArray;//行数据复制
                // Column 0 gets the 1-based row number, so rows become 1, 2, 3 and so on; this
                // relies on the row-number column sitting at ordinal 0.
                newRow[0] = rowIndex++;//第一列的行号
                foreach (DataControlField field in formatCols)
                {
                    // Fields whose header text is no longer a column, because they were hidden or
                    // unmatched, are skipped.
                    if (!targetDt.Columns.Contains(field.HeaderText)) continue;
                    //BoundFieldEx::EnableGlobalFormat全局格式化
                    if (field is BoundFieldEx && ((BoundFieldEx)field).GlobalFormat != GlobalFormatType.NoFormat && !string.IsNullOrEmpty(row[field.HeaderText].ToString()))
                    {
                        newRow[((BoundFieldEx)field).HeaderText] = formatter(row[((BoundFieldEx)field).HeaderText].ToString(), ((BoundFieldEx)field).GlobalFormat, ((BoundFieldEx)field).GlobalFormatString);
                    }
                    else if (field is HyperLinkFieldEx && ((HyperLinkFieldEx)field).GlobalFormat != GlobalFormatType.NoFormat && !string.IsNullOrEmpty(row[field.HeaderText].ToString()))
                    {
                        //全局格式化
                        newRow[((HyperLinkFieldEx)field).HeaderText] = formatter(row[((HyperLinkFieldEx)field).HeaderText].ToString(), ((HyperLinkFieldEx)field).GlobalFormat, ((HyperLinkFieldEx)field).GlobalFormatString);
                    }
                    else if (field is TemplateFieldEx && ((TemplateFieldEx)field).GlobalFormat != GlobalFormatType.NoFormat && !string.IsNullOrEmpty(row[field.HeaderText].ToString()))
                    {
                        //全局格式化
                        newRow[((TemplateFieldEx)field).HeaderText] = formatter(row[((TemplateFieldEx)field).HeaderText].ToString(), ((TemplateFieldEx)field).GlobalFormat, ((TemplateFieldEx)field).GlobalFormatString);
                    }
                }
                ftDt.Rows.Add(newRow);
            }
            //提交数据集的更改
            targetDt.AcceptChanges();
            ftDt.AcceptChanges();
            return ftDt;
        }

        /// <summary>
        /// 格式化
        /// </summary>
        /// <param name="value">值</param>
        /// <param name="type">类型</param>
        /// <param name="formatStr">格式化字符串</param>
        /// <returns>格式化后的值</returns>
        private string formatter(string value, GlobalFormatType type, string formatStr)
        {
            // Any format type not listed in the switch returns the value unchanged.
            string val = value;
            switch (type)
            {
                case GlobalFormatType.DateStampFormat:
                    // DateTime.Parse uses the current culture; text it cannot parse throws, which
                    // ends the export.
                    DateTime dt = DateTime.Parse(value);
                    val = dt.ToString(formatStr);
                    // In a custom format, "/" stands for the culture's date separator, so any
                    // hyphens it produces are turned back into slashes for this exact format.
                    if (formatStr.Trim() == "yyyy/MM/dd")
                    {
                        val = val.Replace("-", "/");
                    }
                    break;
                case GlobalFormatType.DatetimeFormat:
                    val = DateTime.Parse(value).ToString(formatStr);
                    break;
                case GlobalFormatType.IntFormat:
                case GlobalFormatType.MoneyFormat:
                case GlobalFormatType.NumberFormat:
                case GlobalFormatType.Rate2Format:
                case GlobalFormatType.Rate4Format:
                    //将数据行的值从string类型转换为decimal，参数格式化
                    val = Decimal.Parse(value).ToString(formatStr);
                    break;
            }
            return val;
        }
        #endregion
        #region 修改为ajax获取打印对象并渲染展示界面的代码
        /// <summary>
        /// 获取ajax请求的报表对象
        /// </summary>
        /// <returns>报表对象json</returns>
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static object GetPrintObj()
        {
            // This static page method runs with session access for client script. It returns null
            // when btnPrint_Click has stored nothing or the stored table is null, and otherwise
            // returns the rows as JSON through ToJson.
            CommReport report = HttpContext.Current.Session["pintQryData"] as CommReport;
            if (report == null || report.dtdata == null)
            {
                return null;
            }
            return report.dtdata.ToJson();
        }
        #endregion
    }
}
