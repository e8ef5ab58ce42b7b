/*
 * Queries order bills by date range, sheet number, status, branch, branch area, item, orderer,
 * phone and pay type, and shows them in a paged grid whose sheet numbers open a detail dialog. On
 * the first request Page_Load locks the branch and area pickers to the login context unless
 * cross-branch query is enabled, sets the default dates and binds the grid. GetConditions turns
 * the form into a key/value dictionary, and FabricDataBind adds grant and cross-branch flags
 * before asking the business layer for the rows. Filtering, export and printing call
 * FabricDataBind with GeAllData set and then apply the text in txtFiltrateOther as a DataView row
 * filter. Cancelling a bill checks its status first, writes the new status and then rebinds the
 * grid.
 */
using EVMETOR.Common;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.WebControl;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Aspose.Cells;
using Microsoft.Reporting.WebForms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;

public partial class ProCode_Weixin_WOrderBillQuery : BasePage
{

    #region 页面变量、对象定义

    /// <summary>
    /// 业务逻辑类
    /// </summary>
    private EVMETOR.ISHOP4.BLL.t_order_bill_weixin _bif = new EVMETOR.ISHOP4.BLL.t_order_bill_weixin();

    CommReport objprint = new CommReport();
    private static string strQurey = string.Empty;
    SYSColumnsBll _objColumnBll = new SYSColumnsBll();

    private static string branchNo = "";

    private static int index = 0;

    #endregion

    #region 事件处理

    protected void Page_Load(object sender, EventArgs e)
    {
        // Defaults are set only on the first GET, so on postbacks the typed conditions and the
        // current filter keep their posted values.
        if (!IsPostBack)
        {
            // Copies menuId into a hidden field so it travels with each posted form; the handlers
            // below still read menuId from the query string.
            if (Request.QueryString["menuId"]!=null)
            {
                hidMenuId.Value = Request.QueryString["menuId"].ToString();
            }

            // When worder_crossbranch_query is "1" both pickers stay editable, and FabricDataBind
            // passes the same setting on as cross_branch.
            if(PubClass.GetSystemValue("worder_crossbranch_query", "0") != "1")
            {
                // The branch picker is locked only when the login branch isn't "0000" and the
                // trade type isn't "1"; either of those leaves it open.
                if (GVar.LoginBranchNo != "0000" && GVar.TradeType != "1")
                {
                    txtBranchNo.ctlEnabled = false;
                    txtBranchNo.objNo.Text = GVar.LoginBranchNo;
                    txtBranchNo.objName.Text = GVar.LoginBranchName;
                }

                // 区域权限
                if (GVar.IsAreaOper)
                {
                    // Area operators get the area picker fixed to their own area.
                    txtBranchArea.ctlEnabled = false;
                    txtBranchArea.objNo.Text = GVar.CBranchAearNo;
                    txtBranchArea.objName.Text = GVar.CBranchAearName;
                }

                //客户只能看自己本门店的单据
                if (GVar.LoginBranchNo != "0000")
                {
                    // Every login branch other than "0000" also fixes the area picker, whatever
                    // the trade type. With trade type "1" the branch stays selectable, but the
                    // query still carries branch_clsno for the login area.
                    txtBranchArea.ctlEnabled = false;
                    txtBranchArea.objNo.Text = GVar.CBranchAearNo;
                    txtBranchArea.objName.Text = GVar.CBranchAearName;
                }
            }

            txtBranchNo.PageName = PageType.OtherList;

            int iDay = 0;
            // Sets the begin date Report_Query_day days back, so 7 gives today minus 7 days. A
            // value that doesn't parse as an integer falls back to one month back. The end date is
            // always today.
            if (int.TryParse(PubClass.GetSystemValue("Report_Query_day"), out iDay))
            {
                txtOperDate.Text = DateTime.Now.AddDays(-iDay).ToString("yyyy-MM-dd");
            }
            else
            {
                txtOperDate.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
            }

            txtOperDate.Text2 = DateTime.Now.ToString("yyyy-MM-dd");
            // Binds only after the defaults are in place, so the first grid load already uses
            // them.
            SetData();

            // Applies when pos_startweixin is "2", which is also the value used when it is unset.
            // The second RemoveAt(3) removes the item that was at index 4, because the first
            // removal shifts later items down, so the list needs at least five items.
            if (PubClass.GetSystemValue("pos_startweixin", "2") == "2")
            {
                rdoStatus.Items.RemoveAt(3);
                rdoStatus.Items.RemoveAt(3);
                btnDelete.Visible = false;
            }
        }



        // Registered on every request, postbacks included, so the layout script runs again after
        // each update. It sets divTree to the screen's available height less the window top and 79
        // pixels.
        RegisterJs2("divHegith", "SetDivHegith(2, '', 'divQuery');$('#divTree').height(window.screen.availHeight-window.screenTop - 79);", this.Page);
        
        // The grid's client id is written out in full here, so renaming the grid or its content
        // placeholder changes the id this script looks for.
        RegisterJs2("", "SetHeader('div_RootHeader','ctl00_MPContent_gvOrder', 'SheetDetailDiv')", this.Page);
    }

