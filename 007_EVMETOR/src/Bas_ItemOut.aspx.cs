/*
 * Lists items per branch in a paged grid and lets the operator change their sale status in bulk:
 * stop selling, stop buying, retire or restore. A filter tree (by class, brand, supplier or
 * season) works with the keyword, year, branch and stock filters. DataBindGridView reads them all
 * and, guided by the state radio list and the hidText marker, picks one ItemOutDal query to fill
 * the paging model; grid binding, export and print all go through it. Each status action reads the
 * checked rows, builds slash-separated item/branch lists from the rendered cells, sends them to
 * ItemOutDal and rebinds through SetDate. Export and print rebuild the full result; print leaves
 * it in session for the GetPrintObj page method.
 */
using System;
using System.Data;
using System.Web;
using System.Collections.Generic;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using EVMETOR.Common;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using Microsoft.Reporting.WebForms;
using EVMETOR.WebControl;
using System.Drawing;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Common.Extensions;
using EVMETOR.ESHOP5.Web;

/**
* 系 统 名: Bas_ItemOut 页面功能
* 程 名:       Bas_ItemOut.aspx
* 功 能 描述： 商品生命周期管理
**/
public partial class ProCode_Bas_ItemOut : BasePage
{
    /// <summary>
    /// Business-layer helpers created once per page instance; the class, brand, supplier and season
    /// helpers feed the tree builders further down.
    /// </summary>
    BDItemClsBll _objItemClsBll = new BDItemClsBll();
    BDItemInfoBll _objItemInfoBll = new BDItemInfoBll();
    BDBranchInfoBll _objBranchInfoBll = new BDBranchInfoBll();
    BDBaseCodeBll _objBasecode = new BDBaseCodeBll();
    BDSupcustInfoBll _objSupcustBll = new BDSupcustInfoBll();
    /// <summary>
    /// 商品品牌
    /// </summary>
    BDItemBrandBll _objItembrandBll = new BDItemBrandBll();
    BDItemSeasonBll _objItemSeasonBll = new BDItemSeasonBll();
    /// <summary>
    /// _sio runs every list query behind the grid and every status change (retire, stop, stop buy,
    /// recover, combination sale flag) made on this page.
    /// </summary>
    ItemOutDal _sio = new ItemOutDal();

    /// <summary>
    /// Page method called from client script after a print postback; it returns the JSON rows
    /// btnPrint_Click stored under this session key, or null if nothing was stored in this session.
    /// EnableSession is needed so the static method can reach the session.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static object GetPrintObj()
    {
        return HttpContext.Current.Session["Bas_ItemOut_PrintObj"];
    }

    /// <summary>
    /// Static, so one value is shared by every request handled in the process rather than kept per
    /// user; the query button sets it and a tree selection clears it.
    /// </summary>
    private static string strQurey = string.Empty;//判断是否点击过快速查询按钮
    /// <summary>
    /// Runs on every request, postbacks included, so the colour and button-state rules at its top
    /// are reapplied after each partial refresh.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // When the keyword box still holds the hint text it is drawn grey; any other text is drawn
        // black.
        if (txtItemNo.Text == "关键字可输入款号、品名、自编码、助记码进行查询")
        {
            txtItemNo.ForeColor = System.Drawing.Color.Silver;
        }
        else
        {
            txtItemNo.ForeColor = System.Drawing.Color.Black;
        }
        // With state "0" selected only recovery makes sense, so stop, retire and stop buy stay
        // disabled; this matches rdoItemState_SelectedIndexChanged and survives postbacks that do
        // not go through it.
        if (rdoItemState.SelectedValue.Trim() == "0")
        {
            btnStop.Disabled = true;
            btnOut.Disabled = true;
            btnStopBuy.Disabled = true;
            btnRecover.Disabled = false;
        }

