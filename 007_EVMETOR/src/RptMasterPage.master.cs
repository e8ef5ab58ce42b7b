/*
 * Report master page whose toolbar acts on the content page's grid gvRpt. Page_Load stamps the
 * time. Query goes back to page 0 and rebinds. Column setting opens the settings window for the
 * menuId. Print first checks the demo and no-dog limit, then builds a CommReport from the grid's
 * columns and three parameters. The content page (ICommPrint) fills dtdata, and the report goes
 * into Session["pintQryData"] only when it has rows. Then ReportShow.aspx opens in a new window
 * and reads that session key.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.WebControl;
using Microsoft.Reporting.WebForms;

/// <summary>
/// 报表查询母版：工具栏（查询、过滤、列设置、打印、小票打印、返回、查询时间）在内容页 MPContent 之上；
/// 查询与列设置作用于内容页的列表 gvRpt，打印由内容页（ICommPrint）填打印数据后打开 RdlcDoc/ReportShow.aspx
/// </summary>
public partial class RptMasterPage : System.Web.UI.MasterPage
{
    protected HtmlForm form1;
    protected ScriptManager ScriptManager1;
    protected HtmlButton btnQuery;
    protected HtmlButton btnFiltrate;
    protected HtmlButton btnSet;
    protected HtmlButton btnPrint;
    protected HtmlButton btnPosPrint;
    protected HtmlButton btnReturn;
    protected Label lblTime;
    protected HiddenField hdTableID;
    protected TextBox txtFiltrate;
    protected ContentPlaceHolder MPContent;

    /// <summary>
    /// 内容页的列表
    /// </summary>
    private GridViewEx ReportGrid
    {
        // This is null when the content page has no gvRpt of type GridViewEx. Query and print then
        // do nothing.
        get { return MPContent.FindControl("gvRpt") as GridViewEx; }
    }

    private string MenuId
    {
        // Either spelling of the key is accepted, the lowercase one first. Absent means "".
        get { return Request.QueryString["menuId"] ?? Request.QueryString["MenuId"] ?? ""; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Server time to the minute, refreshed on every request, postbacks included.
        lblTime.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
    }

    protected void btnQuery_ServerClick(object sender, EventArgs e)
    {
        GridViewEx gv = ReportGrid;
        if (gv != null)
        {
            // Going back to the first page keeps a new query from opening on a page index past its
            // results.
            gv.CurrentPageIndex = 0;
            gv.DataTableBing();
        }
    }

    protected void btnSet_ServerClick(object sender, EventArgs e)
    {
        // The grid and the client id of the query button are handed to the settings window
        // together.
        BasePage.OpenColumnsSettingWindow(MenuId, 1, BasePage.GVar.OperId, ReportGrid, Page, btnQuery.ClientID);
    }

    /// <summary>
    /// 打印：演示版或无锁时只有 print_demo_use 为 "1" 才可打印；由内容页填数据后转打印页
    /// </summary>
    protected void btnPrint_ServerClick(object sender, EventArgs e)
    {
        ICommPrint printPage = Page as ICommPrint;
        GridViewEx gv = ReportGrid;
        if (printPage == null || gv == null)
        {
            return;
        }
        // The limit applies only in demo or no-dog mode, and system value print_demo_use "1" lifts
        // it.
        if (BasePage.GVar.IsDemo || BasePage.GVar.IsNoneDog)
        {
            if (PubClass.GetSystemValue("print_demo_use") != "1")
            {
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "commprint", "<script>alert('演示版或无锁状态下,不支持打印功能！');</script>", false);
                return;
            }
        }
        CommReport report = new CommReport();
        report.menuId = MenuId;
        // The grid's own columns go along, so the print page can pick the visible ones and their
        // formats.
        report.listDf = gv.Columns;
        report.rptParam = new[] {
            new ReportParameter("inoper_id", BasePage.GVar.OperName),
            new ReportParameter("print_title", CommonBLL.GetMenuName(MenuId).Trim()),
            new ReportParameter("searchTime", "")
        };
        // PrintSheet has to fill dtdata before the empty check below.
        printPage.PrintSheet(report);
        if (report.dtdata == null || report.dtdata.Rows.Count == 0)
        {
            BasePage.Alert("当前列表无数据，不能打印！", Page);
            return;
        }
        // The new window reads the report from this key, so it must be stored before the window
        // opens.
        Session["pintQryData"] = report;
        // MenuId is URL-encoded for the query string, then JavaScript-encoded because it sits
        // inside a single-quoted script literal.
        ScriptManager.RegisterStartupScript(Page, Page.GetType(), "onrptprint", "<script>window.open('" + ResolveUrl("~/RdlcDoc/ReportShow.aspx") + "?ReportName=RptQuery&menuId="
            + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(MenuId)) + "','newwindow','top=0,left=0,menubar=no,scrollbars=yes,location=no,resizable=yes');</script>", false);
    }
}
