/*
 * Connection page: lists connections in a paged grid, filtered by operator and computer address,
 * and forces a selected connection to log out. gvRpt_Bind loads column settings into a paging
 * model and GetOper fills it. The row count and data table are then copied onto the grid.
 * btnDelect_Click refuses to remove the current session, calls ForceLogout, then rebinds.
 */
using System;
using EVMETOR.Common;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.WebControlNew;
public partial class ProCode_Adm_OperatorStop : BasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            btnDelect.Attributes.Add("onclick", "if(!RunCheckDelectLog('" + this.hidFlowId.ClientID + "')) return false;");
            // Wait() runs as the grid's page-button click script.
            this.gvRpt.PageButtenClick = "Wait();";
            this.gvRpt.ResetEmptyData();

        }
        RegisterJs("SetDivHegith(5, '', 'divQuery',3)", this.Page);
    }
    private EVMETOR.ISHOP4.BLL.SYSConnectionBll _objConnBll = new EVMETOR.ISHOP4.BLL.SYSConnectionBll();
    private EVMETOR.ISHOP4.BLL.SYSColumnsBll _objColumnBll = new EVMETOR.ISHOP4.BLL.SYSColumnsBll();
    private CommReport objprint = new CommReport();

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        this.gvRpt.CurrentPageIndex = 0;
        this.gvRpt.Attributes["SortExpression"] = null;
        this.gvRpt.Attributes["SortDirection"] = null;
        this.gvRpt.DataTableBing();
    }

    protected void gvRpt_Bind()
    {
        // Column settings are read for the fixed operator id "1001", not for the logged-in
        // operator.
        ColumnsSettingNew.GetSettings(Request["menuId"].Trim(), 1, "1001", this.gvRpt);
        EVMETOR.ISHOP4.MODEL.PagingBase pagingModel = ColumnsSettingNew.GetPagingModel(this.gvRpt);//获取列参数
        GetOper(pagingModel);
        pagingModel.PageIndex = gvRpt.CurrentPageIndex;
        pagingModel.PageSize = gvRpt.PageSize;
        gvRpt.RowCount = pagingModel.RowCount;
        gvRpt.DtSource = pagingModel.ResultDt;//给Grid赋值
    }

    /// <summary>
    /// 查询在线操作员
    /// </summary>
    /// <param name="pageModel"></param>
    /// <returns></returns>
    public PagingBase GetOper(PagingBase pageModel)
    {
        t_sys_connection sqlModel = new t_sys_connection();
        // The operator id is matched exactly as typed, with no pattern. The computer filter
        // becomes a prefix pattern, so "192.168" gives "192.168%", and an empty box gives "%".
        sqlModel.OperId = this.txtOperId.objNo.Text == "" ? "" : this.txtOperId.objNo.Text.Trim();
        sqlModel.IpAddr = this.txtComputer.Text == "" ? "%" : this.txtComputer.Text + "%";
        // Both dates passed to GetOperOnLine are the current time.
        DateTime PortDate = System.DateTime.Now;
        DateTime UnPortDate = System.DateTime.Now;
        RptQueryBll rptBll = new RptQueryBll();
        pageModel = rptBll.GetOperOnLine(sqlModel, pageModel, PortDate, UnPortDate);
        return pageModel;
    }

    /// <summary>
    /// 强制踢出选中的连接
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnDelect_Click(object sender, EventArgs e)
    {
        RptQueryBll rptBll = new RptQueryBll();
        string errMessage = string.Empty;
        string sessionid = BasePage.GVar.OperGuid;
        string delsession = this.hidFlowId.Text.Trim();
        // The hidden value is split on tabs. If it has more than one part and the first part
        // equals this session's OperGuid, the kick is refused; for example, own guid "A" with
        // value "A\tB" is refused. A value with no tab skips this check.
        string[] sess = delsession.Split(new string[] { "\t" }, StringSplitOptions.None);
        if (sess.Length > 1 && sess[0]==sessionid)
        {
            BasePage.Alert("不能踢出当前账号！", this.Page);
            return;
        }

        // ForceLogout receives the caller's session id and the whole hidden value. A message
        // returned through errMessage is shown instead of the generic failure text.
        bool bFlag = rptBll.ForceLogout(sessionid, delsession, ref errMessage);
        if (bFlag)
        {
            BasePage.Alert("踢出成功！", this.Page);
        }
        else if (!string.IsNullOrEmpty(errMessage))
        {
            BasePage.Alert(errMessage, this.Page);
        }
        else
        {
            BasePage.Alert("踢出失败！", this.Page);
        }

        this.gvRpt.DataTableBing();
    }
}
