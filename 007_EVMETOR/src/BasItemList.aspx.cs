/*
 * Code-behind for an item list page: a tree on the left, a paged item grid, and print and Excel
 * export. The tree is built in one of eight modes chosen by ddlTreeSelect (category, brand,
 * region/supplier, custom attribute, season, fabric, age group, price feature). Selecting a node,
 * or running a keyword query, rebinds the grid through DataBindGridView. That same query path also
 * feeds the in-memory filter, print and both exports, each of which asks for all rows (GeAllData)
 * rather than one page. State is carried between postbacks in ViewState (strQurey), hidden fields
 * (hidItemN0 for the selected item, hidClsPPSup for the selected node, txtFiltrateOther for the
 * JSON filter conditions) and session keys for print data. Edit dialogs and the column-settings
 * window are opened by startup scripts and call back through btnRefresh.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.WebControl;
using System.Collections.Generic;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.HSSF.Util;
using Microsoft.Reporting.WebForms;
using System.Linq;
using System.Web.Services;
using Newtonsoft.Json;
using EVMETOR.ESHOP5.Common;
using System.ComponentModel;
using System.Data.SqlClient;
using EVMETOR.ESHOP5.Entity;
using System.IO;
using System.Security.AccessControl;

public partial class ProCode_Bas_BasItemList : BasePage
{
    #region 变量
    /// <summary>
    /// Business-layer helpers held as instance fields; ASP.NET builds a new page object for each
    /// request, so each request gets its own instances.
    /// </summary>
    private BDItemClsBll _objItemClsBll = new BDItemClsBll();
    private BDItemInfoBll _objItemInfoBll = new BDItemInfoBll();
    private BDBaseCodeBll _objBasecode = new BDBaseCodeBll();
    private BDSupcustInfoBll _objSupcustBll = new BDSupcustInfoBll();
    private BDSupcustClsBll _objSupClsBll = new BDSupcustClsBll();
    private BDItemBrandBll _objItembrandBll = new BDItemBrandBll();
    private SYSColumnsBll _objColumnBll = new SYSColumnsBll();
    /// <summary>
    /// Replaced with a fresh CommReport by btnPrint_Click and btnExportBarcode_ServerClick before
    /// use, so this initial instance carries nothing between clicks.
    /// </summary>
    private CommReport objprint = new CommReport();
    /// <summary>
    /// Static so that the static page method GetPrintObj can reach it, but the storage is the
    /// current user's session, so each user sees their own value. btnPrint_Click stores the JSON of
    /// the rows it prepared; until then the getter returns null.
    /// </summary>
    private static object PrintObj
    {
        get { return HttpContext.Current.Session["BasItemList_PrintObj"]; }
        set { HttpContext.Current.Session["BasItemList_PrintObj"] = value; }
    }
    /// <summary>
    /// 关键字文本
    /// </summary>
    public string QueryKeyWord = "关键字可输入款号、品名、自编码、助记码进行查询";
    /// <summary>
    /// 是否进行查询 1是
    /// </summary>
    private string strQurey
    {
        // Falls back to an empty string when nothing is stored yet. DataBindGridView uses the
        // keyword only when this is "1"; btnQuery_Click sets "0" or "1", and choosing a tree node
        // resets it to empty.
        get { return (ViewState["strQurey"] as string) ?? string.Empty; }
        set { ViewState["strQurey"] = value; }
    }
    /// <summary>
    /// 界面刷新第几页
    /// </summary>
    private static int index = 0;

    #endregion

    /// <summary>
    /// 弹出窗口的高度---商品添加编辑
    /// </summary>
    private static string _editDialogHeight = "600";
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, so the keyword box shows silver while it
        // holds the placeholder and black once real text is typed.
        if (txtItemNo.Text == QueryKeyWord)
        {
            txtItemNo.ForeColor = Color.Silver;
        }
        else
        {
            txtItemNo.ForeColor = Color.Black;
        }

        // One-time setup on first load: dynamic columns, client handlers, tree. Later postbacks
        // rely on the controls keeping this state.
        if (!IsPostBack)
        {
            // Copied into a hidden field for client script. Most server handlers still read
            // Request.QueryString["menuId"] directly and call ToString on it, so they need the
            // parameter on the URL.
            if (Request.QueryString["menuId"] != null)
            {
                hidMenuId.Value = Request.QueryString["menuId"].ToString();
            }

            // Columns from GetItemProColumn are appended after the columns declared in markup, and
            // before InitUI looks columns up by data field name.
            List<BoundFieldEx> pcols = GetItemProColumn();
            foreach (BoundFieldEx col in pcols)
            {
                gvOrderList.Columns.Add(col);
            }

            //--------------------------美观主义-----------------------------begin
            txtItemNo.Attributes.Add("onkeydown", "if(event.keyCode==13) { $('#" + btnQuery.ClientID + "').click();return false;}");
            // Both keyword boxes map Enter (keyCode 13) to a jQuery click on their own search
            // button and return false so the browser's default Enter submit does not also fire.
            txtKeys.Attributes.Add("onkeydown", "if(event.keyCode==13) { $('#" + btnSrch.ClientID + "').click();return false;}");
            // The client checks receive the hidden field's client id, where the selected item
            // number is kept; a false result cancels the postback before btnDelete_Click,
            // btnModify_Click or btnCopy_Click run.
            btnDelete.Attributes.Add("onclick", "if(!RunCheck('" + hidItemN0.ClientID + "')) return false;");
            btnModify.Attributes.Add("onclick", "if(!ModifyCheck('" + hidItemN0.ClientID + "')) return false;");
            btnCopy.Attributes.Add("onclick", "if(!CopyCheck('" + hidItemN0.ClientID + "')) return false;");
            // The setting key is spelled "diabled_export" and defaults to "0". When it is "1" both
            // export buttons are disabled here, and both server export handlers check the same
            // setting again.
            if (PubClass.GetSystemValue("diabled_export", "0").Equals("1"))
            {
                this.btnExport.Disabled = true;
                this.btnExportBarcode.Disabled = true;
            }

            //--------------------------美观主义-----------------------------end

            InitUI();
            // The tree is built on first load while the grid is reset to its empty state; rows
            // appear only after a node is selected or a query is run.
            this.BindTree();
            gvOrderList.ResetEmptyData();
        }
        // Registered on every request, postbacks included, so the size and header script runs
        // after each round trip. The second call names the grid by its rendered client id, which
        // depends on the master page's naming container.
        BasePage.RegisterJs("SetDivHegith(2, '', 'divQuery');SetDivTreeHeightIn5();", this.Page);
        BasePage.RegisterJs2("", "SetHeader('div_RootHeader','ctl00_MPContent_gvOrderList', 'SheetDetailDiv')", this.Page);
    }
    //赋值商品属性信息名称
    protected void InitUI()
    {
        //1.获取该店商品名称
        string pro_code1 = PubClass.GetSystemValue("item_pro_code1").Trim();
        // Each setting is read as text; when it starts with "1", the text from index 2 onward
        // becomes the header of the matching grid column and that column is made visible. For
        // example, "1:Color" gives the header "Color". Values not starting with "1" leave the
        // column as configured. A value of exactly "1" makes Substring(2) throw.
        string pro_code2 = PubClass.GetSystemValue("item_pro_code2").Trim();
        string pro_code3 = PubClass.GetSystemValue("item_pro_code3").Trim();
        string pro_code4 = PubClass.GetSystemValue("item_pro_code4").Trim();
        string pro_code5 = PubClass.GetSystemValue("item_pro_code5").Trim();
        string pro_code6 = PubClass.GetSystemValue("item_pro_code6").Trim();
        string pro_code7 = PubClass.GetSystemValue("item_pro_code7").Trim();
        string pro_code8 = PubClass.GetSystemValue("item_pro_code8").Trim();
        string pro_code9 = PubClass.GetSystemValue("item_pro_code9").Trim();
        // Settings 10 to 15 use letter-suffixed keys, M, F, G, H, N and J, mapped in that order
        // onto columns pro_code10 to pro_code15.
        string pro_code10 = PubClass.GetSystemValue("item_pro_codeM").Trim();
        string pro_code11 = PubClass.GetSystemValue("item_pro_codeF").Trim();
        string pro_code12 = PubClass.GetSystemValue("item_pro_codeG").Trim();
        string pro_code13 = PubClass.GetSystemValue("item_pro_codeH").Trim();
        string pro_code14 = PubClass.GetSystemValue("item_pro_codeN").Trim();
        string pro_code15 = PubClass.GetSystemValue("item_pro_codeJ").Trim();
        //2.为：商品列表-自定义属性1等 赋值
        string strTmp = "";
        // Substring(2) skips the "1" and whatever single character follows it, so any
        // one-character separator works. The temporary string is trimmed before becoming the
        // header.
        if (pro_code1.StartsWith("1"))
        {
            strTmp = pro_code1.Substring(2);
            (gvOrderList.GetColumn("pro_code1") as BoundFieldEx).ColVisible = true;
            gvOrderList.GetColumn("pro_code1").HeaderText = strTmp.Trim();
            strTmp = "";
        }
        if (pro_code2.StartsWith("1"))
        {
            strTmp = pro_code2.Substring(2);
            (gvOrderList.GetColumn("pro_code2") as BoundFieldEx).ColVisible = true;
            gvOrderList.GetColumn("pro_code2").HeaderText = strTmp.Trim();
            strTmp = "";
        }
        if (pro_code3.StartsWith("1"))
        {
            strTmp = pro_code3.Substring(2);
            (gvOrderList.GetColumn("pro_code3") as BoundFieldEx).ColVisible = true;
            gvOrderList.GetColumn("pro_code3").HeaderText = strTmp.Trim();
            strTmp = "";
        }
        if (pro_code4.StartsWith("1"))
        {
            strTmp = pro_code4.Substring(2);
            (gvOrderList.GetColumn("pro_code4") as BoundFieldEx).ColVisible = true;
            gvOrderList.GetColumn("pro_code4").HeaderText = strTmp.Trim();
            strTmp = "";
        }
        if (pro_code5.StartsWith("1"))
        {
            strTmp = pro_code5.Substring(2);
            (gvOrderList.GetColumn("pro_code5") as BoundFieldEx).ColVisible = true;
            gvOrderList.GetColumn("pro_code5").HeaderText = strTmp.Trim();
            strTmp = "";
        }
        if (pro_code6.StartsWith("1"))
        {
            strTmp = pro_code6.Substring(2);
            (gvOrderList.GetColumn("pro_code6") as BoundFieldEx).ColVisible = true;
            gvOrderList.GetColumn("pro_code6").HeaderText = strTmp.Trim();
            strTmp = "";
        }
        if (pro_code7.StartsWith("1"))
        {
            strTmp = pro_code7.Substring(2);
            (gvOrderList.GetColumn("pro_code7") as BoundFieldEx).ColVisible = true;
            gvOrderList.GetColumn("pro_code7").HeaderText = strTmp.Trim();
            strTmp = "";
        }
        if (pro_code8.StartsWith("1"))
        {
            strTmp = pro_code8.Substring(2);
            (gvOrderList.GetColumn("pro_code8") as BoundFieldEx).ColVisible = true;
            gvOrderList.GetColumn("pro_code8").HeaderText = strTmp.Trim();
            strTmp = "";
        }
        if (pro_code9.StartsWith("1"))
        {
            strTmp = pro_code9.Substring(2);
            (gvOrderList.GetColumn("pro_code9") as BoundFieldEx).ColVisible = true;
            gvOrderList.GetColumn("pro_code9").HeaderText = strTmp.Trim();
            strTmp = "";
        }
        if (pro_code10.StartsWith("1"))
        {
            strTmp = pro_code10.Substring(2);
            (gvOrderList.GetColumn("pro_code10") as BoundFieldEx).ColVisible = true;
            gvOrderList.GetColumn("pro_code10").HeaderText = strTmp.Trim();
            strTmp = "";
        }
        if (pro_code11.StartsWith("1"))
        {
            strTmp = pro_code11.Substring(2);
            (gvOrderList.GetColumn("pro_code11") as BoundFieldEx).ColVisible = true;
            gvOrderList.GetColumn("pro_code11").HeaderText = strTmp.Trim();
            strTmp = "";
        }
        if (pro_code12.StartsWith("1"))
        {
            strTmp = pro_code12.Substring(2);
            (gvOrderList.GetColumn("pro_code12") as BoundFieldEx).ColVisible = true;
            gvOrderList.GetColumn("pro_code12").HeaderText = strTmp.Trim();
            strTmp = "";
        }
        if (pro_code13.StartsWith("1"))
        {
            strTmp = pro_code13.Substring(2);
            (gvOrderList.GetColumn("pro_code13") as BoundFieldEx).ColVisible = true;
            gvOrderList.GetColumn("pro_code13").HeaderText = strTmp.Trim();
            strTmp = "";
        }
        if (pro_code14.StartsWith("1"))
        {
            strTmp = pro_code14.Substring(2);
            (gvOrderList.GetColumn("pro_code14") as BoundFieldEx).ColVisible = true;
            gvOrderList.GetColumn("pro_code14").HeaderText = strTmp.Trim();
            strTmp = "";
        }
        if (pro_code15.StartsWith("1"))
        {
            strTmp = pro_code15.Substring(2);
            (gvOrderList.GetColumn("pro_code15") as BoundFieldEx).ColVisible = true;
            gvOrderList.GetColumn("pro_code15").HeaderText = strTmp.Trim();
            strTmp = "";
        }
    }

    protected void gvOrderList_Bind()
    {

        // Loads this operator's saved column settings for the menu and table 1 into the grid,
        // reads the paging state from the grid, queries one page, and writes the updated paging
        // state back. Request["menuId"] must be present or Trim throws.
        ColumnsSetting.GetSettings(Request["menuId"].Trim(), 1, BasePage.GVar.OperId, gvOrderList);
        PagingBase pageModel = ColumnsSetting.GetPagingModel(gvOrderList);

        pageModel = DataBindGridView(pageModel);

        ColumnsSetting.SetPagingModel(pageModel, gvOrderList);
        DataTable tem_runningdtail = null;
        // Keeps only the rownum and item_no columns of the page just loaded, duplicates included
        // (ToTable with false); a result lacking either column makes this throw.
        tem_runningdtail = pageModel.ResultDt.DefaultView.ToTable(false, new string[] { "rownum", "item_no" });

        Session["CataGlory"] = null;//出现错误：在缓存引擎中已存在相同的键。试图将索引插入到二级索引中时，键值不唯一。
        Session["CataGlory"] = tem_runningdtail;

    }
    //action下拉事件
    protected void gvOrderList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // Header, footer and pager rows are skipped; only data rows get the edit link.
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Builds the script that opens BasItemImput.aspx in a modal dialog in edit mode
            // (type=3), with the row's item number passed through PubClass.ConvertStringToNumbers
            // and the grid's row count as gvCount. The script goes into a javascript: URL, which
            // the browser percent-decodes once before running it. The escaped menuId therefore has
            // "%" re-escaped: "a b" becomes "a%20b", then "a%2520b", and the dialog receives
            // "a%20b". Math.random gives each opening a distinct URL.
            string Action = string.Format("var iWidth=700;var iHeight={0};var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;\r\n                        window.showModalDialog('BasItemImput.aspx?menuId={1}&item_no=" + PubClass.ConvertStringToNumbers((e.Row.DataItem as System.Data.DataRowView)["item_no"].ToString().Trim()) + "&type=3&Refreshid=" + btnRefresh.ClientID + "&gvCount=" + gvOrderList.RowCount + "&filter='+Math.random(), window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px; title=商品编辑; center=yes; scroll=no; resizable=no; status=no');", _editDialogHeight, Uri.EscapeDataString(Request.QueryString["menuId"].ToString()).Replace("%", "%25"));
            // GetColIndex yields a negative index when the item_no column is not in the grid, and
            // then the link is left untouched. Otherwise the cell's first control is taken to be
            // the HyperLink.
            int idx = gvOrderList.GetColIndex("item_no");
            if (idx >= 0)
            {
                (e.Row.Cells[idx].Controls[0] as HyperLink).NavigateUrl = "javascript:" + Action;
                (e.Row.Cells[idx].Controls[0] as HyperLink).Style.Add("text-decoration", "underline");
            }
        }
    }

    protected void btnModify_Click(object sender, EventArgs e)
    {
        // Keeps the current page number in the static index before the dialog opens.
        index = gvOrderList.CurrentPageIndex;
        //商品明细
        string Action = string.Format("var iWidth=700;var iHeight={0};var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;", _editDialogHeight);
        // Same dialog as the row link, but the item comes from hidItemN0, set on the client when a
        // row is chosen. The script is emitted inside a script block rather than a URL, so menuId
        // is escaped only once. Startup scripts with the same type and key "SHOW" are registered
        // only once per request.
        System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOW", "<script> " + Action + "window.showModalDialog('BasItemImput.aspx?menuId=" + Uri.EscapeDataString(Request.QueryString["menuId"].ToString()) + "&item_no=" + PubClass.ConvertStringToNumbers(hidItemN0.Text.Trim()) + "&type=3&Refreshid=" + btnRefresh.ClientID + "&filter='+Math.random(), window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px; title=商品编辑; center=yes; scroll=no; resizable=no; status=no');</script>", false);
    }

    protected void btnDelete_Click(object sender, EventArgs e)
    {

        // Does nothing when no item is selected; the client-side RunCheck guards the same case
        // before the postback.
        if (!string.IsNullOrEmpty(hidItemN0.Text))
        {
            // Del returns an affected count; the operation log entry is written only when it is
            // above zero, while the alert shows AlterMessage whatever the outcome.
            int i = _objItemInfoBll.Del(hidItemN0.Text.Trim());
            if (i > 0)
            {
                PubClass.GetOperLog("商品删除", string.Format("商品<{0}>被删除", hidItemN0.Text.Trim()), "D", hidItemN0.Text.Trim(), "t_bd_item_info");
            }
            // The selection is cleared before rebinding so a later modify, copy or delete cannot
            // target the removed item.
            hidItemN0.Text = "";
            BasePage.Alert(_objItemInfoBll.AlterMessage, this.Page);
            gvOrderList.DataTableBing();
        }
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // An empty box or the placeholder clears the text and sets strQurey to "0", so
        // DataBindGridView sends an empty QureyStr. Any other text sets "1" and is used as the
        // search term.
        if (txtItemNo.Text == QueryKeyWord || txtItemNo.Text.Trim() == "")
        {
            txtItemNo.Text = "";
            strQurey = "0";
        }
        else
        {
            strQurey = "1";
        }
        // A new query drops the JSON filter conditions and returns to the first page, so the
        // results are not narrowed by an earlier filter.
        txtFiltrateOther.Text = "";
        gvOrderList.CurrentPageIndex = 0;
        index = 0;
        gvOrderList.DataTableBing();

        txtItemNo.Focus();
    }

    protected void btnCopy_Click(object sender, EventArgs e)
    {
        // Same as btnModify_Click except the dialog opens in type=2 mode with a different title;
        // the selected item in hidItemN0 is the one passed to it.
        index = gvOrderList.CurrentPageIndex;
        string Action = string.Format("var iWidth=700;var iHeight={0};var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;", _editDialogHeight);
        System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOW", "<script> " + Action + "window.showModalDialog('BasItemImput.aspx?menuId=" + Uri.EscapeDataString(Request.QueryString["menuId"].ToString()) + "&item_no=" + PubClass.ConvertStringToNumbers(hidItemN0.Text.Trim()) + "&type=2&Refreshid=" + btnRefresh.ClientID + "&filter='+Math.random(), window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px; title=新增商品; center=yes; scroll=no; resizable=no; status=no');</script>", false);
    }

    /// <summary>
    /// 商品列设置
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSet_Click(object sender, EventArgs e)
    {
        // Opens the column-settings window for this menu, table 1 and the current operator.
        // btnRefresh's client id is passed so the window can trigger a grid refresh when it
        // closes.
        string menuId = Request.QueryString["menuId"].ToString();
        int tableId = 1;

        BasePage.OpenColumnsSettingWindow(menuId, tableId, BasePage.GVar.OperId, gvOrderList, this.Page, btnRefresh.ClientID, "BasItemList");
    }

    protected void ddlTreeSelect_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Changing the tree mode goes back to the first page and puts the placeholder "关键字检索" into
        // the tree keyword box. GetSrchKeys ignores text containing it, so the new tree is built
        // unfiltered.
        gvOrderList.CurrentPageIndex = 0;
        txtKeys.Text = "关键字检索";
        BindTree();
    }
    protected void btnSrch_Click(object sender, EventArgs e)
    {
        // Rebuilds the tree using the current tree keyword; the grid is not rebound here.
        BindTree();
    }

    protected void btnFilter_Click(object sender, EventArgs e)
    {
        // Filtering is refused while the grid is empty.
        if (gvOrderList.RowCount == 0)
        {
            BasePage.Alert("当前列表无数据，不能过滤！", this.Page);
            return;
        }
        string frm_id = Request.QueryString["menuId"].ToString();
        int table_id = 1;
        string oper_id = BasePage.GVar.OperId;
        // Called with the same menu id, table 1 and operator id that the filter page receives in
        // its URL below.
        ColumnsSetting.CheckSettings(frm_id, table_id, oper_id, gvOrderList);

        // DateTime.Now.Ticks makes each dialog URL distinct; the menu and operator ids are
        // URL-escaped.
        String url = "../../CommonPage/FiltrateWhere.aspx?t=" + DateTime.Now.Ticks + "&frm_id=" + Uri.EscapeDataString(frm_id) + "&table_id=" + table_id + "&oper_id=" + Uri.EscapeDataString(oper_id);
        // Opens the filter dialog and defines setColumnsCallback, which clicks the hidden btnfil
        // button when given a truthy value.
        System.Web.UI.ScriptManager.RegisterStartupScript(this.btnFilter, this.GetType(), "SHOW", "<script>var iWidth=550;var iHeight=429;var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2; var val=window.showModalDialog('" + url + "', window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px; center=yes; scroll=no; resizable=no; status=no');var setColumnsCallback = function(val){if(val){document.getElementById('" + btnfil.ClientID + "').click();}}</script>", false);
    }

    protected void btnfil_Click(object sender, EventArgs e)
    {
        // txtFiltrateOther holds the filter conditions as a JSON list of FiltrateWhereModel; when
        // it is empty this handler does nothing.
        string filter_where = this.txtFiltrateOther.Text;
        if (!string.IsNullOrEmpty(filter_where))
        {
            //对中文解码
            filter_where = CreateFiltrateWhere(filter_where);
            // GeAllData asks for every matching row rather than one page, because the filter runs
            // in memory over the full result.
            PagingBase pageModel = new PagingBase();
            pageModel.GeAllData = true;
            DataTable tmpdt = DataBindGridView(pageModel, false).ResultDt;

            // The raw JSON is deserialized again, separately from the converted expression, to
            // check each value against its column type. For a decimal column, a value "abc" fails
            // TypeConverter.IsValid and the alert names the grid column's header. Conditions on
            // columns missing from the table are not checked.
            List<FiltrateWhereModel> listWhere = Newtonsoft.Json.JsonConvert.DeserializeObject<List<FiltrateWhereModel>>(this.txtFiltrateOther.Text);
            foreach (var item in listWhere)
            {
                if (tmpdt.Columns.Contains(item.Text))
                {
                    Type type = tmpdt.Columns[item.Text].DataType;
                    var tc = TypeDescriptor.GetConverter(type);

                    if (!tc.IsValid(item.Value))
                    {
                        BasePage.Alert(string.Format("列：[{0}]过虑条件的数据类型不匹配！", gvOrderList.GetColumn(item.Text).HeaderText), this.Page);
                        return;
                    }
                }
            }

            // The condition text becomes a DataView RowFilter. RowCount is set to the filtered
            // count so the grid's pager matches, and when no row passes, the grid shows its empty
            // state.
            DataView dvTmp = new DataView(tmpdt);
            dvTmp.RowFilter = filter_where;
            if (dvTmp.Count > 0)
            {
                gvOrderList.RowCount = dvTmp.Count;
                gvOrderList.DataSource = dvTmp;
                gvOrderList.DataBind();
            }
            else
            {
                gvOrderList.ResetEmptyData();
            }
        }

    }

    protected void btnPrint_Click(object sender, EventArgs e)
    {
        // Printing is refused while the grid is empty.
        if (gvOrderList.RowCount == 0)
        {
            BasePage.Alert("当前列表无数据，不能打印！", this.Page);
            return;
        }

        // In demo mode or when IsNoneDog is set, printing works only when the print_demo_use
        // setting is "1".
        if (BasePage.GVar.IsDemo || BasePage.GVar.IsNoneDog)
        {
            if (PubClass.GetSystemValue("print_demo_use") != "1")
            {
                System.Web.UI.ScriptManager.RegisterStartupScript(this, this.GetType(), "commprint", "<script>alert('演示版或无锁状态下,不支持打印功能！');</script>", false);
                return;
            }
        }
        // Report parameters: the operator name, the menu name as title, and an empty search time.
        // The grid's columns go with the data so the report can lay them out.
        objprint = new CommReport();
        string menuId = Request.QueryString["MenuId"].ToString();
        ReportParameter param_oper = new ReportParameter("inoper_id", BasePage.GVar.OperName);
        ReportParameter param_title = new ReportParameter("print_title", EVMETOR.ISHOP4.BLL.CommonBLL.GetMenuName(menuId).Trim());
        ReportParameter param_time = new ReportParameter("searchTime", "");

        ReportParameter[] printParam = new ReportParameter[] { param_oper, param_title, param_time };

        PagingBase pageModel = new PagingBase();
        pageModel.GeAllData = true;
        objprint.menuId = menuId;
        objprint.listDf = gvOrderList.Columns;
        objprint.rptParam = printParam;
        // When filter conditions exist, the full unpaged result is narrowed by the same RowFilter
        // conversion used in btnfil_Click, so the printout matches what the filtered grid showed.
        string filter_where = this.txtFiltrateOther.Text;
        if (!string.IsNullOrEmpty(filter_where))
        {
            //对中文解码
            filter_where = CreateFiltrateWhere(filter_where);
            DataTable tmpdt = DataBindGridView(pageModel, false).ResultDt;
            DataView dvTmp = new DataView(tmpdt);
            dvTmp.RowFilter = filter_where;
            objprint.dtdata = dvTmp.ToTable();
        }
        else
        {
            objprint.dtdata = DataBindGridView(pageModel, false).ResultDt;
        }
        // The report object is kept in session under "pintQryData" and its rows as JSON in
        // PrintObj, which GetPrintObj returns. The client Print function is registered as a
        // startup script.
        Session["pintQryData"] = objprint;
        PrintObj = objprint.dtdata.ToJson();
        System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "onrptprint", "<script>Print();</script>", false);
    }

    #region 商品导出Excel

    protected void btnExport_Click(object sender, EventArgs e)
    {
        // Server-side repeat of the setting that disables the export buttons in Page_Load.
        if (PubClass.GetSystemValue("diabled_export", "0").Equals("1"))
        {
            BasePage.Alert("您的系统暂不支持导出功能！", this.Page);
            return;
        }
        if (gvOrderList.RowCount == 0)
        {
            BasePage.Alert("当前列表无数据，不能导出！", this.Page);
            return;
        }
        if (BasePage.GVar.IsDemo || BasePage.GVar.IsNoneDog)
        {
            if (PubClass.GetSystemValue("print_demo_use") != "1")
            {
                System.Web.UI.ScriptManager.RegisterStartupScript(this, this.GetType(), "commprint", "<script>alert('演示版或无锁状态下,不支持导出功能！');</script>", false);
                return;
            }
        }

        // Built like the print data in btnPrint_Click, but kept local; the title parameter at
        // index 1 later becomes the file name prefix.
        CommReport exportReport = new CommReport();
        PagingBase pageModel = new PagingBase();
        string menuId = Request.QueryString["MenuId"].ToString();
        ReportParameter param_oper = new ReportParameter("inoper_id", BasePage.GVar.OperName);
        ReportParameter param_title = new ReportParameter("print_title", EVMETOR.ISHOP4.BLL.CommonBLL.GetMenuName(menuId).Trim());
        ReportParameter param_time = new ReportParameter("searchTime", "");

        ReportParameter[] exportParam = new ReportParameter[] { param_oper, param_title, param_time };

        pageModel.GeAllData = true;
        exportReport.menuId = menuId;
        exportReport.listDf = gvOrderList.Columns;
        exportReport.rptParam = exportParam;
        string filter_where = this.txtFiltrateOther.Text;
        if (!string.IsNullOrEmpty(filter_where))
        {
            //对中文解码
            filter_where = CreateFiltrateWhere(filter_where);
            DataTable tmpdt = DataBindGridView(pageModel, false).ResultDt;
            DataView dvTmp = new DataView(tmpdt);
            dvTmp.RowFilter = filter_where;
            exportReport.dtdata = dvTmp.ToTable();
        }
        else
        {
            exportReport.dtdata = DataBindGridView(pageModel, false).ResultDt;
        }

        // The row limit defaults to 1000000 and can be lowered by the maxExportCount setting. The
        // setting is read with decimal.Parse, outside the try block, so a non-numeric value throws
        // from this handler, and a value above 1000000 is refused.
        decimal maxExportCount = 1000000;
        string _maxExportCount = PubClass.GetSystemValue("maxExportCount");
        if (!string.IsNullOrEmpty(_maxExportCount))
        {
            maxExportCount = decimal.Parse(_maxExportCount);
        }

        if (maxExportCount > 1000000)
        {
            BasePage.Alert("最大导出数量参数不允许大于1000000！", this.Page);
            return;
        }

        if (exportReport.dtdata.Rows.Count > maxExportCount)
        {
            BasePage.Alert("导出数据超过最大限制值：" + maxExportCount, this.Page);
            return;
        }

        // From 65535 rows up, the export switches to .xlsx through GenerateExcelXLSXZip with 50000
        // passed as its size argument, and the download link points to a .zip with the same base
        // name. Smaller results are written as one .xls. For example, 70000 rows produce a link to
        // "ExportFiles/<title><timestamp>.zip".
        bool isZip = exportReport.dtdata.Rows.Count >= 65535;
        string title = exportReport.rptParam[1].Values[0];
        // The timestamp has one-second resolution, so two exports of the same menu in the same
        // second get the same file name.
        string fileName = title + DateTime.Now.ToString("yyyy-MM-dd_HHmmss");
        string excelFileName = "";
        if (isZip)
        {
            excelFileName = fileName + ".xlsx";
        }
        else
        {
            excelFileName = fileName + ".xls";
        }
        // The file is written under the physical ~/ExportFiles folder, while the client receives
        // the matching relative URL.
        string fileFullName = Path.Combine(GenerateExportDir(), excelFileName);
        string excelUrlPath = "ExportFiles/" + excelFileName;
        try
        {
            // Order matters. dtFormat first renames data columns to their grid headers and drops
            // hidden or unauthorised ones; Formate then finds its columns by those header names;
            // HidColumn removes, again by header text, columns whose ColVisible is false.
            exportReport.dtdata = dtFormat(exportReport.dtdata, exportReport.listDf);
            exportReport.dtdata = Formate(exportReport.dtdata);
            exportReport.dtdata = HidColumn(exportReport.dtdata, exportReport.listDf);
            string outFilePath = fileFullName;
            if (isZip)
            {
                ExcelHelper.GenerateExcelXLSXZip(exportReport.dtdata, fileFullName, 50000, ref outFilePath);
                excelUrlPath = "ExportFiles/" + fileName + ".zip";
            }
            else
            {
                ExcelHelper.GenerateExcel(exportReport.dtdata, fileFullName);
            }
            // The client Export function receives the relative URL of the file, or of the zip for
            // large results.
            System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "onrptexport", "<script>Export('" + excelUrlPath + "');</script>", false);
        }
        catch (Exception ex)
        {
            // Any failure while formatting or writing the file is reported in an alert with the
            // exception message.
            BasePage.Alert("导出数据异常" + ex.Message, this.Page);
        }
    }

    /// <summary>
    /// 移除不显示的列
    /// </summary>
    protected DataTable HidColumn(DataTable targetDt, DataControlFieldCollection formatCols)
    {
        // Goes over the grid columns and removes, by HeaderText, the table column of each
        // BoundFieldEx, HyperLinkFieldEx or TemplateFieldEx (the last only with ColFlag 1) whose
        // ColVisible is false. It expects a table already renamed by dtFormat. A grid column whose
        // header is not found in the table matches none of the branches and is skipped, and that
        // includes headers given a numeric suffix by dtFormat.
        foreach (DataControlField col in formatCols)
        {
            BoundFieldEx boundCol = col as BoundFieldEx;
            if (boundCol != null && targetDt.Columns.IndexOf(boundCol.HeaderText) != -1)
            {
                string headerText = boundCol.HeaderText;
                if (!boundCol.ColVisible)
                {
                    targetDt.Columns.Remove(headerText);
                }
            }
            else
            {
                HyperLinkFieldEx linkCol = col as HyperLinkFieldEx;
                if (linkCol != null && targetDt.Columns.IndexOf(linkCol.HeaderText) != -1)
                {
                    string headerText = linkCol.HeaderText;
                    if (!linkCol.ColVisible)
                    {
                        targetDt.Columns.Remove(headerText);
                    }
                }
                else
                {
                    TemplateFieldEx templateCol = col as TemplateFieldEx;
                    if (templateCol != null && templateCol.ColFlag == 1 && targetDt.Columns.IndexOf(templateCol.HeaderText) != -1)
                    {
                        string headerText = templateCol.HeaderText;
                        if (!templateCol.ColVisible)
                        {
                            targetDt.Columns.Remove(headerText);
                        }
                    }
                }
            }
        }
        return targetDt;
    }

    /// <summary>
    /// 获取导出文件目录，不存在则创建
    /// </summary>
    public virtual string GenerateExportDir()
    {
        // Resolves ~/ExportFiles on disk and creates it only when missing. The access rule is
        // applied only at creation, and grants IIS_IUSRS Modify with ContainerInherit and
        // InheritOnly flags. The method is virtual, so a derived page can return another folder.
        string exportDir = HttpContext.Current.Server.MapPath("~/ExportFiles");
        if (!Directory.Exists(exportDir))
        {
            DirectoryInfo dirInfo = Directory.CreateDirectory(exportDir);
            DirectorySecurity dirSecurity = new DirectorySecurity();
            dirSecurity.AddAccessRule(new FileSystemAccessRule("IIS_IUSRS", FileSystemRights.Modify, InheritanceFlags.ContainerInherit, PropagationFlags.InheritOnly, AccessControlType.Allow));
            dirInfo.SetAccessControl(dirSecurity);
        }
        return exportDir;
    }

    /// <summary>
    /// 格式化毛利率及日期列
    /// </summary>
    public DataTable Formate(DataTable dt)
    {
        try
        {
            // Adds string copies of the margin and the two date columns, fills them row by row,
            // drops the originals and renames the copies. The columns keep their names but now
            // hold display text. The new margin column is placed at ordinal 15 and the date
            // columns at the end. If anything throws (a missing column, fewer than 16 columns for
            // SetOrdinal(15), an unparsable value), the empty catch returns the table as changed
            // so far.
            dt.Columns.Add("毛利率1").SetOrdinal(15);
            dt.Columns.Add("建档日期1");
            dt.Columns.Add("修改日期1");
            foreach (DataRow dr in dt.Rows)
            {
                if (!string.IsNullOrEmpty(dr["毛利率"].ToString()))
                {
                    // Ratio to percentage with two decimals: 0.2534 becomes 25.34 and is shown as
                    // "25.34%". Empty or DBNull values leave the new cell empty.
                    dr["毛利率1"] = Math.Round(decimal.Parse(dr["毛利率"].ToString()) * 100, 2).ToString() + "%";
                }
                if (!string.IsNullOrEmpty(dr["建档日期"].ToString()))
                {
                    // With .NET custom formats, "yyy" writes at least three year digits, so a
                    // four-digit year comes out the same as with "yyyy".
                    dr["建档日期1"] = Convert.ToDateTime(dr["建档日期"]).ToString("yyy-MM-dd");
                }
                if (!string.IsNullOrEmpty(dr["修改日期"].ToString()))
                {
                    dr["修改日期1"] = Convert.ToDateTime(dr["修改日期"]).ToString("yyy-MM-dd");
                }
            }
            dt.Columns.Remove("毛利率");
            dt.Columns.Remove("建档日期");
            dt.Columns.Remove("修改日期");
            dt.Columns["毛利率1"].ColumnName = "毛利率";
            dt.Columns["建档日期1"].ColumnName = "建档日期";
            dt.Columns["修改日期1"].ColumnName = "修改日期";
        }
        catch
        {
        }
        return dt;
    }

    /// <summary>
    /// 价格列权限
    /// </summary>
    private bool PriceGrant(DataControlField col)
    {
        // Grants by default, and operator "1001" skips every check. For others, PriceRight is read
        // as positional flags where '1' grants: index 0 cost, 1 in-price, 2 dispatch, 3 trade, 4
        // sale, 5 wholesale. With PriceRight "101000", cost and dispatch columns are kept and the
        // other price columns are dropped. Columns whose PriceGrant matches no case are always
        // granted. PriceRight must be long enough for the position checked.
        bool hasGrant = true;
        IDataField dataField = col as IDataField;
        if (!BasePage.GVar.OperId.Trim().Equals("1001"))
        {
            switch (dataField.PriceGrant)
            {
                case PriceGrantType.CostPrice:
                    if (!BasePage.GVar.PriceRight.Substring(0, 1).Equals("1"))
                    {
                        hasGrant = false;
                    }
                    break;
                case PriceGrantType.InPrice:
                    if (!BasePage.GVar.PriceRight.Substring(1, 1).Equals("1"))
                    {
                        hasGrant = false;
                    }
                    break;
                case PriceGrantType.DispatchPrice:
                    if (!BasePage.GVar.PriceRight.Substring(2, 1).Equals("1"))
                    {
                        hasGrant = false;
                    }
                    break;
                case PriceGrantType.TradePrice:
                    if (!BasePage.GVar.PriceRight.Substring(3, 1).Equals("1"))
                    {
                        hasGrant = false;
                    }
                    break;
                case PriceGrantType.SalePrice:
                    if (!BasePage.GVar.PriceRight.Substring(4, 1).Equals("1"))
                    {
                        hasGrant = false;
                    }
                    break;
                case PriceGrantType.WholesalePrice:
                    if (!BasePage.GVar.PriceRight.Substring(5, 1).Equals("1"))
                    {
                        hasGrant = false;
                    }
                    break;
            }
        }
        return hasGrant;
    }

    /// <summary>
    /// 按列设置整理导出数据的列顺序与列名
    /// </summary>
    private DataTable dtFormat(DataTable targetDt, DataControlFieldCollection formatCols)
    {
        // Walks the grid's columns in display order. Each bound or hyperlink column found in the
        // table is moved to the next ordinal and renamed to its header. A repeated header gets "_"
        // plus a random number from 0 to 99. The column is removed again when the field is not
        // Visible or PriceGrant denies it. Template columns with ColFlag 1 are not moved or
        // renamed; only their header is recorded.
        List<string> exportCols = new List<string>();
        int ordinal = 0;
        foreach (DataControlField col in formatCols)
        {
            BoundFieldEx boundCol = col as BoundFieldEx;
            if (boundCol != null && targetDt.Columns.IndexOf(boundCol.DataField) != -1)
            {
                targetDt.Columns[boundCol.DataField].SetOrdinal(ordinal++);
                string headerText = boundCol.HeaderText;
                if (exportCols.Contains(headerText))
                {
                    headerText = headerText + "_" + new Random().Next(0, 100).ToString();
                }
                targetDt.Columns[boundCol.DataField].ColumnName = headerText;
                exportCols.Add(headerText);
                if (!boundCol.Visible || !PriceGrant(col))
                {
                    targetDt.Columns.Remove(headerText);
                    exportCols.Remove(headerText);
                }
            }
            else
            {
                HyperLinkFieldEx linkCol = col as HyperLinkFieldEx;
                if (linkCol != null && targetDt.Columns.IndexOf(linkCol.DataTextField) != -1)
                {
                    targetDt.Columns[linkCol.DataTextField].SetOrdinal(ordinal++);
                    string headerText = linkCol.HeaderText;
                    if (exportCols.Contains(headerText))
                    {
                        headerText = headerText + "_" + new Random().Next(0, 100).ToString();
                    }
                    targetDt.Columns[linkCol.DataTextField].ColumnName = headerText;
                    exportCols.Add(headerText);
                    if (!linkCol.Visible || !PriceGrant(col))
                    {
                        targetDt.Columns.Remove(headerText);
                        exportCols.Remove(headerText);
                    }
                }
                else
                {
                    TemplateFieldEx templateCol = col as TemplateFieldEx;
                    if (templateCol != null && templateCol.ColFlag == 1)
                    {
                        string headerText = templateCol.HeaderText;
                        if (exportCols.Contains(headerText))
                        {
                            headerText = headerText + "_" + new Random().Next(0, 100).ToString();
                        }
                        exportCols.Add(headerText);
                        if (!templateCol.Visible || !PriceGrant(col))
                        {
                            targetDt.Columns.Remove(headerText);
                            exportCols.Remove(headerText);
                        }
                    }
                }
            }
        }

        // The columns are copied to an array first because the loop removes from the collection it
        // would otherwise be enumerating. Every column not recorded above is dropped, except "行号".
        // For example, with a table [行号, item_no, sale_price, extra] and a grid of item_no "Code"
        // plus a sale price without rights, the result is [Code, 行号].
        DataColumn[] allColumns = new DataColumn[targetDt.Columns.Count];
        targetDt.Columns.CopyTo(allColumns, 0);
        foreach (DataColumn column in allColumns)
        {
            if (exportCols.IndexOf(column.ColumnName) == -1 && column.ColumnName != "行号")
            {
                targetDt.Columns.Remove(column.ColumnName);
            }
        }
        targetDt.AcceptChanges();
        return targetDt;
    }

    /// <summary>
    /// 按格式类型格式化值
    /// </summary>
    private string formatter(string value, GlobalFormatType type, string formatStr)
    {
        // Converts text for display by format type. Date and DateTime values are parsed and
        // reformatted, and the numeric kinds go through decimal.Parse: "12.5" with "0.00" gives
        // "12.50". Any other type returns the value unchanged, and an unparsable value throws.
        string result = value;
        switch (type)
        {
            case GlobalFormatType.Date:
                DateTime dateValue = DateTime.Parse(value);
                result = dateValue.ToString(formatStr);
                // In .NET custom formats "/" is the culture's date separator, which can be "-", so
                // for this exact pattern the dashes are replaced to force slashes.
                if (formatStr.Trim() == "yyyy/MM/dd")
                {
                    result = result.Replace("-", "/");
                }
                break;
            case GlobalFormatType.DateTime:
                result = DateTime.Parse(value).ToString(formatStr);
                break;
            case GlobalFormatType.Price:
            case GlobalFormatType.Amount:
            case GlobalFormatType.Quantity:
            case GlobalFormatType.Discount:
            case GlobalFormatType.Rate:
                result = decimal.Parse(value).ToString(formatStr);
                break;
        }
        return result;
    }

    /// <summary>
    /// Page method with session access, callable from client script; it returns the JSON stored by
    /// btnPrint_Click, or null before any print in this session.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static object GetPrintObj()
    {
        return PrintObj;
    }

    #endregion

    public void btnRefresh_Click(object sender, EventArgs e)
    {
        // Button whose client id is handed to the edit dialogs and the column-settings window as
        // the refresh target. It rebinds the grid and then clears the JSON filter, so later print
        // and export calls apply no filter.
        gvOrderList.DataTableBing();
        txtFiltrateOther.Text = "";
    }

    /// 导出Excel - Data Source
    public EVMETOR.ISHOP4.MODEL.PagingBase DataBindGridView(EVMETOR.ISHOP4.MODEL.PagingBase pageModel, bool isExportBarcode = false)
    {
        // Collects the query parameters and returns the page model filled by the business layer,
        // whose ResultDt is used by the grid, the filter, print and both exports. Only the
        // parameter belonging to the current tree mode receives the selected node's value; the
        // rest stay empty.
        string itemClsNo = "";
        string suoCustNo = "";
        string itemBrandNo = "";
        string itemProcode = "";




        string seasonId = string.Empty;
        string fabricId = string.Empty;
        string ageId = string.Empty;
        string priceFeatureId = string.Empty;
        // chkItemOut is passed to the query as isSubItem.
        bool isSubItem = chkItemOut.Checked;


        if (TVItemType.SelectedNode != null)
        {
            switch (ddlTreeSelect.SelectedValue)
            {
                case "0":
                    itemClsNo = TVItemType.SelectedNode.Value.Trim();
                    break;
                case "1":
                    itemBrandNo = TVItemType.SelectedNode.Value.Trim();
                    break;
                case "2":
                    suoCustNo = TVItemType.SelectedNode.Value.Trim();
                    break;
                case "3":
                    // Custom-attribute mode has three levels. The root "所有自定义属性" sends no
                    // condition, a type node sends its type followed by "-" (for example "S3-"),
                    // and a code node sends type and code, so code "05" under type "S3" gives
                    // "S3-05".
                    if (TVItemType.SelectedNode.Parent == null && TVItemType.SelectedNode.Text.Contains("所有自定义属性"))
                    {
                        itemProcode = "";
                    }
                    else if (TVItemType.SelectedNode.Parent != null && TVItemType.SelectedNode.Parent.Text.Contains("所有自定义属性"))
                    {
                        itemProcode = TVItemType.SelectedNode.Value + "-";
                    }
                    else
                    {
                        itemProcode = TVItemType.SelectedNode.Parent.Value + "-" + TVItemType.SelectedNode.Value.Trim();
                    }
                    break;
                case "4":
                    seasonId = TVItemType.SelectedNode.Value.Trim();
                    break;
                case "5":
                    fabricId = TVItemType.SelectedNode.Value.Trim();
                    break;
                case "6":
                    ageId = TVItemType.SelectedNode.Value.Trim();
                    break;
                case "7":
                    priceFeatureId = TVItemType.SelectedNode.Value.Trim();
                    break;
            }
        }

        string qureystr = string.Empty;
        bool preciseMatch = false;
        preciseMatch = chkPreciseMatch.Checked; //是否精确匹配  品牌 系列
        // The keyword is sent only after btnQuery_Click has marked a real search with "1"; the
        // placeholder text is never sent.
        if (strQurey == "1")
        {
            if (txtItemNo.Text != QueryKeyWord)
            {
                qureystr = txtItemNo.Text.Trim();
            }
            else
            {
                qureystr = "";
            }
        }

        Dictionary<string, string> dicParas = new Dictionary<string, string>();

        dicParas.Add("QureyStr", qureystr);//--商品名称
        dicParas.Add("SupNo", suoCustNo);//--厂商
        dicParas.Add("ClsNo", itemClsNo);//--商品类别
        dicParas.Add("Brand", itemBrandNo);//--品牌
        dicParas.Add("Procode", itemProcode);//--自定义属性
        dicParas.Add("SeasonId", seasonId);//--季节
        dicParas.Add("FabricId", fabricId);//--面料
        dicParas.Add("AgeId", ageId);//--年龄段
        dicParas.Add("PriceFeatureId", priceFeatureId);//--价格特性
        // isNotSelf is always "0" from this page; the last three entries pass the session's mode,
        // role and operator id.
        dicParas.Add("isNotSelf", "0");//--仅该店商品查询
        dicParas.Add("IsSupermarketMode", BasePage.GVar.IsSupermarketMode ? "1" : "0");
        dicParas.Add("IsProjectRole", BasePage.GVar.IsProjectRole ? "1" : "0");
        dicParas.Add("operId", BasePage.GVar.OperId);

        // The barcode export asks for the per-barcode list through GetItemBarcodeInfoList; every
        // other caller gets GetItmeInfoList. Both receive the same parameters plus the operator's
        // data-grant settings, the page model, isSubItem and preciseMatch.
        if (isExportBarcode)
        {
            return _objItemInfoBll.GetItemBarcodeInfoList(dicParas, BasePage.GVar.DataGrantType,
                BasePage.GVar.ItemClsDataGrant, BasePage.GVar.ItemBrandDataGrant, pageModel, isSubItem, preciseMatch);
        }
        return _objItemInfoBll.GetItmeInfoList(dicParas, BasePage.GVar.DataGrantType,
            BasePage.GVar.ItemClsDataGrant, BasePage.GVar.ItemBrandDataGrant, pageModel, isSubItem, preciseMatch);
    }

    /// <summary>
    /// 上一页下一页

    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void hidbtnNext_Click(object sender, EventArgs e)
    {
        // Advances one page; no upper bound is applied here, so the grid's own binding deals with
        // a page past the end.
        int tmp_index = gvOrderList.CurrentPageIndex + 1;
        index = tmp_index;
        if (index < 0)
            index = 0;

        gvOrderList.CurrentPageIndex = index;
        gvOrderList.DataTableBing();
    }

    protected void hidbtnOn_Click(object sender, EventArgs e)
    {
        // Steps back one page and clamps at zero: from page 0 the value -1 becomes 0, so the first
        // page is rebound.
        int tmp_index = gvOrderList.CurrentPageIndex - 1;
        index = tmp_index;
        if (index < 0)
            index = 0;
        gvOrderList.CurrentPageIndex = index;
        gvOrderList.DataTableBing();
    }

    #region 加载类别树形列表

    private void SelectFirstTreeNode(TreeNode treeNode)
    {
        // Follows only the first child at each level. It expands that child and recurses when the
        // child has loaded children, otherwise it selects it. For root → A (A1, A2), A is expanded
        // and A1 selected. Nodes that load on demand have no children yet, so they are selected as
        // leaves.
        int i = 0;
        foreach (TreeNode node in treeNode.ChildNodes)//默认选中第一个有商品的节点
        {
            if (i == 0)
            {
                if (node.ChildNodes.Count > 0)
                {
                    node.Expanded = true;
                    SelectFirstTreeNode(node);
                }
                else
                {
                    node.Select();
                    break;
                }
            }
            i++;
        }
    }

    /// <summary>
    /// 绑定树形
    /// </summary>
    private void BindTree()
    {
        // Rebuilds the tree from scratch. The root's Value is empty, so selecting it gives
        // DataBindGridView an empty value for the current mode, which means no filter.
        TVItemType.Nodes.Clear();
        TreeNode TopNode = new TreeNode();
        TopNode.Value = string.Empty;
        TopNode.Expanded = true;

        TVItemType.Nodes.Add(TopNode);


        //左树选择，默认（按类别）,弹出窗口点取厂商的商品并返回主窗口


        switch (ddlTreeSelect.SelectedValue)
        {
            case "0":
                TopNode.Text = "所有类别";
                BindTreeByClass(TopNode);
                break;
            case "1":
                TopNode.Text = "所有品牌";
                BindTreeByBrand(TopNode);
                break;
            case "2":
                TopNode.Text = "所有区域";
                BindTreeBySupplier(TopNode);
                break;
            case "3":
                TopNode.Text = "所有自定义属性";
                BindTreeByProcode(TopNode);
                break;
            case "4":
                TopNode.Text = "所有季节";
                BindTreeBySeason(TopNode);
                break;
            case "5":
                TopNode.Text = "所有面料";
                BindTreeByFabric(TopNode);
                break;
            case "6":
                TopNode.Text = "所有年龄段";
                BindTreeByAgeGroup(TopNode);
                break;
            case "7":
                TopNode.Text = "所有价格特性";
                BindTreeByPriceFeature(TopNode);
                break;
        }
        // The stored node selection is cleared whenever the tree is rebuilt, because the old node
        // no longer exists.
        hidClsPPSup.Value = string.Empty;
    }

    /// <summary>
    /// 绑定类别树形
    /// </summary>
    private void BindTreeByClass(TreeNode TopNode)
    {
        // Top-level categories: an empty parent, the operator's category data grant and the tree
        // keyword. Nodes read "[code]name" and carry the code as Value. A positive SubClsCount
        // marks the node PopulateOnDemand, so its children load through
        // TVItemType_OnTreeNodePopulate when it is expanded; Converter.Get treats unreadable
        // counts as 0.
        DataTable dt = _objItemClsBll.SelectByParentNo(string.Empty, GVar.ItemClsDataGrant, GetSrchKeys());
        foreach (DataRow dr in dt.Rows)
        {
            var tr = new TreeNode();
            tr.Text = "[" + dr["Item_clsno"].ToString().Trim() + "]" + dr["Item_clsname"].ToString();
            tr.Value = dr["Item_clsno"].ToString().Trim();
            tr.Expanded = false;
            if (Converter.Get<int>(dr["SubClsCount"], 0) > 0)
            {
                tr.PopulateOnDemand = true;
            }
            TopNode.ChildNodes.Add(tr);
        }
    }

    private string GetSrchKeys()
    {
        // Returns an empty string for a blank box or for any text containing the placeholder
        // "关键字检索", so the placeholder is never used as a filter.
        string srchKey = string.Empty;
        //避免关键字需要输入两次才有效
        if (!string.IsNullOrWhiteSpace(txtKeys.Text) && !txtKeys.Text.Contains("关键字检索"))
        {
            srchKey = txtKeys.Text.Trim();
        }
        return srchKey;
    }

    /// <summary>
    /// 绑定树形节点子节点
    /// </summary>
    /// <param name="tn"></param>
    private void TreeBindChildDataByClass(TreeNode tn)
    {
        #region By类别
        // Lazy loading for deeper levels. Only category, brand and region modes load children
        // here, and child levels are queried without the tree keyword. The node's existing
        // children are cleared first so a repeated populate does not duplicate them.
        if (ddlTreeSelect.SelectedValue == "0")//按类别绑定
        {
            tn.ChildNodes.Clear();
            DataTable dtClsTwo = _objItemClsBll.SelectByParentNo(tn.Value, GVar.ItemClsDataGrant, "");
            foreach (DataRow dr in dtClsTwo.Rows)
            {
                var tr = new TreeNode();
                tr.Text = "[" + dr["Item_clsno"].ToString().Trim() + "]" + dr["Item_clsname"].ToString().Trim();
                tr.Value = dr["Item_clsno"].ToString().Trim();
                if (Converter.Get<int>(dr["SubClsCount"], 0) > 0)
                {
                    tr.PopulateOnDemand = true;
                }
                tn.ChildNodes.Add(tr);
            }
        }
        #endregion
        #region By品牌
        else if (ddlTreeSelect.SelectedValue == "1")//按品牌绑定
        {
            tn.ChildNodes.Clear();
            // Sub-brands of the expanded brand; the first argument is empty here, while the top
            // level passes ItemBrandDataGrant.
            DataTable dtBrandTwo = _objItembrandBll.SelectBrandList(string.Empty, tn.Value, "");
            foreach (DataRow dr in dtBrandTwo.Rows)
            {
                var tr = new TreeNode();
                tr.Text = "[" + dr["item_brand"].ToString().Trim() + "]" + dr["item_brandname"].ToString().Trim();
                tr.Value = dr["item_brand"].ToString().Trim();
                if (Converter.Get<int>(dr["SubBrandCount"], 0) > 0)
                {
                    tr.PopulateOnDemand = true;
                }
                tn.ChildNodes.Add(tr);
            }
        }
        #endregion
        #region By厂商
        else if (ddlTreeSelect.SelectedValue == "2")//按厂商绑定
        {
            // The expanded node is a region; its suppliers are loaded as leaves under it, filtered
            // by the branch and operator context plus the region code in supcust_clsno.
            tn.ChildNodes.Clear();
            Dictionary<string, string> branchParams = new Dictionary<string, string>();
            GetDataGrantConditions(ref branchParams);

            branchParams.Add("LoginBranchNo", BasePage.GVar.LoginBranchNo);
            branchParams.Add("OperId", BasePage.GVar.OperId);
            branchParams.Add("IsAreaOper", BasePage.GVar.IsAreaOper.ToString());
            branchParams.Add("IsBranchLeague", BasePage.GVar.IsBranchLeague.ToString());
            branchParams.Add("BranchHeader", BasePage.GVar.BranchHeader);
            branchParams.Add("TradeType", BasePage.GVar.TradeType);

            branchParams.Add("supcust_clsno", tn.Value.Trim());

            string pPPBranchNo = "";
            // The SupNo query value is used only when the supitem_ctrl setting is "1"; otherwise
            // an empty branch number is passed.
            if (PubClass.GetSystemValue("supitem_ctrl").Trim() == "1" && !string.IsNullOrEmpty(Request.QueryString["SupNo"]))
            {
                pPPBranchNo = Request.QueryString["SupNo"].ToString().Trim();
            }

            List<string> clsnoList = new List<string>();
            // In supermarket mode with a project role, only suppliers whose item_cls_no appears
            // among the distinct data_no values granted to this operator are added; in every other
            // case all returned suppliers are added.
            DataTable dtSs = _objItemClsBll.GetDataGrant(BasePage.GVar.OperId);
            if (BasePage.GVar.IsSupermarketMode && BasePage.GVar.IsProjectRole)
            {
                clsnoList = (from DataRow t in dtSs.Rows.OfType<DataRow>() select t["data_no"].ToString().Trim()).Distinct().ToList();
            }

            DataTable dtSupcust = _objSupcustBll.SelectSupByBranch(pPPBranchNo, branchParams, GetSrchKeys());
            foreach (DataRow dr in dtSupcust.Select())
            {
                var tr = new TreeNode();
                tr.Text = "[" + dr["supcust_no"].ToString().Trim() + "]" + dr["sup_name"].ToString();
                tr.Value = dr["supcust_no"].ToString().Trim();
                tr.Expanded = false;
                tr.PopulateOnDemand = false;
                if (BasePage.GVar.IsSupermarketMode && BasePage.GVar.IsProjectRole)
                {
                    if (clsnoList.Contains(dr["item_cls_no"].ToString().Trim()))
                    {
                        tn.ChildNodes.Add(tr);
                    }
                }
                else
                {
                    tn.ChildNodes.Add(tr);
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// 绑定自定义属性树
    /// </summary>
    private void BindTreeByProcode(TreeNode TopNode)
    {
        // Builds the custom-attribute tree fully up front, two levels and no lazy loading. The
        // type list is filtered by the tree keyword, while all codes are loaded once and then
        // split per type with DataTable.Select.
        DataTable dt = _objBasecode.SelectAllCode(GetSrchKeys());
        if (dt != null && dt.Rows.Count > 0)
        {
            DataTable dtProcodeDet = _objBasecode.GetAllProcode(string.Empty);
            TreeNode tr, trd;
            string typeNo = string.Empty;
            // Only these fifteen type numbers appear in the tree. Their suffixes match the
            // item_pro_code settings read in InitUI.
            List<string> zdyList = new List<string>() { "S1", "S2", "S3", "S4", "S5", "S6", "S7", "S8", "S9", "SM", "SF", "SG", "SH", "SN", "SJ" };
            foreach (DataRow dr in dt.Rows)
            {
                typeNo = dr["type_no"].ToString().Trim();
                if (zdyList.Contains(typeNo))
                {
                    tr = new TreeNode();
                    tr.Text = "[" + typeNo + "]" + dr["type_name"].ToString(); ;
                    tr.Value = typeNo;
                    tr.Expanded = false;
                    DataRow[] drs = dtProcodeDet.Select("type_no='" + typeNo + "'");
                    if (drs != null && drs.Length > 0)
                    {
                        foreach (DataRow item in drs)
                        {
                            trd = new TreeNode();
                            trd.Text = "[" + item["code_id"].ToString().Trim() + "]" + item["code_name"].ToString();
                            trd.Value = item["code_id"].ToString().Trim();
                            trd.Expanded = false;
                            tr.ChildNodes.Add(trd);
                        }
                    }
                    TopNode.ChildNodes.Add(tr);
                }
            }
        };
    }

    /// <summary>
    /// 绑定区域树
    /// </summary>
    /// <param name="TopNode"></param>
    private void BindTreeBySupplier(TreeNode TopNode)
    {
        // Lists the supplier regions (class "S") filtered by the tree keyword, then loads the
        // matching suppliers once. A region gets the expand marker only if at least one supplier
        // belongs to it; the suppliers themselves are loaded later by TreeBindChildDataByClass.
        DataTable dt = _objSupClsBll.SelectKeys("S", GetSrchKeys());
        if (dt != null && dt.Rows.Count > 0)
        {
            Dictionary<string, string> branchParams = new Dictionary<string, string>();
            GetDataGrantConditions(ref branchParams);

            branchParams.Add("LoginBranchNo", BasePage.GVar.LoginBranchNo);
            branchParams.Add("OperId", BasePage.GVar.OperId);
            branchParams.Add("IsAreaOper", BasePage.GVar.IsAreaOper.ToString());
            branchParams.Add("IsBranchLeague", BasePage.GVar.IsBranchLeague.ToString());
            branchParams.Add("BranchHeader", BasePage.GVar.BranchHeader);
            branchParams.Add("TradeType", BasePage.GVar.TradeType);

            string pPPBranchNo = "";
            if (PubClass.GetSystemValue("supitem_ctrl").Trim() == "1" && !string.IsNullOrEmpty(Request.QueryString["SupNo"]))
            {
                pPPBranchNo = Request.QueryString["SupNo"].ToString().Trim();
            }

            DataTable dtSupcust = _objSupcustBll.SelectSupByBranch(pPPBranchNo, branchParams, GetSrchKeys());
            TreeNode tr;
            DataRow[] drTmp;
            foreach (DataRow dr in dt.Rows)
            {
                tr = new TreeNode();
                tr.Text = "[" + dr["supcust_clsno"].ToString().Trim() + "]" + dr["supcust_clsname"].ToString();
                tr.Value = dr["supcust_clsno"].ToString().Trim();
                tr.Expanded = false;

                drTmp = dtSupcust.Select("supcust_clsno='" + dr["supcust_clsno"].ToString().Trim() + "'");
                if (drTmp != null && drTmp.Length > 0)
                {
                    tr.PopulateOnDemand = true;
                }
                TopNode.ChildNodes.Add(tr);
            }
        }

    }

    /// <summary>
    /// 绑定品牌树
    /// </summary>
    /// <param name="TopNode"></param>
    private void BindTreeByBrand(TreeNode TopNode)
    {
        // Top-level brands under the operator's brand data grant. The nodes are marked expanded,
        // but their sub-brands still load only on demand when SubBrandCount is positive.
        DataTable dt = _objItembrandBll.SelectBrandList(GVar.ItemBrandDataGrant, string.Empty, GetSrchKeys());
        foreach (DataRow dr in dt.Rows)
        {
            var tr = new TreeNode();
            tr.Text = "[" + dr["item_brand"].ToString().Trim() + "]" + dr["item_brandname"].ToString();
            tr.Value = dr["item_brand"].ToString().Trim();
            tr.Expanded = true;
            if (Converter.Get<int>(dr["SubBrandCount"], 0) > 0)
            {
                tr.PopulateOnDemand = true;
            }
            TopNode.ChildNodes.Add(tr);
        }
    }
    /// <summary>
    /// 绑定季节树
    /// </summary>
    /// <param name="topNode"></param>
    private void BindTreeBySeason(TreeNode topNode)
    {
        // Flat one-level list: each season becomes a "[id]name" node under the root. With no rows
        // the root is left without children. The using block disposes the table after the nodes
        // are built.
        using (DataTable dt = _objItemInfoBll.GetSeason(GetSrchKeys()))
        {
            if (dt == null || dt.Rows.Count == 0)
                return;

            foreach (DataRow dr in dt.Rows)
            {
                var tn = new TreeNode();
                tn.Text = string.Format("[{0}]{1}", dr["season_id"].ToString().Trim(), dr["season_name"].ToString().Trim());
                tn.Value = dr["season_id"].ToString().Trim();
                tn.Expanded = true;
                topNode.ChildNodes.Add(tn);
            }
        }
    }
    /// <summary>
    /// 绑定面料树
    /// </summary>
    /// <param name="topNode"></param>
    private void BindTreeByFabric(TreeNode topNode)
    {
        // Same flat pattern as the season tree, keyed by fabric_id.
        using (DataTable dt = _objItemInfoBll.GetFabric(GetSrchKeys()))
        {
            if (dt == null || dt.Rows.Count == 0)
                return;

            foreach (DataRow dr in dt.Rows)
            {
                var tn = new TreeNode();
                tn.Text = string.Format("[{0}]{1}", dr["fabric_id"].ToString().Trim(), dr["fabric_name"].ToString().Trim());
                tn.Value = dr["fabric_id"].ToString().Trim();
                tn.Expanded = true;
                topNode.ChildNodes.Add(tn);
            }
        }
    }

    /// <summary>
    /// 绑定年龄段树
    /// </summary>
    /// <param name="topNode"></param>
    private void BindTreeByAgeGroup(TreeNode topNode)
    {
        // Same flat pattern as the season tree, keyed by age_id.
        using (DataTable dt = _objItemInfoBll.GetAgeGroup(GetSrchKeys()))
        {
            if (dt == null || dt.Rows.Count == 0)
                return;

            foreach (DataRow dr in dt.Rows)
            {
                var tn = new TreeNode();
                tn.Text = string.Format("[{0}]{1}", dr["age_id"].ToString().Trim(), dr["age_name"].ToString().Trim());
                tn.Value = dr["age_id"].ToString().Trim();
                tn.Expanded = true;
                topNode.ChildNodes.Add(tn);
            }
        }
    }

    /// <summary>
    /// 绑定售价特性树
    /// </summary>
    /// <param name="topNode"></param>
    private void BindTreeByPriceFeature(TreeNode topNode)
    {
        // Same flat pattern as the season tree, keyed by price_feature_id.
        using (DataTable dt = _objItemInfoBll.GetPriceFeature(GetSrchKeys()))
        {
            if (dt == null || dt.Rows.Count == 0)
                return;

            foreach (DataRow dr in dt.Rows)
            {
                var tn = new TreeNode();
                tn.Text = string.Format("[{0}]{1}", dr["price_feature_id"].ToString().Trim(), dr["price_feature_name"].ToString().Trim());
                tn.Value = dr["price_feature_id"].ToString().Trim();
                tn.Expanded = true;
                topNode.ChildNodes.Add(tn);
            }
        }
    }
    ///----------------------------------------------TreeView执行区--------------------------------------------
    /// <summary>
    /// TreeView选择节点事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void TVItemType_SelectedNodeChanged(object sender, EventArgs e)
    {
        // A node change starts a fresh query. It clears the selected item, resets strQurey so the
        // keyword is ignored, and drops any JSON filter.
        hidItemN0.Text = "";
        strQurey = string.Empty;
        //-------------初始化隐藏域---------------
        TreeNode tn = TVItemType.SelectedNode.Parent;
        txtFiltrateOther.Text = "";//清除右键过滤的值
        // hidParentCls gets the node's value, and hidClsPPSup is set as a single-quoted object
        // literal for the current mode. The name is the text after the first "]", so "[01]Drinks"
        // gives "Drinks". Modes 4 to 7 leave hidClsPPSup as it was.
        if (TVItemType.SelectedNode.ChildNodes != null)
        {
            hidParentCls.Text = TVItemType.SelectedNode.Value;
            switch (ddlTreeSelect.SelectedValue)
            {
                case "0":
                    hidClsPPSup.Value = "{clsno:'" + TVItemType.SelectedNode.Value + "',clsname:'" + TVItemType.SelectedNode.Text.Substring(TVItemType.SelectedNode.Text.IndexOf("]") + 1).Trim() + "',ppno:'',ppname:'',supno:'',supname:''}";
                    break;
                case "1":
                    hidClsPPSup.Value = "{clsno:'',clsname:'',ppno:'" + TVItemType.SelectedNode.Value + "',ppname:'" + TVItemType.SelectedNode.Text.Substring(TVItemType.SelectedNode.Text.IndexOf("]") + 1).Trim() + "',supno:'',supname:''}";
                    break;
                case "2":
                    // A region node directly under the root returns here without rebinding, so the
                    // grid keeps its previous rows; only supplier leaves are stored and queried.
                    if (TVItemType.SelectedNode.Parent != null && TVItemType.SelectedNode.Parent.Text.Contains("所有区域"))
                    {
                        return;
                    }
                    else
                    {
                        hidClsPPSup.Value = "{clsno:'',clsname:'',ppno:'',ppname:'',supno:'" + TVItemType.SelectedNode.Value + "',supname:'" + TVItemType.SelectedNode.Text.Substring(TVItemType.SelectedNode.Text.IndexOf("]") + 1).Trim() + "'}";
                    }
                    break;
                case "3":
                    // In custom-attribute mode only a code node is stored, and it is stored in the
                    // supno and supname fields; the root and type nodes clear the value.
                    if (TVItemType.SelectedNode.Parent == null || TVItemType.SelectedNode.Parent.Text.Contains("所有自定义属性"))
                    {
                        hidClsPPSup.Value = "";
                    }
                    else
                    {
                        hidClsPPSup.Value = "{clsno:'',clsname:'',ppno:'',ppname:'',supno:'" + TVItemType.SelectedNode.Value + "',supname:'" + TVItemType.SelectedNode.Text.Substring(TVItemType.SelectedNode.Text.IndexOf("]") + 1).Trim() + "'}";
                    }
                    break;
            }

        }
        else
        {
            if (tn != null)
            {
                hidParentCls.Text = tn.Value;
            }
        }
        // Every selection that gets this far restarts at the first page.
        gvOrderList.CurrentPageIndex = 0;
        gvOrderList.DataTableBing();
    }

    /// <summary>
    /// TreeView树形节点Populate（动态加载树形数据）
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void TVItemType_OnTreeNodePopulate(object sender, TreeNodeEventArgs e)
    {
        // Fires when a node marked PopulateOnDemand is expanded; the children are built according
        // to the current tree mode.
        TreeBindChildDataByClass(e.Node);
    }

    #endregion
    /// <summary>
    /// No work is done on text change; the tree keyword is applied through btnSrch_Click or the
    /// Enter key mapping set in Page_Load.
    /// </summary>
    protected void txtKeys_TextChanged(object sender, EventArgs e)
    {
    }

    #region 按控件分析列-导出Excel-------

    /// <summary>
    /// 导出Excel
    /// </summary>
    public void ExportExcelByMemoryStream(string fileName, DataTable dt)
    {
        // Builds an .xls (HSSF) workbook in memory with one sheet, writes the column names as row
        // 0 and the data from row 1 on, then copies the bytes to the given path. FileMode.Create
        // overwrites an existing file of the same name.
        MemoryStream stream = new MemoryStream();
        IWorkbook workbook = new HSSFWorkbook();
        ISheet sheet = workbook.CreateSheet("Sheet1");
        if (dt != null && dt.Columns.Count > 0)
        {
            IRow headerRow = sheet.CreateRow(0);
            for (int j = 0; j < dt.Columns.Count; j++)
            {
                ICell cell = headerRow.CreateCell(j);
                cell.SetCellValue(dt.Columns[j].ColumnName);
            }
        }
        if (dt != null && dt.Rows.Count > 0)
        {
            for (int i = 1; i <= dt.Rows.Count; i++)
            {
                if (i <= 60000)
                {
                    //数据赋值
                    FillCell(i, sheet, dt, 0);
                }
                else if (i > 60000 && i <= 120000)
                {
                    //数据赋值
                    FillCell(i, sheet, dt, 1);
                }
            }
        }
        workbook.Write(stream);
        stream.Flush();
        stream.Position = 0;
        using (FileStream xfile = new FileStream(fileName, FileMode.Create, FileAccess.Write))
        {
            byte[] bytes = stream.ToArray();
            xfile.Write(bytes, 0, bytes.Length);
            xfile.Flush();
            bytes = null;
        }
    }

    /// <summary>
    /// 向工作簿中单行数据赋值
    /// </summary>
    /// <param name="rowIndex"></param>
    /// <param name="sheet"></param>
    /// <param name="data"></param>
    public static void FillCell(int rowIndex, ISheet sheet, DataTable data, int k)
    {
        // Data row rowIndex − 1 is read because sheet row 0 holds the headers. Numeric types are
        // written as doubles parsed from their text, and DateTime values as dates when parsing
        // gives something other than MinValue. Everything else is written as text. Null and DBNull
        // leave the cell empty, and the continue moves straight to the next column.
        IRow row = sheet.CreateRow(rowIndex - 60000 * k);
        for (int colIndex = 0; colIndex < data.Columns.Count; colIndex++)
        {
            // 数据类型匹配，防止导出excel后无法进行任何编辑或连续计算   
            ICell newCell = row.CreateCell(colIndex);
            object drValue = data.Rows[rowIndex - 1][colIndex];
            switch (data.Columns[colIndex].DataType.Name)
            {
                case "Byte":
                case "Int16":
                case "Int32":
                case "Int64":
                case "Decimal":
                case "Single":
                case "Double":
                    double doubV = 0;
                    if (drValue == null || drValue.Equals(DBNull.Value))
                    {
                        continue;
                    }
                    else
                    {
                        double.TryParse(drValue.ToString(), out doubV);

                        newCell.SetCellValue(doubV);
                    }
                    break;
                case "DateTime":
                    DateTime dateV = DateTime.MinValue;
                    if (drValue == null || drValue.Equals(DBNull.Value))
                    {
                        continue;
                    }
                    else
                    {
                        DateTime.TryParse(drValue.ToString(), out dateV);
                        if (dateV != DateTime.MinValue)
                        {
                            newCell.SetCellValue(dateV);
                        }
                        continue;
                    }
                default:
                    if (drValue != null && !drValue.Equals(DBNull.Value))
                    {
                        newCell.SetCellValue(drValue.ToString());
                    }
                    break;
            }
        }
    }

    #endregion
    #region 商品条码导出Excel

    protected void btnExportBarcode_ServerClick(object sender, EventArgs e)
    {
        try
        {
            // Applies the same checks as btnExport_Click: disabled setting, empty grid, demo or
            // IsNoneDog mode. The whole body is in a try, so a bad maxExportCount setting ends in
            // the alert below instead of throwing.
            if (PubClass.GetSystemValue("diabled_export", "0").Equals("1"))
            {
                BasePage.Alert("您的系统暂不支持导出功能！", this.Page);
                return;
            }

            DataTable tmpdt = gvOrderList.DtSource;
            if (gvOrderList.RowCount == 0)
            {
                BasePage.Alert("当前列表无数据，不能导出！", this.Page);
                return;
            }
            if (BasePage.GVar.IsDemo || BasePage.GVar.IsNoneDog)
            {
                if (PubClass.GetSystemValue("print_demo_use") != "1")
                {
                    System.Web.UI.ScriptManager.RegisterStartupScript(this, this.GetType(), "commprint", "<script>alert('演示版或无锁状态下,不支持导出功能！');</script>", false);
                    return;
                }
            }

            objprint = new CommReport();
            string menuId = Request.QueryString["MenuId"].ToString();
            ReportParameter param_oper = new ReportParameter("inoper_id", BasePage.GVar.OperName);
            ReportParameter param_title = new ReportParameter("print_title", EVMETOR.ISHOP4.BLL.CommonBLL.GetMenuName(menuId).Trim());
            ReportParameter param_time = new ReportParameter("searchTime", "");

            ReportParameter[] printParam = new ReportParameter[] { param_oper, param_title, param_time };

            PagingBase pageModel = new PagingBase();
            pageModel.GeAllData = true;
            objprint.menuId = menuId;
            objprint.listDf = gvOrderList.Columns;
            objprint.rptParam = printParam;
            string filter_where = this.txtFiltrateOther.Text;
            if (!string.IsNullOrEmpty(filter_where))
            {
                //对中文解码
                filter_where = CreateFiltrateWhere(filter_where);
                // The true flag routes the query to the per-barcode list. The rows go into the
                // file as returned (filtered by RowFilter when conditions exist), without the
                // column renaming and hiding done for the item export.
                DataTable tmpdt1 = DataBindGridView(pageModel, true).ResultDt;
                DataView dvTmp = new DataView(tmpdt1);
                dvTmp.RowFilter = filter_where;
                objprint.dtdata = dvTmp.ToTable();
            }
            else
            {
                objprint.dtdata = DataBindGridView(pageModel, true).ResultDt;
            }
      

            DataTable dt = objprint.dtdata;
            // The file name is the fixed prefix plus a yyyyMMddHHmmss timestamp. The 65535-row
            // switch to a zipped .xlsx works as in btnExport_Click.
            string fileName = string.Format("{0}{1}", "多规格商品", DateTime.Now.ToString("yyyyMMddHHmmss"));

            decimal maxExportCount = 1000000;
            string _maxExportCount = PubClass.GetSystemValue("maxExportCount");
            if (!string.IsNullOrEmpty(_maxExportCount))
            {
                maxExportCount = decimal.Parse(_maxExportCount);
            }

            if (maxExportCount > 1000000)
            {
                BasePage.Alert("最大导出数量参数不允许大于1000000！", this.Page);
                return;
            }

            if (dt.Rows.Count > maxExportCount)
            {
                BasePage.Alert("导出数据超过最大限制值：" + maxExportCount, this.Page);
                return;
            }

            bool isZip = dt.Rows.Count >= 65535;
            string excelFileName = "";
            if (isZip)
            {
                excelFileName = fileName + ".xlsx";
            }
            else
            {
                excelFileName = fileName + ".xls";
            }
            string fileFullName = Path.Combine(GenerateExportDir(), excelFileName);//设置文件路径和名称,存放至当前Web项目的ExportFiles文件夹下
            string excelUrlPath = "ExportFiles/" + excelFileName;
            string outFilePath = fileFullName;
            if (isZip)
            {
                ExcelHelper.GenerateExcelXLSXZip(dt, fileFullName, 50000, ref outFilePath);
                excelUrlPath = "ExportFiles/" + fileName + ".zip";
            }
            else
            {
                ExcelHelper.GenerateExcel(dt, fileFullName);
            }
            System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "onrptexport", "<script>Export('" + excelUrlPath + "');</script>", false);
        }
        catch (Exception ex)
        {
            // Any failure in the checks, the query or file writing ends in this alert with the
            // exception message.
            BasePage.Alert("导出失败，" + ex.Message, this.Page);
            return;
        }
    }

    #endregion
}