        // First load only: wires Enter to the query button, applies button permissions, builds the
        // tree and shows an empty grid without running a query.
        if (!IsPostBack)
        {
            // Pressing Enter (key code 13) in the keyword box clicks the query button on the
            // client, found by its ClientID.
            txtItemNo.Attributes.Add("onkeydown", "if(event.keyCode==13) document.all." + btnQuery.ClientID + ".click();");
            #region 功能按钮权限
            // The system setting "diabled_export" defaults to "0"; only the value "1" disables the
            // export button.
            if (PubClass.GetSystemValue("diabled_export", "0").Equals("1"))
            {
                btnExport.Disabled = true;//导出功能
            }
            // In demo or IsNoneDog mode the import button is disabled outright.
            if (BasePage.GVar.IsDemo || BasePage.GVar.IsNoneDog)
            {
                btnImport.Disabled = true; //导入功能
            }
            #endregion
            // BindTree reads ddlTreeSelect, which selects class mode by default, so the root label
            // here is the class one.
            BindTree("所有类别");
            gvOrderList.ResetEmptyData();
        }
        // Registered on every request so the client layout and fixed-header scripts run again
        // after each postback redraws the grid.
        RegisterJs("SetDivHegith(2, '', 'divQuery');SetDivTreeHeightIn5();", this.Page); //   调整高度
        RegisterJs2("", "SetHeader('div_RootHeader','ctl00_MPContent_gvOrderList', 'divQuery')", this.Page);  //固定表头  表格列宽
    }
    /// <summary>
    /// 导出
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnExport_Click(object sender, EventArgs e)
    {
        #region 验证
        // The export setting is checked again on the server, so a click that still reaches this
        // handler obeys it.
        if (PubClass.GetSystemValue("diabled_export", "0").Equals("1"))
        {
            Alert("您的系统暂不支持导出功能！", this.Page);
            return;
        }

        // RowCount reflects what the grid currently shows; an empty grid means there is nothing to
        // export.
        if (gvOrderList.RowCount == 0)
        {
            Alert("当前列表无数据，不能导出！", this.Page);
            return;
        }
        // Demo or IsNoneDog mode blocks export unless the system setting "print_demo_use" is
        // exactly "1".
        if (BasePage.GVar.IsDemo || BasePage.GVar.IsNoneDog)
        {
            if (PubClass.GetSystemValue("print_demo_use") != "1")
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "commprint", "<script>alert('演示版或无锁状态下,不支持导出功能！');</script>", false);
                return;
            }
        }
        #endregion

        #region 查询出所有满足导出部分

        // CommReport carries the menu id, the grid's column definitions, report parameters and the
        // data table through the export steps.
        CommReport _commReport = new CommReport();
        EVMETOR.ISHOP4.MODEL.PagingBase pagemodel = new EVMETOR.ISHOP4.MODEL.PagingBase();
        //导出第三步： 定义页参数
        string menuId = Request.QueryString["MenuId"].ToString();
        // The parameters are operator name, title and an empty search time; the title at index 1
        // is reused below to name the file.
        ReportParameter rptParamOpername = new ReportParameter("inoper_id", BasePage.GVar.OperName);
        ReportParameter rptParamTitle = new ReportParameter("print_title", EVMETOR.ISHOP4.BLL.CommonBLL.GetMenuName(menuId).Trim());
        ReportParameter rptParamTime = new ReportParameter("searchTime", "");
        ReportParameter[] parameters = { rptParamOpername, rptParamTitle, rptParamTime };
        // 获取全部数据写入调拨单列表
        pagemodel.GeAllData = true;
        _commReport.menuId = menuId;
        _commReport.listDf = this.gvOrderList.Columns;
        _commReport.rptParam = parameters;
        // GeAllData set to true asks the same query the grid uses for every matching row instead
        // of one page; ResultDt holds those rows.
        _commReport.dtdata = DataBindGridView(pagemodel).ResultDt;
        #endregion

        #region 导出部分代码
        //导出第四步： 文件名组织
        string strTitle = _commReport.rptParam[1].Values[0];
        // The title is followed by a "yyyy-MM-dd_HHmmss" stamp, which sorts by time and contains
        // no colons, so the name is valid on Windows and repeats only within the same second.
        string strFileName = strTitle + DateTime.Now.ToString("yyyy-MM-dd_HHmmss") + ".xls";


        // dtFormat reduces the table to the grid's visible, price-permitted columns, renames them
        // to header text and formats the values as strings before Excel writing.
        _commReport.dtdata = dtFormat(_commReport.dtdata, _commReport.listDf);
        // The file is written to the physical folder, while the client gets the relative path
        // under ExportFiles that a browser can request.
        string strFilePath = GenerateExportDir() + "\\" + strFileName;
        //导出用相对路径
        string strRelatePath = "ExportFiles/" + strFileName;
        ExcelHelper.GenerateExcel(_commReport.dtdata, strFilePath);//530-1284
        // The client-side Export function receives the relative path and starts the download after
        // the partial postback returns.
        ScriptManager.RegisterStartupScript(Page, Page.GetType(), "onrptexport", "<script>Export('" + strRelatePath + "');</script>", false);
        #endregion
    }
    /// <summary>
    /// 生成导出文件目录
    /// </summary>
    /// <returns></returns>
    public virtual string GenerateExportDir()
    {
        // Maps ~/ExportFiles to a physical folder; the folder is created and its access rule set
        // only when it does not exist yet, so later exports just return the path. Virtual, so a
        // derived page can return another folder.
        string strExpDir = HttpContext.Current.Server.MapPath("~/ExportFiles");
        //目录不存在需新建目录并设置相应访问权限
        if (!System.IO.Directory.Exists(strExpDir))
        {
            //新建文件夹
            System.IO.DirectoryInfo d = System.IO.Directory.CreateDirectory(strExpDir);
            //取得文件夹的相应访问许可权限
            System.Security.AccessControl.DirectorySecurity authDirInfo = new System.Security.AccessControl.DirectorySecurity();
            //设置用户IIS_IUSRS 对ExportFiles文件夹的读写修改权限
            authDirInfo.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule("IIS_IUSRS", System.Security.AccessControl.FileSystemRights.Modify, System.Security.AccessControl.InheritanceFlags.ContainerInherit, System.Security.AccessControl.PropagationFlags.InheritOnly, System.Security.AccessControl.AccessControlType.Allow));
            d.SetAccessControl(authDirInfo);
        }
        return strExpDir;
    }

    #region 权限处理
    /// <summary>
    /// Decides whether the operator may see a price-bearing column. PriceRight is a flag string
    /// with one character per price type: position 0 cost, 1 in price, 2 balance, 3 sale, 4 VIP, 5
    /// tag; "1" allows. For example "101000" allows cost and balance only. Fields with any other
    /// PriceGrant value stay allowed.
    /// </summary>
    private bool PriceGrant(DataControlField col)
    {
        bool isGrant = true;
        IDataField fld = col as IDataField;
        // An operator whose trimmed id equals this literal skips every price check and sees all
        // columns.
        if (!BasePage.GVar.OperId.Trim().Equals("1001"))
        {
            // PriceRight must hold a character at the position being checked, e.g. at least six
            // characters for tag price, since Substring throws otherwise.
            switch (fld.PriceGrant)
            {
                case PriceGrantType.cost:
                    if (!BasePage.GVar.PriceRight.Substring(0, 1).Equals("1"))
                    {
                        isGrant = false;
                    }
                    break;
                case PriceGrantType.inPrice:
                    if (!BasePage.GVar.PriceRight.Substring(1, 1).Equals("1"))
                    {
                        isGrant = false;
                    }
                    break;
                case PriceGrantType.balancePrice:
                    if (!BasePage.GVar.PriceRight.Substring(2, 1).Equals("1"))
                    {
                        isGrant = false;
                    }
                    break;
                case PriceGrantType.salePrice:
                    if (!BasePage.GVar.PriceRight.Substring(3, 1).Equals("1"))
                    {
                        isGrant = false;
                    }
                    break;
                case PriceGrantType.vipPrice:
                    if (!BasePage.GVar.PriceRight.Substring(4, 1).Equals("1"))
                    {
                        isGrant = false;
                    }
                    break;
                case PriceGrantType.tagPrice:
                    if (!BasePage.GVar.PriceRight.Substring(5, 1).Equals("1"))
                    {
                        isGrant = false;
                    }
                    break;
            }
        }
        return isGrant;
    }
    #endregion

    /// <summary>
    /// 数据源格式化
    /// </summary>
    /// <param name="targetDt">DataBindGridView(pagemodel).ResultDt;得到的数据</param>
    /// <param name="formatCols">GridView:ColumnFields列,用来将字段转成列标题，同时数据列表按照columefields列顺序排序。</param>
    /// <returns></returns>
    private DataTable dtFormat(DataTable targetDt, DataControlFieldCollection formatCols)
    {
        // Reshapes the query result to match the grid: matched columns are moved to the front in
        // grid order and renamed to their header text; hidden or price-denied ones are dropped, as
        // is every column the grid does not list. The rows are then copied into a string-typed
        // clone with a running number and formatted values. colNames tracks which header names
        // survive.
        List<string> colNames = new List<string>();
        //固定列索引
        int currentColPos = 0;


        foreach (DataControlField fld in formatCols)
        {
            BoundFieldEx bfld = fld as BoundFieldEx;
            if (bfld != null && targetDt.Columns.IndexOf(bfld.DataField) != -1)
            {
                // The column is moved first and then renamed to its header, so the removal below
                // and all later lookups go by header text, not data field name.
                targetDt.Columns[bfld.DataField].SetOrdinal(currentColPos++);
                targetDt.Columns[bfld.DataField].ColumnName = bfld.HeaderText;
                colNames.Add(bfld.HeaderText);

                // A hidden or price-denied field is removed after being matched, so it leaves the
                // output as well as colNames.
                if ((!bfld.Visible) || (PriceGrant(fld) == false))
                {
                    targetDt.Columns.Remove(bfld.HeaderText);
                    colNames.Remove(bfld.HeaderText);
                }
            }
            else
            {
                HyperLinkFieldEx hfld = fld as HyperLinkFieldEx;
                // Hyperlink fields are matched by the field that supplies their display text, then
                // handled like bound fields.
                if (hfld != null && targetDt.Columns.IndexOf(hfld.DataTextField) != -1)
                {
                    targetDt.Columns[hfld.DataTextField].SetOrdinal(currentColPos++);

                    targetDt.Columns[hfld.DataTextField].ColumnName = hfld.HeaderText;
                    colNames.Add(hfld.HeaderText);
                    if ((!hfld.Visible) || (PriceGrant(fld) == false))
                    {
                        targetDt.Columns.Remove(hfld.HeaderText);
                        colNames.Remove(hfld.HeaderText);
                    }
                }
                else
                {
                    TemplateFieldEx tmplFld = fld as TemplateFieldEx;
                    // A template field with ColFlag 1 marks the row-number column; an empty "行号"
                    // column is added at its position and filled in the row loop.
                    if (tmplFld != null && tmplFld.ColFlag == 1)
                    {

                        colNames.Add(tmplFld.HeaderText);
                        targetDt.Columns.Add("行号").SetOrdinal(currentColPos++);
                        if ((!tmplFld.Visible) || (PriceGrant(fld) == false))
                        {
                            targetDt.Columns.Remove(tmplFld.ColName);
                            colNames.Remove(tmplFld.HeaderText);
                        }
                    }
                }
            }
        }
        // The columns are copied to an array first, because removing from a DataColumnCollection
        // while enumerating it throws.
        DataColumn[] dcs = new DataColumn[targetDt.Columns.Count];
        targetDt.Columns.CopyTo(dcs, 0);
        foreach (DataColumn dcol in dcs)
        {
            // Anything not named in colNames is dropped, except the row-number column, which is
            // kept by its fixed name.
            if (colNames.IndexOf(dcol.ColumnName) == -1 && dcol.ColumnName != "行号")
            {
                targetDt.Columns.Remove(dcol.ColumnName);
            }
        }
        // Clone copies only the schema; with no rows in it the column types can still be changed.
        DataTable dt = targetDt.Clone();
        dt.Clear();
        foreach (DataColumn dcol in dt.Columns)
        {
            // Every column becomes String so formatted text such as "12.50" or a reformatted date
            // can be stored where the source held numbers or dates.
            dcol.DataType = typeof(String);

        }

        //行号列，自动生成
        int iNum = 1;
        foreach (DataRow row in targetDt.Rows)
        {
            DataRow drNew = dt.NewRow();
            // ItemArray is copied by position, which works because the clone has the same column
            // order as targetDt.
            drNew.ItemArray = row.ItemArray;
            // Column 0 gets the running row number, so three rows are numbered 1, 2 and 3.
            drNew[0] = iNum++;
            foreach (DataControlField fld in formatCols)
            {
                BoundFieldEx bfld = fld as BoundFieldEx;
                // A value is reformatted only if the price is permitted, the field has a global
                // format, its column survived and the cell is not empty; any other cell keeps the
                // text copied from the source.
                if (bfld != null && PriceGrant(fld) && (bfld.GlobalFormat != GlobalFormatType.None) && targetDt.Columns.Contains(fld.HeaderText) && string.IsNullOrEmpty(row[fld.HeaderText].ToString()) == false)
                {
                    drNew[bfld.HeaderText] = formatter(row[bfld.HeaderText].ToString(), bfld.GlobalFormat, bfld.GlobalFormatString);
                }
                else
                {

                    HyperLinkFieldEx hfld = fld as HyperLinkFieldEx;
                    if (hfld != null && PriceGrant(fld) && (hfld.GlobalFormat != GlobalFormatType.None) && targetDt.Columns.Contains(fld.HeaderText) && string.IsNullOrEmpty(row[fld.HeaderText].ToString()) == false)
                    {
                        drNew[hfld.HeaderText] = formatter(row[hfld.HeaderText].ToString(), hfld.GlobalFormat, hfld.GlobalFormatString);
                    }
                    else
                    {
                        TemplateFieldEx hTempFld = fld as TemplateFieldEx;

                        if (hTempFld != null && PriceGrant(fld) && (hTempFld.GlobalFormat != GlobalFormatType.None) && targetDt.Columns.Contains(fld.HeaderText) && string.IsNullOrEmpty(row[fld.HeaderText].ToString()) == false)
                        {
                            drNew[hTempFld.HeaderText] = formatter(row[hTempFld.HeaderText].ToString(), hTempFld.GlobalFormat, hTempFld.GlobalFormatString);
                        }

                    }

                }
            }

            dt.Rows.Add(drNew);
        }

        targetDt.AcceptChanges();
        dt.AcceptChanges();
        return dt;
    }

    /// <summary>
    /// Turns one cell's text into display text by format type; types not listed, and None, return
    /// the input unchanged. Parsing uses the current culture and throws on text that is not a date
    /// or number.
    /// </summary>
    private string formatter(string value, GlobalFormatType type, string formatStr)
    {
        string result = value;
        switch (type)
        {
            case GlobalFormatType.Date:
                // In a custom format "/" is the culture's date separator, so with a culture using
                // "-" the pattern "yyyy/MM/dd" would produce dashes; the Replace below puts
                // slashes back for that pattern only.
                DateTime dt = DateTime.Parse(value);
                result = dt.ToString(formatStr);
                if (formatStr.Trim() == "yyyy/MM/dd")
                {
                    result = result.Replace("-", "/");
                }

                break;
            case GlobalFormatType.DateTime:
                result = DateTime.Parse(value).ToString(formatStr);
                break;
            case GlobalFormatType.Currency:
            case GlobalFormatType.Quantity:
            case GlobalFormatType.Number:
            case GlobalFormatType.Price:
            case GlobalFormatType.Rate:
                // All numeric types share one path: for example "12.5" with format "0.00" becomes
                // "12.50".
                result = decimal.Parse(value).ToString(formatStr);
                break;


        }
        return result;
    }
    /// <summary>
    /// 多功能打印
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnPrint_Click(object sender, EventArgs e)
    {
        // Same checks as export, except that print does not depend on the "diabled_export"
        // setting.
        if (gvOrderList.RowCount == 0)
        {
            Alert("当前列表无数据，不能打印！", this.Page);
            return;
        }

        // Demo or IsNoneDog mode blocks print unless "print_demo_use" is exactly "1".
        if (BasePage.GVar.IsDemo || BasePage.GVar.IsNoneDog)
        {
            if (PubClass.GetSystemValue("print_demo_use") != "1")
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "commprint", "<script>alert('演示版或无锁状态下,不支持打印功能！');</script>", false);
                return;
            }

        }


        #region 打印
        CommReport _commReport = new CommReport();

        //打印第三步： 定义页参数
        string menuId = Request.QueryString["MenuId"].ToString();
        ReportParameter rptParamOpername = new ReportParameter("inoper_id", BasePage.GVar.OperName);
        //打印第三步： 定义页参数
        ReportParameter rptParamTitle = new ReportParameter("print_title", EVMETOR.ISHOP4.BLL.CommonBLL.GetMenuName(menuId).Trim());
        ReportParameter rptParamTime = new ReportParameter("searchTime", "");
        ReportParameter[] parameters = { rptParamOpername, rptParamTitle, rptParamTime };

        EVMETOR.ISHOP4.MODEL.PagingBase pagemodel = new EVMETOR.ISHOP4.MODEL.PagingBase();
        // 获取全部数据写入调拨单列表
        pagemodel.GeAllData = true;

        _commReport.menuId = menuId;
        _commReport.listDf = this.gvOrderList.Columns;
        _commReport.rptParam = parameters;
        // GeAllData set to true fetches every matching row, not only the page on screen, through
        // the same query as the grid.
        _commReport.dtdata = DataBindGridView(pagemodel).ResultDt;
        #endregion
        #region 打印部分代码
        // The whole CommReport is kept in session under "pintQryData" for the print side to use.
        Session.Add("pintQryData", _commReport);
        // The rows are serialized to JSON under the key GetPrintObj reads, so the client Print
        // function can fetch them through that page method.
        Session["Bas_ItemOut_PrintObj"] = ExtensonMethod.ToJson(_commReport.dtdata);
        //打印
        ScriptManager.RegisterStartupScript(Page, Page.GetType(), "onrptprint", "<script>Print()</script>", false);

        #endregion

    }
    /// <summary>
    /// 执行查询按钮的查询操作
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // Hint text or blank input is cleared, so DataBindGridView sees an empty keyword; every
        // click ends with strQurey set to "1".
        if (txtItemNo.Text == "关键字可输入款号、品名、自编码、助记码进行查询" || txtItemNo.Text.Trim() == "")
        {
            txtItemNo.Text = "";
            strQurey = "1";
        }
        if (txtItemNo.Text != "关键字可输入款号、品名、自编码、助记码进行查询")
        {
            strQurey = "1";
        }
        // Going back to page 0 keeps a new filter from landing on a page index the smaller result
        // no longer has.
        gvOrderList.CurrentPageIndex = 0;
        gvOrderList.DataTableBing();
    }
    /// <summary>
    /// 列设置
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSet_Click(object sender, EventArgs e)
    {
        // QueryString lookups ignore key case, so "menuId" here and "MenuId" elsewhere read the
        // same value.
        string strMenuId = Request.QueryString["menuId"].ToString();
        // Dimension 1 is the same one gvOrderList_Bind loads settings for, so changes made in the
        // window apply to this grid.
        int dimId = 1;
        BasePage.OpenColumnsSettingWindow
            (
                  strMenuId
                , dimId
                , BasePage.GVar.OperId
                , gvOrderList
                , Page
                , btnQuery.ClientID
                , "ItemOut"
            );
    }
    /// <summary>
    /// 商品淘汰
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnOut_Click(object sender, EventArgs e)
    {
        // Retiring is stricter than the other actions: rows with nonzero stock, by grid cell or by
        // live stock, are listed and skipped; items that have component items are listed and
        // skipped; only the rest are retired.
        List<int> intList = GetSelectedRowIndex();

        if (intList.Count == 0)
        {
            Alert("您没有选择任何需要淘汰的商品！", this.Page);
            return;
        }
        PCPriceFlowMasterBll objPrice = new PCPriceFlowMasterBll();

        PubClass.GetSystemValue("TradeVersions");

        string itemNoList = "";
        string pItemList = "";//库存不为0的商品列表
        /* 组合商品绑定开始 */
        string itemCombList = "";//存在成份商品的商品列表
        StringBuilder itemNoListCombine = new StringBuilder();
        string pBranchNoCombine = string.Empty;
        string pItemNoCombine = string.Empty;
        BDItemElementBll objItemCompon = new BDItemElementBll();
        BDItemInfoBll objItem = new BDItemInfoBll();
        for (int i = 0; i < intList.Count; i++)
        {
            int iRow = intList[i];
            // Column indexes are looked up by field name because the operator's column settings
            // can reorder or hide columns.
            int colItemNo = gvOrderList.GetColIndex("item_no");
            int precolBranchNo = gvOrderList.GetColIndex("branch_no");
            int precolStockQty = gvOrderList.GetColIndex("stock_qty");
            // "&nbsp;" is what an empty bound cell renders as, so such rows carry no item and are
            // ignored.
            if (((GridView)gvOrderList).Rows[iRow].Cells[colItemNo].Text != "&nbsp;")
            {
                // （1） 允许删除：根据rowIndex取迟该行的 商品编码、库存量
                if (SIString.TryInt(((GridView)gvOrderList).Rows[iRow].Cells[precolStockQty].Text) != 0)
                {//库存量不为0,不允许淘汰
                    if (((GridView)gvOrderList).Rows[iRow].Cells[colItemNo].Text.Trim() != "" && ((GridView)gvOrderList).Rows[iRow].Cells[precolBranchNo].Text.Trim() != "")
                        pItemList += "门店：" + ((GridView)gvOrderList).Rows[iRow].Cells[precolBranchNo].Text.Trim() + "款号：" + ((GridView)gvOrderList).Rows[iRow].Cells[colItemNo].Text.Trim() + "/";
                }
                else
                {
                    if (((GridView)gvOrderList).Rows[iRow].Cells[colItemNo].Text.Trim() != "" && ((GridView)gvOrderList).Rows[iRow].Cells[precolBranchNo].Text.Trim() != "")
                    {
                        pBranchNoCombine = ((GridView)gvOrderList).Rows[iRow].Cells[precolBranchNo].Text.Trim();
                        pItemNoCombine = ((GridView)gvOrderList).Rows[iRow].Cells[colItemNo].Text.Trim();
                        // Stock shown as zero in the grid is checked again live per item and
                        // branch, so stock that changed after the grid was drawn still blocks
                        // retiring.
                        if (objPrice.GetStockQty(pItemNoCombine.Trim(), pBranchNoCombine) != 0)
                        {
                            pItemList += "门店：" + ((GridView)gvOrderList).Rows[iRow].Cells[precolBranchNo].Text.Trim() + "款号：" + ((GridView)gvOrderList).Rows[iRow].Cells[colItemNo].Text.Trim() + "/";
                        }
                        else
                        {
                            DataTable dtStopCombine = objItem.GetItemInfoByItem(pItemNoCombine);
                            if (dtStopCombine.Rows.Count > 0)
                            {
                                string combstaList = dtStopCombine.Rows[0]["combine_sta"].ToString();
                                // An item with combine_sta "4" and no component items is queued
                                // for the combination sale-flag update after retiring.
                                if (combstaList == "4" && string.IsNullOrEmpty(objItemCompon.itemCombExists(pItemNoCombine)))
                                {
                                    itemNoListCombine.Append(pItemNoCombine + ",");
                                }

                            }
                            // A non-empty result means the item has component items; it is
                            // reported and left out until they are unbound.
                            string pBranchQxl = objItemCompon.itemCombExists(pItemNoCombine);//判断商品是否存在成份商品，若存在不能淘汰
                            if (!string.IsNullOrEmpty(pBranchQxl))
                            {
                                itemCombList = itemCombList + "款号：" + pItemNoCombine + "/";
                            }
                            else
                            {
                                // Pairs are appended as "item/branch/", so rows A1 at B1 and A2 at
                                // B2 give "A1/B1/A2/B2/".
                                itemNoList += ((GridView)gvOrderList).Rows[iRow].Cells[colItemNo].Text.Trim() + "/" + ((GridView)gvOrderList).Rows[iRow].Cells[precolBranchNo].Text.Trim() + "/";
                            }
                        }
                    }
                }

            }
        }
        // Nothing left to retire: the component message wins if there is one; otherwise the
        // stock-or-no-selection message is shown.
        if (itemNoList.Length == 0)
        {
            if (itemCombList.Length > 0)
            {
                Alert("存在以下商品[" + itemCombList + "]的成分商品，需解绑然后再进行停售或者淘汰！", this.Page);
                return;
            }
            Alert("你选择了库存量不为0的商品，或没有选择任何需要淘汰的商品！", this.Page);
            return;
        }
        if (_sio.OutItem(itemNoList))
        {
            /* 组合商品更新绑定开始 */
            if (itemNoListCombine.Length > 0)
            {
                // Code "2" is passed for retiring; every queued item is updated under
                // pBranchNoCombine, which holds the branch of the last zero-stock row processed in
                // the loop.
                _sio.UpdateCombineItemSaleFlag(pBranchNoCombine, itemNoListCombine.ToString().TrimEnd(','), "2", "0");
            }
            /* 组合商品更新绑定结束 */
            if (pItemList.Length > 1)
            {
                if (itemCombList.Length > 1)
                {
                    Alert("商品淘汰成功！存在以下商品[" + pItemList + "]库存不为0，所以未被淘汰！存在以下商品[" + itemCombList + "]的成分商品，需解绑然后再进行停售或者淘汰！！", this.Page);
                }
                else { Alert("商品淘汰成功！存在以下商品[" + pItemList + "]库存不为0，所以未被淘汰！", this.Page); }
            }
            else { if (itemCombList.Length > 1) Alert("商品淘汰成功！存在以下商品[" + itemCombList + "]的成分商品，需解绑然后再进行停售或者淘汰！！", this.Page); else Alert("商品淘汰成功！", this.Page); }
        }
        else
        {
            Alert("商品淘汰失败！", this.Page);
        }
        // SetDate rebinds the grid and clears the stored row selection, or only alerts when no
        // branch is chosen.
        SetDate();
    }
    /// <summary>
    /// 商品停售
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnStop_Click(object sender, EventArgs e)
    {
        // Stopping sales has no stock or component check: every checked row that has both item and
        // branch is stopped.
        List<int> intList = GetSelectedRowIndex();

        if (intList.Count == 0)
        {
            Alert("您没有选择任何需要停售的商品！", this.Page);
            return;
        }
        string itemNoList = "";
        PubClass.GetSystemValue("TradeVersions");
        /* 组合商品绑定开始 */
        StringBuilder itemNoListCombine = new StringBuilder();
        string pBranchHeader = string.Empty;
        BDItemInfoBll objItem = new BDItemInfoBll();

        for (int i = 0; i < intList.Count; i++)
        {
            int iRow = intList[i];
            int colItemNo = gvOrderList.GetColIndex("item_no");
            int precolBranchNo = gvOrderList.GetColIndex("branch_no");
            int precolStockQty = gvOrderList.GetColIndex("stock_qty");
            if (((GridView)gvOrderList).Rows[iRow].Cells[colItemNo].Text != "&nbsp;" && ((GridView)gvOrderList).Rows[iRow].Cells[precolBranchNo].Text != "&nbsp;")
            {
                pBranchHeader = ((GridView)gvOrderList).Rows[iRow].Cells[precolBranchNo].Text.Trim();
                string pItemNo = ((GridView)gvOrderList).Rows[iRow].Cells[colItemNo].Text.Trim();
                DataTable dtStopCombine = objItem.GetItemInfoByItem(pItemNo);
                if (dtStopCombine.Rows.Count > 0)
                {
                    string combstaList = dtStopCombine.Rows[0]["combine_sta"].ToString();
                    // Items with combine_sta "4" are queued whatever their stock, unlike retiring.
                    if (combstaList == "4")
                    {
                        itemNoListCombine.Append(pItemNo + ",");
                    }

                }
                itemNoList += ((GridView)gvOrderList).Rows[iRow].Cells[colItemNo].Text.Trim() + "/" + ((GridView)gvOrderList).Rows[iRow].Cells[precolBranchNo].Text.Trim() + "/";
            }

        }
        if (itemNoList.Length == 0)
        {
            Alert("您没有选择任何需要停售的商品！", this.Page);
            return;
        }
        if (_sio.StopItem(itemNoList))
        {

            /* 组合商品更新绑定开始 */
            if (itemNoListCombine.Length > 0)
            {
                // Code "1" is passed for stop selling; all queued items use the branch of the last
                // qualifying row.
                _sio.UpdateCombineItemSaleFlag(pBranchHeader, itemNoListCombine.ToString().TrimEnd(','), "1", "0");
            }
            /* 组合商品更新绑定结束 */
            Alert("商品停售成功！", this.Page);
        }
        else
        {
            Alert("商品停售失败！", this.Page);
        }
        SetDate();
    }
    /// <summary>
    /// 商品停购
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnStopBuy_Click(object sender, EventArgs e)
    {
        // Follows the same flow as stop selling, with StopBuyItem as the status call.
        List<int> intList = GetSelectedRowIndex();

        if (intList.Count == 0)
        {
            Alert("您没有选择任何需要停购的商品！", this.Page);
            return;
        }
        string pBranchNo = string.Empty;
        string itemNoList = "";
        PubClass.GetSystemValue("TradeVersions");
        /* 组合商品绑定开始 */
        StringBuilder itemNoListCombine = new StringBuilder();
        BDItemInfoBll objItem = new BDItemInfoBll();
        for (int i = 0; i < intList.Count; i++)
        {
            int iRow = intList[i];
            int colItemNo = gvOrderList.GetColIndex("item_no");
            int precolStockQty = gvOrderList.GetColIndex("stock_qty");
            int precolBranchNo = gvOrderList.GetColIndex("branch_no");
            if (((GridView)gvOrderList).Rows[iRow].Cells[colItemNo].Text != "&nbsp;" && ((GridView)gvOrderList).Rows[iRow].Cells[precolBranchNo].Text != "&nbsp;")
            {
                pBranchNo = ((GridView)gvOrderList).Rows[iRow].Cells[precolBranchNo].Text.Trim();
                string pItemNo = ((GridView)gvOrderList).Rows[iRow].Cells[colItemNo].Text.Trim();
                DataTable dtStopCombine = objItem.GetItemInfoByItem(pItemNo);
                if (dtStopCombine.Rows.Count > 0)
                {
                    string combstaList = dtStopCombine.Rows[0]["combine_sta"].ToString();
                    if (combstaList == "4")
                    {
                        itemNoListCombine.Append(pItemNo + ",");
                    }

                }
                itemNoList += ((GridView)gvOrderList).Rows[iRow].Cells[colItemNo].Text.Trim() + "/" + ((GridView)gvOrderList).Rows[iRow].Cells[precolBranchNo].Text.Trim() + "/";
            }
        }
        if (itemNoList.Length == 0)
        {
            Alert("您没有选择任何需要停购的商品！", this.Page);
            return;
        }
        if (_sio.StopBuyItem(itemNoList))
        {
            if (itemNoListCombine.Length > 0)
            {
                // Code "3" is passed for stop buying, again under the branch of the last
                // qualifying row.
                _sio.UpdateCombineItemSaleFlag(pBranchNo, itemNoListCombine.ToString().TrimEnd(','), "3", "0");
            }
            /* 组合商品更新绑定结束 */
            Alert("商品停购成功！", this.Page);
        }
        else
        {
            Alert("商品停购失败！", this.Page);
        }
        SetDate();
    }

    /// <summary>
    /// 商品关系树选中结点改变事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void TVItem_clsno_SelectedNodeChanged(object sender, EventArgs e)
    {
        // Picking a node resets the keyword to the hint and clears the other search markers, so
        // the tree filter applies alone.
        txtItemNo.Text = "关键字可输入款号、品名、自编码、助记码进行查询";
        txtItemNo.ForeColor = System.Drawing.Color.Silver;
        hidItemN0.Text = "";
        strQurey = string.Empty;
        // hidParentCls takes the selected node's value; the query itself reads
        // TVItemType.SelectedNode directly in DataBindGridView.
        if (TVItemType.SelectedNode.ChildNodes != null)
        {
            hidParentCls.Text = TVItemType.SelectedNode.Value;
        }
        else if (TVItemType.SelectedNode.Parent != null)
        {
            hidParentCls.Text = TVItemType.SelectedNode.Parent.Value;
        }
        gvOrderList.CurrentPageIndex = 0;
        gvOrderList.DataTableBing();
    }
    /// <summary>
    /// Rebuilds the filter tree under a root whose value is empty, so selecting the root sends an
    /// empty filter. Mode "0" is class, "1" brand, "2" supplier, "3" season; any other value leaves
    /// only the root.
    /// </summary>
    private void BindTree(string ddlValue)
    {
        TVItemType.Nodes.Clear();

        TreeNode tnTop = new TreeNode(ddlValue, "");
        tnTop.Expanded = true;

        TVItemType.Nodes.Add(tnTop);
        if (ddlTreeSelect.SelectedValue == "0")
        {
            BindTreeByClass(tnTop);
        }
        else if (ddlTreeSelect.SelectedValue == "1")
        {
            BindTreeByBrand(tnTop);
        }
        else if (ddlTreeSelect.SelectedValue == "2")
        {
            BindTreeBySupplier(tnTop);
        }
        else if (ddlTreeSelect.SelectedValue == "3")
        {
            BindTreeBySeason(tnTop);
        }
        gvOrderList.CurrentPageIndex = 0;
    }

    private void BindTreeBySupplier(TreeNode TopNode)
    {

        string supcustNo = "";
        // When "supitem_ctrl" is "1" and a SupNo query value is present, the supplier list is
        // limited to that supplier; otherwise supcustNo stays empty.
        if (PubClass.GetSystemValue("supitem_ctrl").Trim() == "1")
        {
            if (!string.IsNullOrEmpty(Request.QueryString["SupNo"]))
            {
                supcustNo = Request.QueryString["SupNo"].ToString().Trim();
            }
        }
        Dictionary<string, string> list = new Dictionary<string, string>();
        // Data-permission conditions go in first, then the operator's branch and role keys;
        // Dictionary.Add throws if the first step already put in one of these keys.
        GetDataGrantConditions(ref list);
        list.Add("LoginBranchNo", BasePage.GVar.LoginBranchNo);
        list.Add("OperId", BasePage.GVar.OperId);
        list.Add("IsAreaOper", BasePage.GVar.IsAreaOper.ToString());
        list.Add("IsBranchLeague", BasePage.GVar.IsBranchLeague.ToString());
        //供应商的数据权限过滤
        list.Add("BranchHeader", BasePage.GVar.BranchHeader);
        list.Add("TradeType", BasePage.GVar.TradeType);
        DataTable dtSupcust = _objSupcustBll.SelectSupByBranch(supcustNo, list, "");
        foreach (DataRow row in dtSupcust.Rows)
        {
            TreeNode itemNode = new TreeNode();
            // Node text shows "[code]name", while the value holds only the trimmed code the query
            // filters on.
            itemNode.Text = "[" + row["supcust_no"].ToString().Trim() + "]" + row["sup_name"].ToString();
            itemNode.Value = row["supcust_no"].ToString().Trim();
            itemNode.Expanded = true;
            TopNode.ChildNodes.Add(itemNode);
        }
    }
    private void BindTreeBySeason(TreeNode TopNode)
    {
        // Seasons form a single flat level under the root.
        DataTable dtSeason = _objItemSeasonBll.Select();
        foreach (DataRow row in dtSeason.Rows)
        {
            TreeNode itemNode = new TreeNode();
            itemNode.Text = "[" + row["season_name"].ToString().Trim() + "]" + row["season_name"].ToString();
            itemNode.Value = row["season_id"].ToString().Trim();
            itemNode.Expanded = false;
            TopNode.ChildNodes.Add(itemNode);
        }
    }

    /// <summary>
    /// Top-level brands are loaded with an empty parent code; each node's children are then loaded
    /// by passing its code as the parent.
    /// </summary>
    private void BindTreeByBrand(TreeNode TopNode)
    {

        DataTable dtBrand = _objItembrandBll.SelectBrandList(BasePage.GVar.ItemBrandDataGrant, "", "");
        foreach (DataRow row in dtBrand.Rows)
        {
            TreeNode itemNode = new TreeNode();
            itemNode.Text = "[" + row["item_brand"].ToString().Trim() + "]" + row["item_brandname"].ToString();
            itemNode.Value = row["item_brand"].ToString().Trim();
            itemNode.Expanded = false;
            TreeBindChildDataByBrand(itemNode);
            TopNode.ChildNodes.Add(itemNode);
        }
    }

    private void TreeBindChildDataByBrand(TreeNode tn)
    {
        DataTable dt = _objItembrandBll.SelectBrandList(BasePage.GVar.ItemBrandDataGrant, tn.Value, "");

        foreach (DataRow row in dt.Rows)
        {
            TreeNode itemNode = new TreeNode();
            itemNode.Text = "[" + row["item_brand"].ToString().Trim() + "]" + row["item_brandname"].ToString().Trim();
            itemNode.Value = row["item_brand"].ToString().Trim();
            itemNode.Expanded = false;
            TreeBindChildsDataByBrand(itemNode);
            tn.ChildNodes.Add(itemNode);
        }
    }

    private void TreeBindChildsDataByBrand(TreeNode tn)
    {
        DataTable dt = _objItembrandBll.SelectBrandList(BasePage.GVar.ItemBrandDataGrant, tn.Value, "");

        foreach (DataRow row in dt.Rows)
        {
            TreeNode itemNode = new TreeNode();
            itemNode.Text = "[" + row["item_brand"].ToString().Trim() + "]" + row["item_brandname"].ToString().Trim();
            itemNode.Value = row["item_brand"].ToString().Trim();
            itemNode.Expanded = false;
            TreeBindChildsDataByClass(itemNode);
            tn.ChildNodes.Add(itemNode);
        }
    }

    /// <summary>
    /// Classes are loaded from the top level (empty parent) downward; each node's children are
    /// fetched by its class number.
    /// </summary>
    private void BindTreeByClass(TreeNode TopNode)
    {
        DataTable dt = _objItemClsBll.SelectByParentNo("", BasePage.GVar.ItemClsDataGrant, "");

        foreach (DataRow row in dt.Rows)
        {
            TreeNode itemNode = new TreeNode();
            itemNode.Text = "[" + row["Item_clsno"].ToString().Trim() + "]" + row["Item_clsname"].ToString();
            itemNode.Value = row["Item_clsno"].ToString().Trim();
            itemNode.Expanded = false;
            TreeBindChildDataByClass(itemNode);
            TopNode.ChildNodes.Add(itemNode);
        }
    }
    private void TreeBindChildDataByClass(TreeNode tn)
    {
        DataTable dt = _objItemClsBll.SelectByParentNo(tn.Value, BasePage.GVar.ItemClsDataGrant, "");

        foreach (DataRow row in dt.Rows)
        {
            TreeNode itemNode = new TreeNode();
            itemNode.Text = "[" + row["Item_clsno"].ToString().Trim() + "]" + row["Item_clsname"].ToString().Trim();
            itemNode.Value = row["Item_clsno"].ToString().Trim();
            itemNode.Expanded = false;
            TreeBindChildsDataByClass(itemNode);
            tn.ChildNodes.Add(itemNode);
        }
    }

    /// <summary>
    /// Recurses until a class has no children, so the tree mirrors the full class depth the data
    /// permissions allow.
    /// </summary>
    private void TreeBindChildsDataByClass(TreeNode tn)
    {
        DataTable dt = _objItemClsBll.SelectByParentNo(tn.Value, BasePage.GVar.ItemClsDataGrant, "");

        foreach (DataRow row in dt.Rows)
        {
            TreeNode itemNode = new TreeNode();
            itemNode.Text = "[" + row["Item_clsno"].ToString().Trim() + "]" + row["Item_clsname"].ToString().Trim();
            itemNode.Value = row["Item_clsno"].ToString().Trim();
            itemNode.Expanded = false;
            TreeBindChildsDataByClass(itemNode);
            tn.ChildNodes.Add(itemNode);
        }
    }
    /// <summary>
    /// Loads this operator's saved column settings for the menu, builds a paging model from the
    /// grid's current page, runs the shared query and writes the result back to the grid.
    /// </summary>
    protected void gvOrderList_Bind()
    {
        ColumnsSetting.GetSettings(Request["menuId"].Trim(), 1, BasePage.GVar.OperId, gvOrderList);
        EVMETOR.ISHOP4.MODEL.PagingBase pModel = ColumnsSetting.GetPagingModel(gvOrderList);
        pModel = DataBindGridView(pModel);

        ColumnsSetting.SetPagingModel(pModel, gvOrderList);
    }
    public void btnRefresh_Click(object sender, EventArgs e)
    {
        gvOrderList.DataTableBing();
    }

    /// <summary>
    /// Used after each status action: with a branch chosen it rebinds and clears hidChkRow; with no
    /// branch it only alerts.
    /// </summary>
    public void SetDate()
    {
        if (txtBranchList.Text.Equals(string.Empty))
        {
            Alert("请选择机构！", this.Page);
            return;
        }
        gvOrderList.DataTableBing();
        hidChkRow.Text = "";
    }

    /// <summary>
    /// 绑定GridView控件
    /// </summary>  
    public EVMETOR.ISHOP4.MODEL.PagingBase DataBindGridView(EVMETOR.ISHOP4.MODEL.PagingBase pageModel)
    {
        // Builds filters from the form and runs exactly one ItemOutDal query into pageModel, which
        // is returned to the caller. If no query branch applies, for example an unknown state
        // value, the model comes back unfilled.
        string itemNoname = txtItemNo.Text.Trim();
        string branchNo = txtBranchList.Text.Trim();
        string year = txtYear.Text.Trim();


        //判断是否为导入商品时的查询（增加导入商品时的查询权限）
        if (!chkQueryImport.Checked && txtBranchList.Text.ToString().Trim().Equals(string.Empty))
        {
            Alert("请选择机构！", this.Page);
            return pageModel;
        }

        string itemCls = "";
        string Sup = "";
        string Brand = "";
        string season = "";

        // The selected node's value goes to exactly one filter, chosen by tree mode; the root node
        // yields an empty filter.
        if (TVItemType.SelectedNode != null)
        {
            if (ddlTreeSelect.SelectedValue == "0")
            {
                itemCls = TVItemType.SelectedNode.Value.Trim();
            }
            else if (ddlTreeSelect.SelectedValue == "1")
            {
                Brand = TVItemType.SelectedNode.Value.Trim();
            }
            else if (ddlTreeSelect.SelectedValue == "2")
            {
                Sup = TVItemType.SelectedNode.Value.Trim();
            }
            else if (ddlTreeSelect.SelectedValue == "3")
            {
                season = TVItemType.SelectedNode.Value.Trim();
            }
        }

        string parentCls = "";
        if (itemNoname == "关键字可输入款号、品名、自编码、助记码进行查询")
        {
            itemNoname = "";
        }
        #region 库存量>0条件参数
        bool stockNotNil = chkStockNotNil.Checked;
        #endregion

        // A "|" list, from a diagnosis query, becomes a quoted SQL list with single quotes
        // doubled: "B1|B'2" gives "'B1','B''2'". A "|" at position 0 does not count, because
        // IndexOf must be greater than 0.
        if (branchNo.IndexOf('|') > 0)//如果机构编码中包含“|”,则该查询查询条件来自是诊断查询.按诊断的机构列表，组织机格这个输入函数的参数.
        {
            string branNo = string.Empty;
            string[] b = branchNo.Split('|');
            for (int i = 0; i < b.Length; i++)
            {
                string branchItem = b[i].Replace("'", "''");
                if (i == b.Length - 1)
                {
                    branNo = branNo + "'" + branchItem + "'";
                }
                else
                {
                    branNo = branNo + "'" + branchItem + "',";
                }
            }
            branchNo = branNo;
        }
        else if (!this.chkQueryImport.Checked)//当不是导入商品时的查询，转换成动态查询需要的机构参数                                 
        {
            // A single branch is quoted the same way, so "B1" becomes "'B1'"; in import mode
            // without "|" the text passes through unquoted.
            branchNo = "'" + branchNo.Replace("'", "''") + "'";
        }
        branchNo.TrimEnd(',');

        // An empty hidText means a normal query; any other value is a drill-down marker that picks
        // a different query.
        if (hidText.Text == "")
        {
            if (chkQueryImport.Checked)//如果查询导入的商品信息
            {
                // Import mode still honours the state radio: state "0" is passed as the in-transit
                // flag.
                bool isOrderState = rdoItemState.SelectedValue.Trim() == "0"; //在途商品
                //方法内根据传入的参数组织query的字符串，通过gvOrderList传过来的参数进行分页递归查询数据.
                _sio.QueryImportData(pageModel, BasePage.GVar.OperId, itemCls, Brand, Sup, season, itemNoname, branchNo, year, stockNotNil, isOrderState);
            }
            else
            {
                // State "0" lists all items, state "1" lists items by state.
                if (rdoItemState.SelectedValue.Trim() == "0")
                {
                    _sio.GetAll(pageModel, itemNoname, Sup, Brand, itemCls, season, year, branchNo, stockNotNil);
                }
                else if (rdoItemState.SelectedValue.Trim() == "1")
                {
                    _sio.GetItemsByState(pageModel, itemNoname, Sup, Brand, itemCls, season, year, branchNo, stockNotNil);
                }
            }
        }
        else//商品生命周期颜色族状态条分析效果
        {
            if (rdoItemState.SelectedValue.Trim() == "1")
            {
                // The marker is split on "/" and the first part picks the query: "0/start/end/n"
                // gives sale totals for a date range, "3/n" gives totals, "4" gives retired items
                // and disables stop, "5" gives items by state. Malformed parts make the date or
                // int parse throw.
                string[] str = hidText.Text.Trim().Split('/');
                switch (str[0])
                {
                    case "0": _sio.GetSaleTotal(Convert.ToDateTime(str[1]), Convert.ToDateTime(str[2]), int.Parse(str[3]), pageModel, itemNoname, Sup, Brand, itemCls);
                        btnStop.Disabled = false;
                        break;
                    case "3": _sio.GetTotal(int.Parse(str[1]), pageModel, itemNoname, Sup, Brand, itemCls);
                        btnStop.Disabled = false;
                        break;
                    case "4": _sio.GetOutItem(pageModel, itemNoname, Sup, Brand, itemCls);
                        btnStop.Disabled = true;
                        break;
                    case "5": _sio.GetItemsByState(pageModel, itemNoname, Sup, Brand, itemCls, season, year, branchNo, stockNotNil);
                        break;
                }



            }
            else
            {
                // With a marker set but state not "1", the marker is ignored and all items are
                // listed.
                _sio.GetAll(pageModel, itemNoname, Sup, Brand, itemCls, season, year, branchNo, stockNotNil);
            }
        }
        return pageModel;
    }

    protected void btnComeBack_Click(object sender, EventArgs e)
    {

        // Setting hidText to "5" makes the next bind, in state "1", use the by-state query.
        btnRecover.Disabled = false;
        btnOut.Disabled = true;
        hidText.Text = "5";

        gvOrderList.DataTableBing();
    }
    /// <summary>
    /// 商品恢复
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnRecover_Click(object sender, EventArgs e)
    {
        // Restores checked rows except items whose GetCombItemNo result is non-empty and whose
        // branch price row for that result has sale_flag "1", "2" or "3". These are the codes this
        // page passes to UpdateCombineItemSaleFlag for stop selling, retiring and stop buying.
        List<int> intList = GetSelectedRowIndex();
        if (intList.Count == 0)
        {
            Alert("您没有选择任何需要恢复的商品！", this.Page);
            return;
        }
        string itemNoList = "";
        /* 组合商品绑定开始 */
        StringBuilder itemNoListCombine = new StringBuilder();
        BDItemCombsplitBll objCombineSkinItem = new BDItemCombsplitBll();
        PCBranchPriceBll objPr = new PCBranchPriceBll();
        string pBranchHeader = string.Empty;

        for (int i = 0; i < intList.Count; i++)
        {
            int iRow = intList[i];
            int colItemNo = gvOrderList.GetColIndex("item_no");
            int precolBranchNo = gvOrderList.GetColIndex("branch_no");
            if (((GridView)gvOrderList).Rows[iRow].Cells[colItemNo].Text != "&nbsp;" && ((GridView)gvOrderList).Rows[iRow].Cells[precolBranchNo].Text != "&nbsp;")
            {
                //主商品不能被恢复
                string pItemno = ((GridView)gvOrderList).Rows[iRow].Cells[colItemNo].Text.Trim();
                string pItemNoChild = objCombineSkinItem.GetCombItemNo(pItemno);
                if (!string.IsNullOrEmpty(pItemNoChild))
                {
                    pBranchHeader = ((GridView)gvOrderList).Rows[iRow].Cells[precolBranchNo].Text.Trim();
                    DataTable dt = objPr.SelectPCBranchPriceInfo(pBranchHeader, pItemNoChild);
                    if (dt.Rows.Count > 0)
                    {
                        string state = dt.Rows[0]["sale_flag"].ToString();
                        if (state == "1" || state == "2" || state == "3")
                        {
                            itemNoListCombine.Append(pItemno + ",");
                            // A blocked item is only named in the message and never added to the
                            // restore list.
                            continue;
                        }
                    }
                }
                itemNoList += ((GridView)gvOrderList).Rows[iRow].Cells[colItemNo].Text.Trim() + "/" + ((GridView)gvOrderList).Rows[iRow].Cells[precolBranchNo].Text.Trim() + "/";
            }
        }
        // When every checked row was blocked, the message names them and no return follows; with
        // nothing blocked either, it ends here.
        if (itemNoList.Length == 0)
        {
            if (itemNoListCombine.Length > 0)
            {
                Alert("以下商品的主商品是被淘汰、停购或者停售，所以商品为 " + itemNoListCombine.ToString().TrimEnd(',') + " 不允许恢复！", this.Page);
            }
            else
            {
                Alert("您没有选择任何需要恢复的商品！", this.Page);
                return;
            }
        }
        // ItemRecover gets the same "item/branch/" list format as the other status calls.
        if (_sio.ItemRecover(itemNoList))
        {
            /* 组合商品更新绑定结束 */
            if (itemNoListCombine.Length > 0)
            {
                Alert("商品恢复成功！存在以下商品的主商品是被淘汰、停购或者停售，所以商品为 " + itemNoListCombine.ToString().TrimEnd(',') + " 不允许恢复！", this.Page);
            }
            else
            {
                Alert("商品恢复成功！", this.Page);
            }
        }
        else
        {
            Alert("商品恢复失败！", this.Page);
        }
        SetDate();
    }

    /// <summary>
    /// Returns the indexes of rows, on the current page only, whose first cell's first control is a
    /// checked CheckBox; callers use them to index the grid's Rows. A first control that is not a
    /// CheckBox makes the cast give null.
    /// </summary>
    private List<int> GetSelectedRowIndex()
    {
        List<int> intList = new List<int>();
        //查找该gv的外层容器GridView
        foreach (GridViewRow row in ((GridView)gvOrderList).Rows)
        {
            CheckBox chk = row.Cells[0].Controls[0] as CheckBox;
            if (chk.Checked)
            {
                intList.Add(row.RowIndex);
            }
        }
        return intList;
    }

    /// <summary>
    /// 改变查询条件，进行不同的查询操作
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void rdoItemState_SelectedIndexChanged(object sender, EventArgs e)
    {
        // State "0" enables only recovery; state "1" enables stop, retire and stop buy and
        // disables recovery.
        if (rdoItemState.SelectedValue.Trim() == "0")
        {
            btnStop.Disabled = true;
            btnOut.Disabled = true;
            btnStopBuy.Disabled = true;
            btnRecover.Disabled = false;
        }
        else if (rdoItemState.SelectedValue.Trim() == "1")
        {
            btnStop.Disabled = false;
            btnOut.Disabled = false;
            btnStopBuy.Disabled = false;
            btnRecover.Disabled = true;
        }

        // Changing state resets keyword, tree mode and tree, then shows an empty grid on page 0
        // instead of querying.
        txtItemNo.Text = "关键字可输入款号、品名、自编码、助记码进行查询";
        txtItemNo.ForeColor = System.Drawing.Color.Silver;
        ddlTreeSelect.SelectedIndex = 0;
        BindTree("所有类别");
        gvOrderList.CurrentPageIndex = 0;
        ((TemplateFieldEx)gvOrderList.Columns[1]).ColFlag = 0;
        gvOrderList.ResetEmptyData();
        ((TemplateFieldEx)gvOrderList.Columns[1]).ColFlag = 1;
    }

    /// <summary>
    /// 商品关系树 下拉选择框选中项改变事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ddlTreeSelect_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Each tree mode rebuilds the tree with its own root label; BindTree reads the same
        // dropdown value to pick the loader.
        if (ddlTreeSelect.SelectedValue == "0")
        {
            BindTree("所有类别");
        }
        else if (ddlTreeSelect.SelectedValue == "1")
        {
            BindTree("所有品牌");
        }
        else if (ddlTreeSelect.SelectedValue == "2")
        {
            BindTree("所有供应商");
        }
        else if (ddlTreeSelect.SelectedValue == "3")
        {
            BindTree("所有季节");
        }
        // hidClsPPSup is cleared, so a value held from the previous tree mode is not carried over.
        hidClsPPSup.Value = "";
    }
}