    private Dictionary<string, string> GetConditions()
    {
        // Each condition is added only when its field has a value, so an empty field puts no limit
        // on that key. Callers must not add these keys again, because Dictionary.Add throws on a
        // duplicate key.
        Dictionary<string, string> dicConditions = new Dictionary<string, string>();
        if (!string.IsNullOrEmpty(this.txtOperDate.Text.Trim()))
        {
            dicConditions.Add("beginDate", this.txtOperDate.Text.Trim());
        }

        if (!string.IsNullOrEmpty(this.txtOperDate.Text2.Trim()))
        {
            dicConditions.Add("endDate", this.txtOperDate.Text2.Trim());
        }

        if (!string.IsNullOrEmpty(txtOrderNo.Text.Trim()))
        {
            // Strips hyphens from the typed sheet number, so "AB-12-34" is sent as "AB1234".
            dicConditions.Add("sheet_no", txtOrderNo.Text.Trim().Replace("-", ""));
        }

        // The "-1" status item adds no status condition; any other item is sent as the status.
        if (rdoStatus.SelectedValue != "-1")
        {
            dicConditions.Add("status", rdoStatus.SelectedValue.ToString().Trim());
        }

        if (!string.IsNullOrEmpty(txtBranchNo.objNo.Text))
        {
            dicConditions.Add("branch_no", txtBranchNo.objNo.Text.Trim());
        }

        if (!string.IsNullOrEmpty(txtBranchArea.objNo.Text))
        {
            dicConditions.Add("branch_clsno", txtBranchArea.objNo.Text.Trim());
        }

        if (!string.IsNullOrEmpty(txtItemNo.objNo.Text))
        {
            dicConditions.Add("item_no", txtItemNo.objNo.Text.Trim());
        }

        if (!string.IsNullOrEmpty(txtOrderMan.Text.Trim()))
        {
            dicConditions.Add("orderman", txtOrderMan.Text.Trim());
        }

        if (!string.IsNullOrEmpty(txtTel.Text.Trim()))
        {
            dicConditions.Add("ordertel", txtTel.Text.Trim());
        }

        if (!string.IsNullOrEmpty(ddlPayType.SelectedValue.Trim()))
        {
            dicConditions.Add("paystatus", ddlPayType.SelectedValue.Trim());
        }


        //传入【当前登录门店编码、当前登录门店权限、表头角标位置】至后台，为了限制只能查看本门店数据
        if (GVar != null)
        {
            dicConditions.Add("LoginBranchNo", GVar.LoginBranchNo);
            dicConditions.Add("TradeType", GVar.TradeType);
            dicConditions.Add("BranchHeader", GVar.BranchHeader);
            dicConditions.Add("OperId", GVar.OperId); //单据查询只能查看自身录入的单据
        }
        // Sends pos_startweixin (default "2"), the same setting that hides the two status items
        // and the cancel button on first load.
        dicConditions.Add("version", PubClass.GetSystemValue("pos_startweixin", "2"));

        return dicConditions;
    }

    public void SetData()
    {
        // Shared by the first load, the query button and the hidden rebind button.
        this.gvOrder.DataTableBing();
    }

    /// <summary>
    /// 显示查询结果
    /// </summary>
    public void gvOrder_Bind()
    {
        // Loads the saved column settings for this menu, table 1 and operator before paging is
        // read, so the page model is built on the configured columns. The request must carry
        // menuId, or Trim fails on null.
        ColumnsSetting.GetSettings(Request["menuId"].Trim(), 1, GVar.OperId, this.gvOrder);
        // Takes the paging state from the grid, fills it with rows and writes it back, so the grid
        // shows the new page and totals.
        PagingBase pageModel = ColumnsSetting.GetPagingModel(gvOrder);
        FabricDataBind(pageModel);

        ColumnsSetting.SetPagingModel(pageModel, gvOrder);
    }

