/*
 * Operator-log page: shows log rows in a paged grid, filtered by operator, branch, transaction
 * keyword, memo text and a date range. It can also delete one selected row and send the full
 * filtered result to a report window for printing. Page_Load seeds the date range on first load.
 * gvRpt_Bind loads column settings into a paging model, GetOperLog fills that model from the
 * filter controls, and the model is written back to the grid. Printing runs GetOperLog again with
 * a fresh paging model and passes the result to the report page through session state.
 */
using System;
using EVMETOR.Common;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.WebControl;
using System.Web;
using System.Web.UI;
public partial class ProCode_Adm_OperatorLog : BasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // RunCheckDelectLog receives the hidden flow-id field's client ID and cancels the
            // delete postback when it returns false.
            btnDelect.Attributes.Add("onclick", "if(!RunCheckDelectLog('" + this.hidFlowId.ClientID + "')) return false;");
            //获取系统参数设置日志查询天数
            string vDays = PubClass.GetSystemValue("Report_Query_day");
            if (vDays != "")
            {
                ucDate.Text = System.DateTime.Now.AddDays(-Convert.ToDouble(vDays)).ToString("yyyy-MM-dd");
            }
            else
            {
                ucDate.Text = System.DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
            }
            ucDate.Text2 = System.DateTime.Now.ToString("yyyy-MM-dd");
            this.gvRpt.ResetEmptyData();
        }
        // These layout scripts are registered on every request, postbacks included, not only on
        // the first load.
        RegisterJs("SetDivHegith(5, '', 'divQuery')", this.Page);
        RegisterJs2("", "SetHeader('div_RootHeader','ctl00_MPContent_gvRpt', 'divQuery')", this.Page);
    }

    private EVMETOR.ISHOP4.BLL.SYSOperatorLogBll _objOperLogBll = new EVMETOR.ISHOP4.BLL.SYSOperatorLogBll();
    private EVMETOR.ISHOP4.BLL.SYSColumnsBll _objColumnBll = new EVMETOR.ISHOP4.BLL.SYSColumnsBll();
    private CommReport objprint = new CommReport();

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // A new query goes back to page one and drops any sort kept in the grid attributes, so the
        // old ordering does not carry over to the new filter.
        this.gvRpt.CurrentPageIndex = 0;
        this.gvRpt.Attributes["SortExpression"] = null;
        this.gvRpt.Attributes["SortDirection"] = null;
        this.gvRpt.DataTableBing();
    }

    protected void gvRpt_Bind()
    {
        ColumnsSetting.GetSettings(Request["menuId"].Trim(), 1, BasePage.GVar.OperId, this.gvRpt);
        PagingBase pagingModel = ColumnsSetting.GetPagingModel(this.gvRpt);//获取列参数
        //查询操作日志
        GetOperLog( pagingModel);
        
        ColumnsSetting.SetPagingModel(pagingModel,this.gvRpt);//给Grid赋值
    }

    /// <summary>
    /// 查询操作日志
    /// </summary>
    /// <param name="pageModel"></param>
    /// <returns></returns>
    public PagingBase GetOperLog( PagingBase pageModel)
    {
        RptQuery sqlModel = new RptQuery();
        // An empty filter becomes "%" and a filled one becomes a prefix pattern, so operator "10"
        // gives "10%". Operator and branch are trimmed; the transaction keyword is not.
        sqlModel.OperId = this.txtOperId.objNo.Text == "" ? "%" : this.txtOperId.objNo.Text.Trim() + "%";
        sqlModel.BranchNo = this.txtBranch.objNo.Text == "" ? "%" : this.txtBranch.objNo.Text.Trim() + "%";
        sqlModel.TranNo = this.txtTranNo.Text == "" ? "%" : this.txtTranNo.Text + "%";//关键字
        sqlModel.ModifyValue = this.txtMemo.Text.Trim();
        if (ucDate.Text != "")
        {
            sqlModel.BeginDate = Convert.ToDateTime(ucDate.Text);
        }
        if (ucDate.Text2 != "")
        {
            // The end date is moved to 23:59:59.997 so rows from the whole last day match. With
            // the SQL Server datetime type's roughly 3 ms precision, .999 would round up to the
            // next midnight.
            sqlModel.EndDate = Convert.ToDateTime(DateTime.Parse(ucDate.Text2).ToString("yyyy-MM-dd") + " 23:59:59.997");
        }

        // The login branch number is passed in the SheetNo field.
        sqlModel.SheetNo = GVar.LoginBranchNo;
        RptQueryBll rptBll = new RptQueryBll();
        pageModel = rptBll.GetOperLog(sqlModel, pageModel);
        return pageModel;
    }

    protected void btnSet_Click(object sender, EventArgs e)
    {
        string strMenuId = Request.QueryString["menuId"].ToString();
        int iFlag =1;
        BasePage.OpenColumnsSettingWindow(strMenuId,iFlag, BasePage.GVar.OperId, this.gvRpt, this.Page, this.btnQuery.ClientID, null);
    }
    /// <summary>
    /// 删除日志记录
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnDelect_Click(object sender, EventArgs e)
    {
        // Convert.ToDecimal throws if the hidden field is empty or not a number. The grid is
        // rebound whether the delete succeeds or fails.
        decimal dFlowID = Convert.ToDecimal(this.hidFlowId.Text.Trim());
        int i = _objOperLogBll.Delete(dFlowID);
        if (i > 0)
        {
            BasePage.Alert("删除成功！", this.Page);
        }
        else
        {
            BasePage.Alert("删除失败！", this.Page);
        }
        this.gvRpt.DataTableBing();
    }


    protected void btnPrint_Click(object sender, EventArgs e)
    {
        // Printing is refused while the grid's RowCount is zero.
        if (this.gvRpt.RowCount == 0)
        {
            BasePage.Alert("当前列表无数据，不能打印！", this.Page);
            return;
        }
        // When GVar.IsDemo or GVar.IsNoneDog is set, printing is blocked with an alert unless the
        // system value print_demo_use is exactly "1".
        if (GVar.IsDemo || GVar.IsNoneDog)
        {
            if (PubClass.GetSystemValue("print_demo_use") != "1")
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "commprint", "<script>alert('演示版或无锁状态下,不支持打印功能！');</script>", false);
                return;
            }
        }

        CommReport printReport = new CommReport();
        string menuId = Request.QueryString["MenuId"].ToString();
        string reportName = "BasicCode";
        //打印界面参数
        Microsoft.Reporting.WebForms.ReportParameter[] rptParam ={
            new Microsoft.Reporting.WebForms.ReportParameter("inoper_id",GVar.OperName),
            new Microsoft.Reporting.WebForms.ReportParameter("print_title",CommonBLL.GetMenuName(menuId).Trim()),
            new Microsoft.Reporting.WebForms.ReportParameter("searchTime",""),
        };
        
        
        // GeAllData is set on a new paging model, not the grid's paged one, before the same filter
        // query runs for the print data.
        PagingBase pageModel = new PagingBase();
        pageModel.GeAllData = true;
        printReport.menuId = menuId;
        printReport.listDf = this.gvRpt.Columns;
        printReport.rptParam = rptParam;
        printReport.dtdata = GetOperLog(pageModel).ResultDt;
        // The report object must be in session under "pintQryData" before the startup script opens
        // ReportShow.aspx, because the URL carries only the report name and the menu id.
        Session["pintQryData"] = printReport;
        //转向打印界面
        ScriptManager.RegisterStartupScript(Page, Page.GetType(), "onrptprint", "<script>var win=window.open('../../RdlcDoc/ReportShow.aspx?ReportName=" + reportName + "&menuId=" + ScriptUrlParam(menuId) + "','newwindow','top=0,left=0,menubar=no, scrollbars=no,location=no,resizable=yes');var h = screen.availHeight;var w = screen.availWidth;win.resizeTo(w,h);window.opener=null;window.open('','_self');  </script>", false);
    }
}
