/*
 * Backs a membership list page: a tree of membership levels and a keyword box choose which members
 * fill a paged grid, and buttons open an add or edit dialog, delete a card, print, or export to
 * Excel. DataBindGridView is the single query path. The grid rebinds, tree clicks, searches,
 * printing and exporting all reach it, and it picks a business-layer query from the selected tree
 * node and the strQurey flag. State that must survive postbacks, such as the menu ID, the area
 * setting and the search flag, is kept in ViewState. Print data goes into Session so that the
 * static GetPrintObj web method can hand it to the browser script after btnPrint_Click has run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using EVMETOR.Common;
using EVMETOR.WebControl;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;
using System.Security.AccessControl;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ESHOP5.Application;
using EVMETOR.ESHOP5.Common;
using Microsoft.Reporting.WebForms;

public partial class ProCode_Vip_VipInfo : BasePage
{
    #region 属性或属性方法
    // 定义全局变量--树型菜单的BLL
    private RMVipTypeBll _objVipTypeBll = new RMVipTypeBll();
    /// <summary>
    /// Business object for member records; it serves the list queries, the delete check and the
    /// delete itself.
    /// </summary>
    private RMVipInfoBll _objVipInfoBll = new RMVipInfoBll();
    private BDBaseCodeBll _objBasecode = new BDBaseCodeBll();

    // 打印数据
    private static object PrintObj
    {
        // The property is static so the static GetPrintObj web method can use it, which is why it
        // goes through HttpContext.Current rather than the page's own Session.
        get { return HttpContext.Current.Session["VipInfoPrintObj"]; }
        set { HttpContext.Current.Session["VipInfoPrintObj"] = value; }
    }

    // 菜单ID
    public string MenuID
    {
        get
        {
            // MenuID is only written on the first load and only when the query string carries
            // menuId, so it is empty whenever that parameter was absent.
            if (ViewState["MenuID"] == null)
            {
                return string.Empty;
            }
            return ViewState["MenuID"].ToString();
        }
    }
    // 根据管理地区查看会员
    public string VipManageByArea
    {
        get
        {
            if (ViewState["vip_manage_by_area"] == null)
            {
                // Falls back to "0" only if Page_Load never stored the system setting.
                return "0";
            }
            return ViewState["vip_manage_by_area"].ToString();
        }
    }

    private String strQurey // 为带参数的查询提供一个标记
    {
        // "1" means a keyword search is active; "0" or empty means the list follows the tree
        // selection alone. Picking a tree node clears it.
        get { return ViewState["strQurey"] == null ? string.Empty : ViewState["strQurey"].ToString(); }
        set { ViewState["strQurey"] = value; }
    }
    public string Url
    {
        // Placeholders are {0} menu ID, {1} sheet state as a number, {2} extra query pairs and {3}
        // grid row count. For example, menu "12", urlParam "&card_id=A1" and 5 rows produce
        // 'VipInfoInput.aspx?menuId=12&gvCount=5&type=<state>&card_id=A1&filter='+Math.random().
        // The random suffix makes each dialog URL unique.
        get { return @"'VipInfoInput.aspx?menuId={0}&gvCount={3}&type={1}{2}&filter='+Math.random()"; }
    }
    public string UrlParam
    {
        // The iHeight and iWidth it uses are JavaScript variables declared by the PageSize script,
        // so PageSize must be emitted before this string in the same script.
        get { return @" 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px; center=yes; scroll=no; resizable=no; status=no;title={0}'"; }
    }
    public string PageSize
    {
        get
        {
            // Centres a 790×500 dialog on the available screen area, leaving 30px for height and
            // 10px for width.
            return @"var iWidth=790;var iHeight=500;var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;";
        }
    }
    #endregion

    //翻页时的页索引
    private static int index = 0;

    #region 页面加载

    protected void Page_Load(object sender, EventArgs e)
    {
        // Grey text marks the box as still showing its prompt; btnQuery_Click compares against
        // this same literal to tell a prompt from a real keyword.
        if (txtCardID.Text == "关键字可输入会员ID、会员卡号、姓名、身份证号、联系电话、发卡门店进行查询")
        {
            txtCardID.ForeColor = System.Drawing.Color.Silver;
        }
        else
        {
            txtCardID.ForeColor = System.Drawing.Color.Black;
        }
        // The one-time setup below runs only on the first request; after that, ViewState carries
        // the menu ID and the area flag.
        if (!IsPostBack)
        {
            if (Request.QueryString["menuId"] != null)
            {
                ViewState["MenuID"] = Request.QueryString["menuId"];
            }
            ViewState["vip_manage_by_area"] = PubClass.GetSystemValue("vip_manage_by_area", "0");
            // Pressing Enter in the keyword box clicks the query button instead of submitting the
            // form directly.
            txtCardID.Attributes.Add("onkeydown", "if(event.keyCode==13) { document.all." + this.btnQuery.ClientID + ".click();return false; }");
            // Delete and modify first run client checks on the hidden selected card ID and cancel
            // the postback when those return false.
            btnDelete.Attributes.Add("onclick", "if(!RunCheck($('#" + hidCardID.ClientID + "').val())) return false;");
            btnModify.Attributes.Add("onclick", "if(!ModifyCheck($('#" + hidCardID.ClientID + "').val())) return false;");
            chkCardType.Checked = true;
            // Builds the level tree under a root node; selecting that root later gives an empty
            // value, which means all levels.
            BindTree("所有等级");
            if (PubClass.GetSystemValue("diabled_export", "0").Equals("1"))
            {
                btnExport.Disabled = true;
            }
        }
        // A postback whose event argument is "Load" rebinds the grid with the current filters.
        string strEvent = Request.Params.Get(postEventArgumentID);
        if (strEvent == "Load")
        {
            ExecFunc();
        }
        // These layout scripts are registered on every request, postbacks included.
        RegisterJs2("divHegith", @"SetDivHegith(2, '', 'divQuery');SetDivTreeHeightIn5();", this.Page);
        RegisterJs2("", @"SetHeader('div_RootHeader','ctl00_MPContent_gvVipInfoList', 'SheetDetailDiv')", this.Page);
    }

    private void ExecFunc()
    {
        gvVipInfoList.DataTableBing();
    }

    /// <summary>
    /// 会员等级树型菜单选择
    /// </summary>
    protected void TVVip_Type_SelectedNodeChanged(object sender, EventArgs e)
    {
        hidCardID.Text = "";
        strQurey = string.Empty;
        // When the selected node has child nodes, its own value becomes the level; otherwise its
        // parent's value is used.
        if (TVVipType.SelectedNode.ChildNodes != null) // 一级结点
        {
            hidVipType.Text = TVVipType.SelectedNode.Value;
        }
        else if ((TVVipType.SelectedNode.Parent != null)) // 二级结点
        {
            hidVipType.Text = TVVipType.SelectedNode.Parent.Value;
        }
        // Returns to the first page so the new filter never starts on a page number beyond its
        // results.
        gvVipInfoList.CurrentPageIndex = 0;
        gvVipInfoList.DataTableBing();
    }

    /// <summary>
    /// 绑定树型结构菜单
    /// </summary>
    private void BindTree(string ddlValue)
    {
        TVVipType.Nodes.Clear();

        // The root's value is the empty string. DataBindGridView treats an empty node value as "no
        // level filter" and calls SelectAll.
        TreeNode root = new TreeNode(ddlValue, "");
        root.Expanded = true;
        TVVipType.Nodes.Add(root);

        string vipManageByArea = this.VipManageByArea;
        bool isAreaLogin = GVar.IsAreaOper;
        string areaNo = GVar.CBranchAearNo;
        // Level rows are limited by login branch and, depending on the area setting and operator,
        // by area.
        DataTable dt = _objVipTypeBll.Select(GVar.LoginBranchNo, vipManageByArea, isAreaLogin, areaNo);

        TreeNode tn;
        foreach (DataRow dr in dt.Rows)
        {
            tn = new TreeNode();
            // A row with type_id "01" and type_name "Gold" becomes a node shown as "[01]Gold" with
            // value "01".
            tn.Text = "[" + dr["type_id"].ToString().Trim() + "]" + dr["type_name"].ToString();
            tn.Value = dr["type_id"].ToString().Trim();
            tn.Expanded = false;
            root.ChildNodes.Add(tn);
        }
    }

    #endregion
    #region 绑定GridView
    /// <summary>
    /// 绑定gridview
    /// </summary>
    protected void gvVipInfoList_Bind()
    {
        //首先获取列选择方法
        ColumnsSetting.GetSettings(Request["menuId"].Trim(), 1, GVar.OperId, gvVipInfoList); 
        //获取通用分页方法 
        PagingBase pageModel = ColumnsSetting.GetPagingModel(gvVipInfoList);
        // The filled page model is written back to the grid, then a copy of the rows is kept in
        // Session["VipInfo"]. Copy() detaches it from the table the grid uses.
        pageModel = DataBindGridView(pageModel);
        ColumnsSetting.SetPagingModel(pageModel, gvVipInfoList);

        DataTable m_dtTrade = pageModel.ResultDt.Copy();
        Session["VipInfo"] = null;
        Session["VipInfo"] = m_dtTrade;
    }

    /// <summary>
    /// 绑定具体Gridview数据方法
    /// </summary>
    /// <param name="pageModel"></param>
    /// <returns></returns>
    public PagingBase DataBindGridView(PagingBase pageModel)
    {
        // An empty value when nothing is selected, or when the root is selected, both lead to the
        // unfiltered branch below.
        string hidNode = "";
        if (TVVipType.SelectedNode != null)
        {
            hidNode = TVVipType.SelectedNode.Value.Trim(); // 树型结点[自定义查询]值
        }
        string vipManageByArea = this.VipManageByArea;
        bool isAreaLogin = GVar.IsAreaOper;
        string areaNo = GVar.CBranchAearNo; // 所属地区
        bool isPreciseMatch = false;
        isPreciseMatch = this.chkPreciseMatch.Checked; // 精准查询

        //查询参数
        Dictionary<string, string> parames = new Dictionary<string, string>
        {
            {"loginBranchNo", GVar.LoginBranchNo},
            {"isVipOnly",GVar.IsVipOnly},
            {"vipManageByArea", vipManageByArea},
            {"isAreaLogin", isAreaLogin.ToString()},
            {"areaNo", areaNo},
            {"currentBranchTradeType", GVar.TradeType},// 当前门店交易类型
            {"oper_id", GVar.OperId},
            {"sale_flag", GVar.Sale_flag.ToString()}, // 是否专柜
            {"sale_id", GVar.Sale_id}, // 专柜号
            {"isPreciseMatch", isPreciseMatch.ToString()},//精准匹配
        };

        // A keyword search takes priority over the tree. Its level filter is applied only when
        // chkCardType is checked; unchecked, it searches every level.
        if (strQurey == "1") // 查询
        {
            string cardID = txtCardID.Text.Trim();
            parames.Add("cardID", cardID);
            if (!this.chkCardType.Checked)
            {
                // Each branch hands results back through pageModel, which the callers read as
                // ResultDt.
                _objVipInfoBll.SelectQurey(pageModel, parames);
            }
            else
            {
                parames.Add("cardType", hidNode);
                _objVipInfoBll.SelectQurey(pageModel, parames);
            }
        }
        else if (hidNode == "")
        {
            _objVipInfoBll.SelectAll(pageModel, parames);
        }
        else
        {
            parames.Add("cardType", hidNode);
            // A chosen level without a keyword search takes the level-only query.
            _objVipInfoBll.TVSelect(pageModel, parames);
        }

        return pageModel;
    }

    #endregion

    #region 按钮事件

    /// <summary>
    /// 插入按钮
    /// </summary>
    protected void btnInsert_Click(object sender, EventArgs e)
    {
        string typeNo = "";
        if (TVVipType.SelectedNode != null)
        {
            // The selected level is passed to the add dialog so the new member can start with that
            // level.
            typeNo = TVVipType.SelectedNode.Value.Trim(); // 树型结点[自定义查询]值
        }
        string urlParam = string.Format("&card_id={0}&type_no={1}", hidCardID.Text.Trim(), typeNo);
        string url = string.Format(this.Url, MenuID, Convert.ToInt16(SheetState.Insert), urlParam, gvVipInfoList.RowCount);
        string paramter = string.Format(this.UrlParam, "新增");
        string script = this.PageSize;
        // The script is emitted after the partial postback; the PageSize variables come first
        // because the dialog options string refers to them.
        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOW", string.Format(@"<script>{0}window.showModalDialog({1}, window, {2});</script>", script, url, paramter), false);
    }

    /// <summary>
    /// 刷新按钮
    /// </summary>
    protected void btnRefresh_Click(object sender, EventArgs e)
    {
        gvVipInfoList.DataTableBing();
    }

    /// <summary>
    /// 修改按钮
    /// </summary>
    protected void btnModify_Click(object sender, EventArgs e)
    {
        // hidCardID holds the row selected in the browser; the client ModifyCheck added in
        // Page_Load stops the postback when it is unsuitable.
        string urlParam = string.Format("&card_id={0}", hidCardID.Text.Trim());
        string url = string.Format(this.Url, MenuID, Convert.ToInt16(SheetState.Modify), urlParam, gvVipInfoList.RowCount);
        string paramter = string.Format(this.UrlParam, "修改");
        string script = this.PageSize;
        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOW", string.Format(@"<script>{0}window.showModalDialog({1}, window, {2});</script>",
            script, url, paramter), false);
    }

    /// <summary>
    /// 删除按钮
    /// </summary>
    protected void btnDelete_Click(object sender, EventArgs e)
    {
        string cardID = this.hidCardID.Text.Trim();
        // With no selected card nothing happens and no message is shown.
        if (!string.IsNullOrEmpty(cardID))
        {
            // Cards with business already recorded are refused before any delete is tried.
            if (!_objVipInfoBll.CanDelete(cardID))
            {
                Alert(string.Format("会员卡[{0}]已有业务发生，不能删除!", cardID), this.Page);
                return;
            }
            int cn = _objVipInfoBll.Delete(cardID); // 删除会员
            // Only a positive affected-row count counts as success. The selection is then cleared
            // and the grid goes back to page 1, because the deleted row may have been the last one
            // on the current page.
            if (cn > 0)
            {
                hidCardID.Text = "";
                gvVipInfoList.CurrentPageIndex = 0;
                gvVipInfoList.DataTableBing();
                Alert("删除成功!", this.Page);
            }
            else
            {
                Alert("删除失败!", this.Page);
            }
        }
    }
    #endregion

    #region gvVipInfoList事件
    /// <summary>
    /// 绑定事件，用于处理gvVipInfoList
    /// </summary>
    protected void gvVipInfoList_RowDataBound(Object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // GetColIndex gives a negative value when the column is missing from the current
            // column settings, and the link setup is then skipped.
            int i = gvVipInfoList.GetColIndex("card_id");
            if (i >= 0)
            {
                // The card ID column is expected to render a HyperLink as its first control; its
                // text is the key for the edit dialog.
                string cardID = ((HyperLink)e.Row.Cells[i].Controls[0]).Text.Trim();
                string urlParam = string.Format("&card_id={0}", cardID);
                string url = string.Format(this.Url, MenuID, Convert.ToInt16(SheetState.Modify), urlParam, gvVipInfoList.RowCount);
                string paramter = string.Format(this.UrlParam, "修改");
                string script = this.PageSize;
                string dialog = string.Format(@"{0}window.showModalDialog({1}, window, {2});", script, url, paramter);
                ((HyperLink)e.Row.Cells[i].Controls[0]).NavigateUrl = "javascript:" + dialog;
                ((HyperLink)e.Row.Cells[i].Controls[0]).Style.Add("TEXT-DECORATION", "underline");
                ((HyperLink)e.Row.Cells[i].Controls[0]).Attributes.Add("onmouseover", "this.style.color='red';");
                ((HyperLink)e.Row.Cells[i].Controls[0]).Attributes.Add("onmouseout", "this.style.color='black';");

                urlParam = string.Format("&card_id={0}", cardID);
                url = string.Format(this.Url, MenuID, Convert.ToInt16(SheetState.Modify), urlParam, gvVipInfoList.RowCount);
                paramter = string.Format(this.UrlParam, "修改");
                script = this.PageSize;
                dialog = string.Format(@"{0}window.showModalDialog({1}, window, {2});", script, url, paramter);
                // The card number link opens the same modify dialog keyed by card_id, and it is
                // set up only when the card_id column is present.
                int j = gvVipInfoList.GetColIndex("card_no");
                if (j >= 0)
                {
                    ((HyperLink)e.Row.Cells[j].Controls[0]).NavigateUrl = "javascript:" + dialog;
                    ((HyperLink)e.Row.Cells[j].Controls[0]).Style.Add("TEXT-DECORATION", "underline");
                    ((HyperLink)e.Row.Cells[j].Controls[0]).Attributes.Add("onmouseover", "this.style.color='red';");
                    ((HyperLink)e.Row.Cells[j].Controls[0]).Attributes.Add("onmouseout", "this.style.color='black';");
                }
            }
            int m = gvVipInfoList.GetColIndex("memo");
            if (m >= 0)
            {
                string value = e.Row.Cells[m].Text;
                // Long memos are cut for display: a 15-character memo shows its first 10
                // characters followed by "...".
                if (value.Length > 10)
                {
                    e.Row.Cells[m].Text = value.Substring(0, 10) + "...";
                }
            }
        }
    }
    #endregion
    #region 打印 导出

    protected void btnPrint_Click(object sender, EventArgs e)
    {
        // RowCount is checked against the grid as last bound, not by running a new query.
        if (gvVipInfoList.RowCount == 0)
        {
            Alert("当前列表无数据，不能打印！", this.Page);
            return;
        }
        // In demo or no-dongle mode, printing is allowed only when the print_demo_use setting is
        // "1".
        if (GVar.IsDemo || GVar.IsNoneDog)
        {
            if (PubClass.GetSystemValue("print_demo_use") != "1")
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "commprint", @"<script>alert('演示版或无锁状态下,不支持打印功能！');</script>", false);
                return;
            }
        }
        //绑定打印数据
        CommReport commReport = new CommReport();
        string menuId = this.MenuID;
        ReportParameter inoper_id = new ReportParameter("inoper_id", GVar.OperName);
        ReportParameter print_title = new ReportParameter("print_title", CommonBLL.GetMenuName(menuId).Trim());
        ReportParameter searchTime = new ReportParameter("searchTime", "");
        ReportParameter[] paramArray = new ReportParameter[] { inoper_id, print_title, searchTime };
        PagingBase objpaging = new PagingBase();
        objpaging.GeAllData = true;//获取全部数据
        commReport.menuId = menuId;
        commReport.listDf = this.gvVipInfoList.Columns;
        commReport.rptParam = paramArray;
        // Uses the current filters but a fresh PagingBase, so every matching row is printed, not
        // just the visible page.
        commReport.dtdata = DataBindGridView(objpaging).ResultDt;
        Session["pintQryData"] = commReport;
        // The JSON is what GetPrintObj returns when the client Print() script calls back after
        // this postback.
        PrintObj = commReport.dtdata.ToJson();
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "onrptprint", @"<script>Print();</script>", false);
    }

    /// <summary>
    /// 打印输出
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static object GetPrintObj()
    {
        // Returns null until btnPrint_Click has stored data in this session. After that it returns
        // the latest print, even when later searches have changed the grid.
        return PrintObj;
    }

    protected void btnExport_Click(object sender, EventArgs e)
    {
        // The setting is checked again here, not just by disabling the button in Page_Load,
        // because the click handler can still be reached.
        if (PubClass.GetSystemValue("diabled_export", "0").Equals("1"))
        {
            Alert("您的系统暂不支持导出功能！", this.Page);
            return;
        }

        if (gvVipInfoList.RowCount == 0)
        {
            Alert("当前列表无数据，不能导出！", this.Page);
            return;
        }
        if (GVar.IsDemo || GVar.IsNoneDog)
        {
            if (PubClass.GetSystemValue("print_demo_use") != "1")
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "commprint", @"<script>alert('演示版或无锁状态下,不支持导出功能！');</script>", false);
                return;
            }
        }

        CommReport commReport = new CommReport();
        PagingBase objpaging = new PagingBase();
        // Reads "MenuId" straight from the query string rather than from the MenuID property.
        string menuID = Request.QueryString["MenuId"].ToString();
        ReportParameter inoper_id = new ReportParameter("inoper_id", GVar.OperName);
        ReportParameter print_title = new ReportParameter("print_title", CommonBLL.GetMenuName(menuID).Trim());
        ReportParameter searchTime = new ReportParameter("searchTime", "");
        ReportParameter[] paramArray = new ReportParameter[] { inoper_id, print_title, searchTime };
        objpaging.GeAllData = true;//获取全部数据
        commReport.menuId = menuID;
        commReport.listDf = this.gvVipInfoList.Columns;
        commReport.rptParam = paramArray;
        commReport.dtdata = DataBindGridView(objpaging).ResultDt;

        Dictionary<string, string> formatColumns = new Dictionary<string, string>();
        // Maps each grid field's SortExpression to its header text. Two fields with the same
        // SortExpression make Dictionary.Add throw.
        foreach (DataControlField column in gvVipInfoList.Columns)
        {
            formatColumns.Add(column.SortExpression, column.HeaderText);
        }
        //对datasource进行处理
        DataTable dtResult = commReport.dtdata.Clone();//（结构&列类型）
        // Enumerates a cloned schema because columns are removed from commReport.dtdata in the
        // loop, and removing from the collection being enumerated would throw.
        foreach (DataColumn dc in dtResult.Columns)
        {
            if (!formatColumns.ContainsKey(dc.ColumnName))
            {
                // Data columns with no matching grid field are dropped; matching ones are renamed
                // to their header so the Excel sheet shows display titles.
                commReport.dtdata.Columns.Remove(dc.ColumnName);
            }
            else
            {
                commReport.dtdata.Columns[dc.ColumnName].ColumnName = formatColumns[dc.ColumnName];
            }
        }

        // rptParam[1] is the print_title parameter, so the menu name becomes the file title.
        this.export(commReport.dtdata, commReport.rptParam[1].Values[0]);
    }

    private void export(System.Data.DataTable data, string title)
    {
        DataTable rptData = data;
        int exportRowCount = rptData.Rows.Count;

        //导出excel配置模式:拆分行数|行数上限
        int? zipRowCount = null, maxRowCount = null;
        // The setting has the form "split|max". "50000|200000" splits files every 50000 rows and
        // refuses more than 200000. "50000" alone sets only the split. Any other number of parts
        // leaves both unset.
        string setting = CommonBLL.GetSystemValue("export_setting");
        if (!string.IsNullOrEmpty(setting))
        {
            string[] filters = setting.Split('|');
            if (filters.Length == 1)
            {
                zipRowCount = SIString.TryInt(filters[0]);
            }
            else if (filters.Length == 2)
            {
                zipRowCount = SIString.TryInt(filters[0]);
                maxRowCount = SIString.TryInt(filters[1]);
            }
        }
        else
        {
            //为兼容没有写约定配置项的客户，设定拆分行数、拦截行数上限默认值
            zipRowCount = 100000;
            maxRowCount = 300000;
        }
        // With no upper limit set, any row count is exported.
        if (maxRowCount != null && exportRowCount > maxRowCount && maxRowCount != null)
        {
            Alert("当前导出数据量过大，请联系管理！",Page);
            return;
        }
        
        string fileName = createFileName(title, true);
        //返回压缩包文件路径
        string generateDir = generateExportDir();
        string filePath = System.IO.Path.Combine(generateDir,fileName);
        string returnFilePath = filePath;
        //按拆分行数导出文件
        ExcelHelper.GenerateExcelXLSXZip(rptData, filePath,zipRowCount, ref returnFilePath);
        //重新指向.zip文件地址
        returnFilePath = getClientExportFilePath(returnFilePath.Substring(returnFilePath.LastIndexOf(System.IO.Path.DirectorySeparatorChar)+1));

        // The client Export script receives a relative path such as "ExportFiles/Title_….xlsx" or
        // the zip name.
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "onrptexport", @"<script>Export('" + returnFilePath + "');</script>", false);
    }

    private string generateExportDir()
    {
        // The folder is created only once. When it is created, IIS_IUSRS gets Modify access with
        // ContainerInherit and InheritOnly, so the rule applies to subfolders and not to the
        // folder itself.
        string exportDir = HttpContext.Current.Server.MapPath(@"~/ExportFiles");
        if (!System.IO.Directory.Exists(exportDir))
        {
            System.IO.DirectoryInfo di = System.IO.Directory.CreateDirectory(exportDir);

            DirectorySecurity ds = new DirectorySecurity();
            ds.AddAccessRule(new FileSystemAccessRule("IIS_IUSRS", FileSystemRights.Modify, InheritanceFlags.ContainerInherit, PropagationFlags.InheritOnly, AccessControlType.Allow));
            di.SetAccessControl(ds);
        }
        return exportDir;
    }

    private string getClientExportFilePath(string fileName)
    {
        // Pairs with generateExportDir: ~/ExportFiles on disk is served as ExportFiles/ relative
        // to the page.
        return "ExportFiles/" + fileName;
    }

    private string createFileName(string reportName, bool is2007 = false)
    {
        string name = string.Empty;//最后组装的导出文件名称
        string exp = "xls";
        if (is2007)
        {
            exp = "xlsx";
        }
        // The title "Members" gives "Members_yyyy-MM-dd_HHmmss.xlsx" with the current time, so
        // exports made in different seconds do not collide.
        name = string.Format("{0}_{1}."+exp, reportName,DateTime.Now.ToString("yyyy-MM-dd_HHmmss"));
        return name;
    }

    /// <summary>
    /// 将有sqlapp管理平台的datatable输出格式转换为导出excel的datatable
    /// </summary>
    private DataTable dtFormat(DataTable targetDt, DataControlFieldCollection formatCols)
    {
        List<string> cols = new List<string>();

        // Grid fields are laid out in order: each matching data column moves to the next position
        // and is renamed to its header text.
        int newColIndex = 0;

        foreach (DataControlField col in formatCols)
        {
            //替换数据列:排序-->显示
            if (col is BoundFieldEx && targetDt.Columns.IndexOf((col as BoundFieldEx).DataField) != -1)
            {
                targetDt.Columns[(col as BoundFieldEx).DataField].SetOrdinal(newColIndex++);
                targetDt.Columns[(col as BoundFieldEx).DataField].ColumnName = col.HeaderText;
                cols.Add(col.HeaderText);
                // Hidden fields are still moved and renamed, but then removed, so they take a
                // position slot without appearing in the output.
                if (!col.Visible)
                {
                    targetDt.Columns.Remove(col.HeaderText);
                    cols.Remove(col.HeaderText);
                }
            }
            else if (col is HyperLinkFieldEx && targetDt.Columns.IndexOf((col as HyperLinkFieldEx).DataTextField) != -1)
            {
                targetDt.Columns[(col as HyperLinkFieldEx).DataTextField].SetOrdinal(newColIndex++);
                targetDt.Columns[(col as HyperLinkFieldEx).DataTextField].ColumnName = col.HeaderText;
                cols.Add(col.HeaderText);
                if (!col.Visible)
                {
                    targetDt.Columns.Remove(col.HeaderText);
                    cols.Remove(col.HeaderText);
                }
            }
            else if (col is TemplateFieldEx)
            {//序号替换需要手动添加列
                // Only a template field with ColFlag 1 adds a column, named "行号", for the row
                // number.
                if ((col as TemplateFieldEx).ColFlag == 1)
                {
                    cols.Add((col as TemplateFieldEx).HeaderText);
                    targetDt.Columns.Add("行号").SetOrdinal(newColIndex++);
                    if (!col.Visible)
                    {
                        targetDt.Columns.Remove((col as TemplateFieldEx).ColName);
                        cols.Remove(col.HeaderText);
                    }
                }
            }
        }
        //处理非汉字列（排序列&隐藏列）
        DataColumn[] dtCols = new DataColumn[targetDt.Columns.Count];
        targetDt.Columns.CopyTo(dtCols, 0);//为了不扰乱原数据
        // Works on a copied array of the columns because removing from targetDt.Columns while
        // enumerating it would throw.
        foreach (DataColumn col in dtCols)
        {
            //元数据列名&标题&删除列不同
            if (cols.IndexOf(col.ColumnName) == -1 && col.ColumnName != "行号")
            {
                targetDt.Columns.Remove(col.ColumnName);
            }
        }
        //处理需要格式化输出字段
        DataTable resultDt = targetDt.Clone();
        resultDt.Clear();
        //统一文本格式
        foreach (DataColumn col in resultDt.Columns)
        {
            // Column types can change here because the clone has no rows yet; making them all
            // strings lets formatted text replace typed values.
            col.DataType = typeof(string);
        }
        int rowLine = 1;
        foreach (DataRow dr in targetDt.Rows)
        {
            DataRow newDr = resultDt.NewRow();
            newDr.ItemArray = dr.ItemArray;
            // Overwrites the first column with a running number, 1, 2, 3…, which matches the row
            // number column when it was placed first.
            newDr[0] = rowLine++;
            foreach (DataControlField col in formatCols)
            {
                // Only fields with a format type and a non-empty value get reformatted; dr is
                // indexed by header text because the columns were renamed above.
                if ((col as BoundFieldEx) != null && (col as BoundFieldEx).GlobalFormat != GlobalFormatType.None && !string.IsNullOrEmpty(dr[col.HeaderText].ToString()))
                {
                    newDr[(col as BoundFieldEx).HeaderText] = formatter(dr[(col as BoundFieldEx).HeaderText].ToString(), (col as BoundFieldEx).GlobalFormat, (col as BoundFieldEx).GlobalFormatString);
                }
                else if ((col as HyperLinkFieldEx) != null && (col as HyperLinkFieldEx).GlobalFormat != GlobalFormatType.None && !string.IsNullOrEmpty(dr[col.HeaderText].ToString()))
                {
                    newDr[(col as HyperLinkFieldEx).HeaderText] = formatter(dr[(col as HyperLinkFieldEx).HeaderText].ToString(), (col as HyperLinkFieldEx).GlobalFormat, (col as HyperLinkFieldEx).GlobalFormatString);
                }
                else if ((col as TemplateFieldEx) != null && (col as TemplateFieldEx).GlobalFormat != GlobalFormatType.None && !string.IsNullOrEmpty(dr[col.HeaderText].ToString()))
                {
                    newDr[(col as TemplateFieldEx).HeaderText] = formatter(dr[(col as TemplateFieldEx).HeaderText].ToString(), (col as TemplateFieldEx).GlobalFormat, (col as TemplateFieldEx).GlobalFormatString);
                }
            }
            resultDt.Rows.Add(newDr);
        }

        targetDt.AcceptChanges();
        resultDt.AcceptChanges();

        return resultDt;
    }

    private string formatter(String value, GlobalFormatType type, String formatStr)
    {
        string result = value;
        switch (type)
        {
            case GlobalFormatType.DATE:
                // DateTime.Parse throws on text that is not a date. In a .NET format string, "/"
                // means the culture's date separator, so for "yyyy/MM/dd" any "-" separators are
                // replaced to force slashes.
                DateTime dateTime = DateTime.Parse(value);
                result = dateTime.ToString(formatStr);
                if (formatStr.Trim() == "yyyy/MM/dd")
                {
                    result = result.Replace("-", "/");
                }
                break;
            case GlobalFormatType.DATETIME:
                result = DateTime.Parse(value).ToString(formatStr);
                break;
            case GlobalFormatType.POSLD:
            case GlobalFormatType.NUM3:
            case GlobalFormatType.POSMNY:
            case GlobalFormatType.CZMNY:
            case GlobalFormatType.MNY:
                // All of these numeric format types share one rule: parse as decimal, then apply
                // formatStr. Format types not listed return the value unchanged.
                result = decimal.Parse(value).ToString(formatStr);
                break;
        }
        return result;
    }

    #endregion

    #region 普通events

    /// <summary>
    /// 查询按钮
    /// </summary>     
    protected void btnQuery_Click(object sender, EventArgs e)
    {

        // Any text other than the prompt, including an empty box, turns on keyword search. The
        // prompt itself is cleared so it is never sent as a keyword.
        if (txtCardID.Text != "关键字可输入会员ID、会员卡号、姓名、身份证号、联系电话、发卡门店进行查询")
        {
            strQurey = "1";
        }
        else
        {
            strQurey = "0";
            txtCardID.Text = "";
        }
        gvVipInfoList.CurrentPageIndex = 0;
        gvVipInfoList.DataTableBing();
    }

    /// <summary>
    /// 列设置
    /// </summary>     
    protected void btnSet_Click(object sender, EventArgs e)
    {
        string menuId = Request.QueryString["menuId"].ToString();
        int type = 1;
        // Uses the same type 1 that gvVipInfoList_Bind passes when it loads the column settings.
        OpenColumnsSettingWindow(menuId, type, GVar.OperId, this.gvVipInfoList, this.Page, btnRefresh.ClientID, "VipInfo");
    }

    protected void hidbtnNext_Click(object sender, EventArgs e)
    {
        // There is no upper bound here; only negative indexes are clamped to 0, which matters for
        // the previous-page handler below.
        int nextPageIndex = this.gvVipInfoList.CurrentPageIndex + 1;
        index = nextPageIndex;
        if (index < 0)
        {
            index = 0;
        }
        this.gvVipInfoList.CurrentPageIndex = index;
        this.gvVipInfoList.DataTableBing();
    }

    protected void hidbtnOn_Click(object sender, EventArgs e)
    {
        // On page 0 the previous index becomes -1 and is clamped to 0, so the first page is simply
        // reloaded.
        int prevPageIndex = this.gvVipInfoList.CurrentPageIndex - 1;
        index = prevPageIndex;
        if (index < 0)
        {
            index = 0;
        }
        this.gvVipInfoList.CurrentPageIndex = index;
        this.gvVipInfoList.DataTableBing();
    }

    #endregion



}