    public EVMETOR.ISHOP4.MODEL.PagingBase FabricDataBind(EVMETOR.ISHOP4.MODEL.PagingBase pageModel)
    {
        Dictionary<string, string> dicConditions = GetConditions();
        // FabricDataBind adds super_grant_flag and cross_branch. GetConditions sets neither key,
        // so these Add calls never clash.
        string strGrant = PubClass.GetSystemValue("super_grant_flag", "0");

        // With the system flag "1", the operator's own super_grant_flag is read from the operator
        // table, or "0" if it can't be read. The lookup must return a row, because Rows[0] is
        // read. With any other system value "0" is sent.
        if (strGrant.Equals("1"))
        {
            SYSOperatorBll bll = new SYSOperatorBll();
            DataTable dt = bll.SelectOperatorById(GVar.OperId);
            dicConditions.Add("super_grant_flag", SIString.TryStr(dt.Rows[0]["super_grant_flag"], "0"));
        }
        else
        {
            dicConditions.Add("super_grant_flag", "0");
        }
        dicConditions.Add("cross_branch", PubClass.GetSystemValue("worder_crossbranch_query", "0"));
        // Callers that need every matching row, not one page, set GeAllData on the model before
        // calling and read ResultDt.
        pageModel = this._bif.GetOrderListSumarry(pageModel, dicConditions);

        return pageModel;
    }

    protected void gvOrder_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            int ordercol = -1;
            ordercol = gvOrder.GetColIndex("sheet_no");
            string strSheetNo = (e.Row.DataItem as DataRowView)["sheet_no"].ToString().Trim();
            // Rows with a blank sheet number get no link. This covers the empty padding rows that
            // btnfil_Click binds when nothing matches.
            if (strSheetNo == "") return;
            string strJS = "";

            //应收、实收单据详情
            strJS = "var iWidth=650;var iHeight=500;var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;";
            // The dialog URL carries the sheet number plus the current begin date, end date and
            // branch, so the detail page uses the same range as the list.
            strJS += "window.showModalDialog('WOrderBillDetail.aspx?menuId=4501&sheet_no=" + strSheetNo + "&beginDate=" + this.txtOperDate.Text.Trim() + "&endDate=" + this.txtOperDate.Text2.Trim() + "&branch_no=" + txtBranchNo.objNo.Text.Trim();
            // Math.random() as the filter value makes every dialog URL different, so a cached
            // detail page isn't reused.
            strJS += "&filter='+Math.random(), window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px; center=yes; scroll=no; resizable=no; status=no');";

            // Only the cell's first control is changed, so the sheet_no column has to render a
            // HyperLink as its first control.
            if (ordercol >= 0 && strSheetNo.Trim() != "")
            {
                ((HyperLink)e.Row.Cells[ordercol].Controls[0]).NavigateUrl = "javascript:" + strJS;
                ((HyperLink)e.Row.Cells[ordercol].Controls[0]).Style.Add("text-decoration", "underline");
                ((HyperLink)e.Row.Cells[ordercol].Controls[0]).Attributes.Add("onmouseover", "this.style.color='red';");
                ((HyperLink)e.Row.Cells[ordercol].Controls[0]).Attributes.Add("onmouseout", "this.style.color='black';");
            }
        }
    }

    //列表显示设置
    public void btnSet_Click(object sender, EventArgs e)
    {
        string menuId = Request.QueryString["menuId"].ToString(); //当前菜单
        int tableId = 1;
        // Uses table 1, the same table id that gvOrder_Bind loads, so settings saved here apply to
        // this grid. btnQuery's client id is passed along with the grid.
        BasePage.OpenColumnsSettingWindow(menuId, tableId, GVar.OperId, this.gvOrder, this.Page, this.btnQuery.ClientID, null);
    }

    //过滤
    protected void btnFilter_Click(object sender, EventArgs e)
    {
        // Filtering needs rows, so an empty grid only shows an alert.
        if (gvOrder.RowCount == 0)
        {
            BasePage.Alert("当前列表无数据，不能过滤！", Page);
            return;
        }

        string menuId = Request.QueryString["menuId"].ToString(); //当前菜单
        int tableId = 1;
        string operId = GVar.OperId;
        // Checks column settings for the same menu, table 1 and operator that the filter page
        // receives in its URL.
        ColumnsSetting.CheckSettings(menuId, tableId, operId, gvOrder);
        // The ticks value in t gives each dialog URL a distinct query string.
        string url = "../../CommonPage/FiltrateWhere.aspx?t=" + DateTime.Now.Ticks + "&frm_id=" + HttpUtility.UrlEncode(menuId) + "&table_id=" + tableId + "&oper_id=" + operId;
        ScriptManager.RegisterStartupScript(this.btnFilter, this.GetType(), "SHOW", "<script>var iWidth=550;var iHeight=429;var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2; var val=window.showModalDialog('" + HttpUtility.JavaScriptStringEncode(url) + "', window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px; center=yes; scroll=no; resizable=no; status=no');var setColumnsCallback = function(val){if(val){document.getElementById('" + btnfil.ClientID + "').click();}}</script>", false);
    }

    //过滤数据
    protected void btnfil_Click(object sender, EventArgs e)
    {
        string strQury = this.txtFiltrateOther.Text;
        // With empty filter text nothing is rebound and the grid keeps its current content.
        if (!string.IsNullOrEmpty(strQury))
        {
            strQury = this.CreateFiltrateWhere(strQury);
            PagingBase objPage = new EVMETOR.ISHOP4.MODEL.PagingBase();
            // Fetches every matching row, so the filter runs over the whole query result and not
            // just the visible page.
            objPage.GeAllData = true;
            DataTable dtAll = FabricDataBind(objPage).ResultDt;
            DataView dv = new DataView(dtAll);
            dv.RowFilter = strQury;

            if (dv.Count > 0)
            {
                this.gvOrder.DataSource = dv;
                this.gvOrder.DataBind();

                Dictionary<string, decimal> dicSum = new Dictionary<string, decimal>();

                // This local counter advances on every column, summed or not, so it always equals
                // the cell position. It hides the static field of the same name.
                int index = 0;
                foreach (DataControlField dataColumn in this.gvOrder.Columns)
                {
                    IDataField df = dataColumn as IDataField;
                    if (df.IsSum)
                    {
                        decimal dValue = new decimal(0);
                        foreach (GridViewRow gvr in this.gvOrder.Rows)
                        {
                            // Sums are read back from the rendered cell text, so each summed cell
                            // must hold text that parses as a decimal in the current culture.
                            dValue += Convert.ToDecimal(gvr.Cells[index].Text);
                        }
                        dicSum.Add(df.ColName, dValue);
                    }
                    index++;
                }

                // Stores the sums on the columns; the second DataBind is what shows them in the
                // grid.
                ColumnsSetting.SetDicSum(this.gvOrder.Columns, dicSum);

                this.gvOrder.DataBind();

            }
            else
            {
                // When nothing matches, binds a copy of the schema holding PageSize empty rows (20
                // rows for a page size of 20), so the grid keeps its height. Sums are set to zero,
                // and the first cell of each row is cleared after binding so no row numbers show.
                DataTable dt = dtAll.Clone();
                for (int i = 0; i < this.gvOrder.PageSize; i++)
                {
                    dt.Rows.Add(dt.NewRow());
                }

                this.gvOrder.DataSource = dt;

                foreach (DataControlField dataColumn in this.gvOrder.Columns)
                {
                    IDataField df = dataColumn as IDataField;
                    df.SumDec = 0;
                }

                this.gvOrder.DataBind();

                foreach (GridViewRow gvr in this.gvOrder.Rows)
                {
                    gvr.Cells[0].Text = null;
                }
            }
        }
    }

    //导出
    protected void btnExport_Click(object sender, EventArgs e)
    {
        // Export needs rows in the grid.
        if (this.gvOrder.RowCount == 0)
        {
            BasePage.Alert("当前列表无数据，不能导出！", this.Page);
            return;
        }

        //判断是不是演示版本，是演示版本就不打印
        if (GVar.IsDemo || GVar.IsNoneDog)
        {
            // In demo or IsNoneDog state, export is refused unless print_demo_use is "1".
            string printSet = PubClass.GetSystemValue("print_demo_use");
            if (printSet != "1")
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "commprint", "<script>alert('演示版或无锁状态下,不支持导出功能！');</script>", false);
                return;
            }
        }

        CommReport printobj = new CommReport();
        PagingBase objPage = new EVMETOR.ISHOP4.MODEL.PagingBase();
        //表头设置信息并且赋值报表打印类
        string strMenuId = Request.QueryString["MenuId"].ToString();

        // Export later reads these three parameters back by position, so the order (operator,
        // title, search time) must stay. The search time is left empty.
        ReportParameter rp1 = new ReportParameter("inoper_id", GVar.OperName);
        ReportParameter rp2 = new ReportParameter("print_title", CommonBLL.GetMenuName(strMenuId).Trim());
        ReportParameter rp3 = new ReportParameter("searchTime", "");
        ReportParameter[] param = { rp1, rp2, rp3 };//绑定表头的参数
        //实体信息
        objPage.GeAllData = true;

        printobj.menuId = strMenuId;
        printobj.listDf = gvOrder.Columns;
        printobj.rptParam = param;

        string strQury = this.txtFiltrateOther.Text;
        // Applies the same row filter as btnfil_Click, so the file matches the filtered grid.
        // Without filter text, every row of the current query is exported, not only the visible
        // page.
        if (!string.IsNullOrEmpty(strQury))
        {
            strQury = CreateFiltrateWhere(strQury);
            DataTable dtAll = FabricDataBind(objPage).ResultDt;
            DataView dv = new DataView(dtAll);
            dv.RowFilter = strQury;
            printobj.dtdata = dv.ToTable();
        }
        else
        {
            printobj.dtdata = FabricDataBind(objPage).ResultDt;
        }

        // Takes the file name's prefix from the print title, which is the menu name.
        string menuName = printobj.rptParam[1].Values[0];
        // The name is the title, a "yyyy-MM-dd_HHmmss" timestamp and ".xlsx", so two exports of
        // the same menu within one second get the same name.
        string xlsName = menuName + DateTime.Now.ToString("yyyy-MM-dd_HHmmss") + ".xlsx";
        // 新建导出目录
        string exportDir = GenerateExportDir();
        // Uses the physical path to write the file and the relative ExportFiles/ path for the
        // browser.
        string xlsFile = exportDir + "\\" + xlsName;
        string xlsPath = "ExportFiles/" + xlsName;

        // 不需要打印，而是直接导出
        // NPOI
        IWorkbook workbook = ReportExcel.GenerateExcelData(new Dictionary<string, string> { { "inoper_id", printobj.rptParam[0].Values[0] },
                                                                                            { "print_title", printobj.rptParam[1].Values[0] },
                                                                                            { "searchTime", printobj.rptParam[2].Values[0] }},
                                                                                            printobj);
        // The using block closes the stream once the NPOI workbook is written.
        using (var fs = File.OpenWrite(xlsFile))
        {
            workbook.Write(fs);
        }
        // Hands the client script Export the relative path of the new file.
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "onrptexport", "<script>Export('" + xlsPath + "');</script>", false);

    }


    /// <summary>
    /// 根据gridview的绑定列格式化datatable
    /// </summary>
    /// <param name="targetDt"></param>
    /// <param name="formatCols"></param>
    /// <returns></returns>
    private DataTable dtFormat(DataTable targetDt, DataControlFieldCollection formatCols)
    {
        // Holds the header names of the columns kept so far, which the clean-up pass below uses to
        // decide what to drop.
        List<string> dicVaule = new List<string>();//记录重命名后的列名
        List<string> fomartdic = new List<string>();//可以格式化的列

        //重命名，调换位置，删除多余的列头
        int colIndex = 0; //循环列的位置
        // Walks the grid columns in display order. Each matching data column is moved to position
        // colIndex and renamed to its header. For example, grid columns [row number, sheet_no
        // titled 单号, hidden amount] leave the table as [行号, 单号].
        foreach (DataControlField col in formatCols)
        {
            EVMETOR.WebControl.BoundFieldEx fieldEx = col as BoundFieldEx;
            if (fieldEx != null && targetDt.Columns.IndexOf(fieldEx.DataField) != -1) //判断是否是绑定列
            {
                //绑定列
                targetDt.Columns[fieldEx.DataField].SetOrdinal(colIndex++);
                //重命名
                targetDt.Columns[fieldEx.DataField].ColumnName = fieldEx.HeaderText;
                dicVaule.Add(fieldEx.HeaderText);

                // A hidden or unpermitted column is removed again, and colIndex steps back so the
                // next kept column takes its slot.
                if (!fieldEx.Visible || fieldEx.ColVisible == false || !PriceGrant(col))
                {
                    targetDt.Columns.Remove(fieldEx.HeaderText);
                    dicVaule.Remove(fieldEx.HeaderText);
                    colIndex--;
                }


            }
            else
            {
                EVMETOR.WebControl.HyperLinkFieldEx fieldEx1 = col as HyperLinkFieldEx;
                if (fieldEx1 != null && targetDt.Columns.IndexOf(fieldEx1.DataTextField) != -1)  //判断是否是超链接
                {
                    //超链接列
                    targetDt.Columns[fieldEx1.DataTextField].SetOrdinal(colIndex++);
                    //重命名
                    targetDt.Columns[fieldEx1.DataTextField].ColumnName = fieldEx1.HeaderText;
                    dicVaule.Add(fieldEx1.HeaderText);
                    if (!fieldEx1.Visible || fieldEx1.ColVisible == false || !PriceGrant(col))
                    {
                        targetDt.Columns.Remove(fieldEx1.HeaderText);
                        dicVaule.Remove(fieldEx1.HeaderText);
                        colIndex--;
                    }

                }
                else
                {
                    EVMETOR.WebControl.TemplateFieldEx fieldEx2 = col as TemplateFieldEx;
                    // A template column with ColFlag 1 adds the 行号 column at the current position
                    // instead of moving a data column.
                    if (fieldEx2 != null && fieldEx2.ColFlag == 1) //判断是否是行号列
                    {

                        dicVaule.Add(fieldEx2.HeaderText);
                        targetDt.Columns.Add("行号").SetOrdinal(colIndex++);
                        if (!fieldEx2.Visible || fieldEx2.ColVisible == false || !PriceGrant(col))
                        {
                            targetDt.Columns.Remove(fieldEx2.ColName);
                            dicVaule.Remove(fieldEx2.HeaderText);
                            colIndex--;
                        }
                    }
                }
            }

        }

        //根据是否显示，删除多余列头
        DataColumn[] collections = new DataColumn[targetDt.Columns.Count];
        // Copies the columns to an array first, because removing from Columns while enumerating it
        // would throw.
        targetDt.Columns.CopyTo(collections, 0);
        foreach (DataColumn dc in collections)
        {
            // Drops every column not kept above except 行号, such as raw query columns the grid
            // doesn't show.
            if (dicVaule.IndexOf(dc.ColumnName) == -1 && dc.ColumnName != "行号")
            {
                targetDt.Columns.Remove(dc.ColumnName);
            }
        }

        //表格内容格式化
        DataTable newDt = targetDt.Clone(); //复制表结构信息
        // Clone copies only the schema, and a column's DataType can be changed only while the
        // column holds no data, so every column becomes string here.
        newDt.Clear();
        //保证记录数据类型相同，规定为string
        foreach (DataColumn col in newDt.Columns)
        {
            col.DataType = typeof(string);
        }
        int index = 1;//显示序号
        foreach (DataRow row in targetDt.Rows)
        {
            DataRow newRow = newDt.NewRow();
            // Copies the source values into string columns. The first column is then overwritten
            // with a 1-based sequence, so the row number must end up in the first position.
            newRow.ItemArray = row.ItemArray;

            newRow[0] = index++;

            foreach (DataControlField col in formatCols)
            {
                // Formats only columns that survived under their header name, and only when the
                // column is permitted, has a format type other than None and holds a non-empty
                // value. Other values keep their copied text.
                if (targetDt.Columns.Contains(col.HeaderText))
                {
                    var bfv = col as BoundFieldEx;
                    if (bfv != null && PriceGrant(col) && bfv.GlobalFormat != GlobalFormatType.None && !String.IsNullOrEmpty(row[col.HeaderText].ToString()))
                    {
                        newRow[bfv.HeaderText] = this.formatter(row[bfv.HeaderText].ToString(), bfv.GlobalFormat, bfv.GlobalFormatString);
                    }
                    else
                    {
                        var hlv = col as HyperLinkFieldEx;
                        if (hlv != null && PriceGrant(col) && hlv.GlobalFormat != GlobalFormatType.None && !String.IsNullOrEmpty(row[col.HeaderText].ToString()))
                        {
                            newRow[hlv.HeaderText] = this.formatter(row[hlv.HeaderText].ToString(), hlv.GlobalFormat, hlv.GlobalFormatString);
                        }
                        else
                        {
                            var tfv = col as TemplateFieldEx;
                            if (tfv != null && PriceGrant(col) && tfv.GlobalFormat != GlobalFormatType.None && !String.IsNullOrEmpty(row[col.HeaderText].ToString()))
                            {
                                newRow[tfv.HeaderText] = this.formatter(row[tfv.HeaderText].ToString(), tfv.GlobalFormat, tfv.GlobalFormatString);
                            }
                        }
                    }
                }
            }

            newDt.Rows.Add(newRow);

        }

        targetDt.AcceptChanges();
        newDt.AcceptChanges();

        return newDt;
    }



    #region 系统列权限判断

    /// <summary>
    /// 判断是否有权限访问
    /// </summary>
    private bool PriceGrant(DataControlField col)
    {
        bool flag = true;

        IDataField df = col as IDataField;
        // Operator "1001" skips every check and is allowed all columns.
        if (!GVar.OperId.Trim().Equals("1001"))
        {
            // PriceGrantN checks character N-1 of PriceRight for "1". For example, "101000" allows
            // grants 1 and 3 and denies 2, 4, 5 and 6. Substring throws if PriceRight is shorter
            // than the position checked.
            switch (df.PriceGrant)
            {
                case PriceGrantType.PriceGrant1:
                    if (!GVar.PriceRight.Substring(0, 1).Equals("1"))
                    {
                        flag = false;
                    }
                    break;
                case PriceGrantType.PriceGrant2:
                    if (!GVar.PriceRight.Substring(1, 1).Equals("1"))
                    {
                        flag = false;
                    }
                    break;
                case PriceGrantType.PriceGrant3:
                    if (!GVar.PriceRight.Substring(2, 1).Equals("1"))
                    {
                        flag = false;
                    }
                    break;
                case PriceGrantType.PriceGrant4:
                    if (!GVar.PriceRight.Substring(3, 1).Equals("1"))
                    {
                        flag = false;
                    }
                    break;
                case PriceGrantType.PriceGrant5:
                    if (!GVar.PriceRight.Substring(4, 1).Equals("1"))
                    {
                        flag = false;
                    }
                    break;
                case PriceGrantType.PriceGrant6:
                    if (!GVar.PriceRight.Substring(5, 1).Equals("1"))
                    {
                        flag = false;
                    }
                    break;
                // Columns with any other grant type are always allowed.
                default:
                    break;
            }
        }
        return flag;
    }
    #endregion

    #region 导出当前的列格式化处理


    /// <summary>
    /// 根据gridview的列格式化 目前支持的格式化类型 日期格式 整数格式 浮点格式 
    /// </summary>
    /// <param name="value"></param>
    /// <param name="type"></param>
    /// <param name="formatStr"></param>
    /// <returns></returns>
    private string formatter(string value, GlobalFormatType type, string formatStr)
    {
        string newValue = value;
        switch (type)
        {
            case GlobalFormatType.DateTime_yyyyMMdd:
            {
                // Parses with the current culture, and text that isn't a date throws.
                DateTime time = DateTime.Parse(value);

                newValue = time.ToString(formatStr);
                // In a custom format "/" means the culture's date separator, so a culture using
                // "-" would print dashes. The replace forces slashes for this one format.
                if (formatStr.Trim() == "yyyy/MM/dd")
                {
                    newValue = newValue.Replace("-", "/");
                }
                break;
            }
            case GlobalFormatType.DateTime_yyyyMMdd_HHmmss:
                newValue = DateTime.Parse(value).ToString(formatStr);
                break;
            case GlobalFormatType.Float_Amount:
            case GlobalFormatType.Float_Qty:
            case GlobalFormatType.Float_price:
            case GlobalFormatType.Float_Rebate:
            case GlobalFormatType.Number:
                // Parses and reformats the number, so "12.5" with "0.00" becomes "12.50". Text
                // that isn't a number throws.
                newValue = decimal.Parse(value).ToString(formatStr);
                break;
            default:
                break;
        }
        // Unknown format types return the value unchanged.
        return newValue;
    }

    #endregion
    /// <summary>
    /// 新建导出路径
    /// </summary>
    /// <returns></returns>
    public virtual string GenerateExportDir()
    {
        string dir = HttpContext.Current.Server.MapPath("~/ExportFiles");
        // The access rule is added only when the folder is first created; an existing folder is
        // used as it is.
        if (!Directory.Exists(dir))
        {
            DirectoryInfo dirinfo = Directory.CreateDirectory(dir);
            DirectorySecurity dird = new DirectorySecurity();
            // Grants IIS_IUSRS Modify with ContainerInherit and InheritOnly, which in Windows ACL
            // terms applies the rule to subfolders rather than to the folder itself.
            dird.AddAccessRule(new FileSystemAccessRule("IIS_IUSRS", FileSystemRights.Modify, InheritanceFlags.ContainerInherit, PropagationFlags.InheritOnly, AccessControlType.Allow));
            dirinfo.SetAccessControl(dird);
        }
        return dir;
    }

    /// <summary>
    /// 刷新
    /// </summary>
    protected void btnRefresh_Click(object sender, EventArgs e)
    {
        // Unlike btnQuery_Click, it neither clears the filter text nor resets the page index.
        this.gvOrder.DataTableBing();
    }

    /// <summary>
    /// 取消
    /// </summary>
    protected void btnDelete_Click(object sender, EventArgs e)
    {
        // Builds the update from the sheet number in hidSheetNo: status 2, the operator name and
        // the memo text.
        string sheetNo = this.hidSheetNo.Text.Trim();
        EVMETOR.ISHOP4.MODEL.t_order_bill_weixin model = new EVMETOR.ISHOP4.MODEL.t_order_bill_weixin();
        model.sheet_no = sheetNo;
        model.status = 2;
        model.modify_oper = GVar.OperName;
        model.memo = this.txtMemo.Text;

        // The status check comes before the update. When ValidStatus returns true the alert
        // reports the bill as processed or cancelled, and the grid is rebound so the current
        // status shows.
        if (_bif.ValidStatus(sheetNo))
        {
            BasePage.Alert("订单[" + sheetNo + "]现处于已处理或取消状态，不能取消！", this.Page);
            this.gvOrder.DataTableBing();
            return;
        }

        // A false result from UpdateStatus shows no message and doesn't rebind.
        if (_bif.UpdateStatus(model))
        {
            BasePage.Alert("取消成功!", this.Page);
            this.gvOrder.DataTableBing();
        }

    }


    /// <summary>
    /// 关闭
    /// </summary>
    protected void btnReturn_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// 查询
    /// </summary>
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // Clears the filter and returns to the first page, so a new query isn't narrowed by an old
        // filter or left on a page past its end.
        this.txtFiltrateOther.Text = "";
        this.gvOrder.CurrentPageIndex = 0;
        this.SetData();

    }
    /// <summary>
    /// 隐藏的按扭事件 用于重新绑定数据响应其它按扭的点击事件
    /// </summary>
    protected void hidBtn_Click(object sender, EventArgs e)
    {
        // Rebinds with the current conditions whenever it is clicked.
        this.SetData();
    }

    protected void btnPrint_Click(object sender, EventArgs e)
    {

        // Printing follows the same empty-grid check and demo gate as export.
        if (this.gvOrder.RowCount == 0)
        {
            BasePage.Alert("当前列表无数据，不能打印！", this.Page);
            return;
        }

        //判断是不是演示版本，是演示版本就不打印
        if (GVar.IsDemo || GVar.IsNoneDog)
        {
            string printSet = PubClass.GetSystemValue("print_demo_use");
            if (printSet != "1")
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "commprint", "<script>alert('演示版或无锁状态下,不支持打印功能！');</script>", false);
                return;
            }
        }

        CommReport printobj = new CommReport();
        //表头设置信息并且赋值报表打印类
        string strMenuId = Request.QueryString["MenuId"].ToString();
        // Passes the report layout name to the report page in the URL.
        string strReportName = "BasicCode";

        ReportParameter rp1 = new ReportParameter("inoper_id", GVar.OperName);
        ReportParameter rp2 = new ReportParameter("print_title", CommonBLL.GetMenuName(strMenuId).Trim());
        ReportParameter rp3 = new ReportParameter("searchTime", "");
        ReportParameter[] param = { rp1, rp2, rp3 };//绑定表头的参数
        //实体信息
        PagingBase objPage = new EVMETOR.ISHOP4.MODEL.PagingBase();
        objPage.GeAllData = true;

        printobj.menuId = strMenuId;
        printobj.listDf = gvOrder.Columns;
        printobj.rptParam = param;
        // Fetches all rows first and filters only when filter text is present, so the printout
        // matches the filtered grid.
        DataTable dtPrint = FabricDataBind(objPage).ResultDt;
        string strQury = this.txtFiltrateOther.Text;
        if (!string.IsNullOrEmpty(strQury))
        {
            DataView dv = new DataView(dtPrint);
            dv.RowFilter = CreateFiltrateWhere(strQury);
            dtPrint = dv.ToTable();
        }
        printobj.dtdata = dtPrint;

        // Keeps the prepared report in session state so it outlives this request for the report
        // window opened next.
        Session["pintQryData"] = printobj;
        // Opens the report window, passing menuid through ScriptUrlParam, and resizes it to the
        // screen's available width and height.
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "onrptprint", "<script>var win=window.open('../../RdlcDoc/ReportShow.aspx?ReportName=" + strReportName + "&menuid=" + ScriptUrlParam(strMenuId) + "','newwindow','top=0,left=0,menubar=no, scrollbars=no,location=no,resizable=yes');var h = screen.availHeight;var w = screen.availWidth;win.resizeTo(w,h);window.opener=null;window.open('','_self');  </script>", false);


    }


    #endregion

}
