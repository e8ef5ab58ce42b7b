/*
 * Lists member records from _bif in a paged grid, filtered by card number, mobile, name and
 * approval state. From that grid the operator can approve, delete or print rows. Selected keys
 * arrive in hidSheetNo as a comma-separated list. Both approve and delete refuse the whole batch
 * if ValidStatus returns true for any key, and only then call _bif. After each successful change
 * the grid is rebound through gvOrder.DataTableBing. FabricDataBind fetches data for the current
 * filters and is reused by printing.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.Common;
using EVMETOR.ISHOP4.DAL;
using System.Collections.Generic;
using EVMETOR.WebControl;
using DataTable = System.Data.DataTable;

public partial class ProCode_Weixin_WVipInfo : BasePage
{
    /// <summary>
    /// Single data object behind listing, status checks, approval and deletion.
    /// </summary>
    t_rm_vip_info_weixin _bif = new t_rm_vip_info_weixin();
    CommReport objprint = new CommReport();
    private EVMETOR.ISHOP4.BLL.SYSColumnsBll _objColumnBll = new EVMETOR.ISHOP4.BLL.SYSColumnsBll();
    static string strQurey = string.Empty;

    static string branchNo = "";
    static int index = 0;


    protected void Page_Load(object sender, EventArgs e)
    {
        // The menuId is copied into the hidden field only on the first request.
        if (!IsPostBack)
        {
            if (Request.QueryString["menuId"] != null)
            {
                hidMenuId.Value = Request.QueryString["menuId"].ToString();
            }
            this.SetData();
        }
        // These scripts are registered outside the IsPostBack check, so they are emitted on every
        // request, not only the first.
        BasePage.RegisterJs2("divHegith", "SetDivHegith(2, '', 'divQuery');$('#divTree').height(window.screen.availHeight-window.screenTop - 79);", this.Page);
        BasePage.RegisterJs2("", "SetHeader('div_RootHeader','ctl00_MPContent_gvOrder', 'SheetDetailDiv')", this.Page);
    }

    /// <summary>
    /// Maps filled text boxes to column names, trimming each value; "-1" in rblApprove means no
    /// approval filter. For example, card " A01 " with approval "1" gives {card_id: "A01",
    /// deal_flag: "1"}. The emptiness check runs before trimming, so a box of spaces still adds an
    /// empty value.
    /// </summary>
    Dictionary<string, string> GetConditions()
    {
        Dictionary<string, string> conditions = new Dictionary<string, string>();
        if (!string.IsNullOrEmpty(txtCardNo.Text))
        {
            conditions.Add("card_id", txtCardNo.Text.Trim());
        }
        if (!string.IsNullOrEmpty(txtMobileNo.Text))
        {
            conditions.Add("mobile", txtMobileNo.Text.Trim());
        }
        if (!string.IsNullOrEmpty(txtVipName.Text) )
        {
            conditions.Add("vip_name", txtVipName.Text.Trim());
        }
        if (rblApprove.SelectedValue != "-1")
        {
            conditions.Add("deal_flag", rblApprove.SelectedValue);
        }

        return conditions;
    }

    public void SetData()
    {
        gvOrder.DataTableBing();
    }

    /// <summary>
    /// Applies the saved column settings for this menu and table 1 to the grid, fills the grid's
    /// paging model using the current filters, then writes the model back.
    /// </summary>
    public void gvOrder_Bind()
    {
        ColumnsSetting.GetSettings(Request["menuId"].Trim(), 1, GVar.OperId, gvOrder);
        PagingBase pageModel = ColumnsSetting.GetPagingModel(gvOrder);

        Dictionary<string, string> conditions = this.GetConditions();
        _bif.GetVipInfoList(pageModel, conditions);

        ColumnsSetting.SetPagingModel(pageModel, gvOrder);
    }

    /// <summary>
    /// 取数据源
    /// </summary>
    /// <param name="pageModel"></param>
    /// <returns></returns>
    public PagingBase FabricDataBind(PagingBase pageModel)
    {
        Dictionary<string, string> conditions = this.GetConditions();
        pageModel = _bif.GetVipInfoList(pageModel, conditions);
        return pageModel;
    }

    protected void gvOrder_RowDataBound(object sender, GridViewRowEventArgs e)
    {
    }

    public void btnSet_Click(object sender, EventArgs e)
    {
        string menuId = Request.QueryString["menuId"].ToString();
        int tableNo = 1;
        // Table number 1 matches the one gvOrder_Bind uses; btnQuery's client id is passed along
        // with the grid.
        BasePage.OpenColumnsSettingWindow(menuId, tableNo, BasePage.GVar.OperId, gvOrder, this.Page,this.btnQuery.ClientID,null);
    }

    protected void btnApprove_Click(object sender, EventArgs e)
    {
        // The card type is checked and looked up before any selected key, so a missing or unknown
        // type stops the approval early.
        if (string.IsNullOrEmpty(txtCardType.Text))
        {
            BasePage.Alert("会员类型不能为空!", this.Page);
            return;
        }
        DataTable dtVipType = new RMVipTypeBll().GetVipTypeById(txtCardType.Text);
        if (dtVipType == null || dtVipType.Rows.Count < 1)
        {
            BasePage.Alert("会员类型不存在!", this.Page);
            return;
        }

        List<string> list = new System.Collections.Generic.List<string>();
        // Keys are split on commas and trimmed, so "A1, B2" becomes ["A1", "B2"]; an empty
        // hidSheetNo leaves the list empty.
        if (!string.IsNullOrEmpty(hidSheetNo.Text))
        {
            string[] arrayNo = hidSheetNo.Text.Split(',');
            foreach (string sheetNo in arrayNo)
            {
                list.Add(sheetNo.Trim());
            }
        }

        DataTable dtModels = _bif.GetApproveModels(list);
        string cardType = txtCardType.Text.Trim();
        string oper = BasePage.GVar.OperId;
        string valid = "";
        // Keys that ValidStatus accepts are gathered with a trailing comma, which the Substring
        // below removes: "A1,B2," becomes "A1,B2".
        foreach (string sheet in list)
        {
            if (_bif.ValidStatus(sheet))
            {
                valid = valid + sheet + ",";
            }
        }
        if (!string.IsNullOrEmpty(valid))
        {
            Alert("会员卡号[" + valid.Substring(0, valid.Length - 1) + "]已审核，不能重复审核！", Page);
            gvOrder.DataTableBing();
            return;
        }

        try
        {
             // limit_times comes from the first row of the card type, converted by
             // SIString.TryInt. If UpdateStatus returns false, no message is shown and the grid is
             // not rebound.
             if (_bif.UpdateStatus(cardType, oper, dtModels, SIString.TryInt(dtVipType.Rows[0]["limit_times"]), GVar.LoginBranchNo))
            {
                gvOrder.DataTableBing();
                Alert("审核成功！", Page);
            }
        }
        catch
        {
            Alert("审核失败，请检查选择的会员号是否已存于在会员档案！", Page);
        }
    }

    protected void btnRefresh_Click(object sender, EventArgs e)
    {
        gvOrder.DataTableBing();
    }

    protected void btnDelete_Click(object sender, EventArgs e)
    {
        string nos = hidSheetNo.Text;
        // Delete needs at least one selected key; later steps assume hidSheetNo is not empty.
        if (string.IsNullOrEmpty(nos))
        {
            Alert("请选择一条记录!", Page);
            return;
        }
        List<string> list = new System.Collections.Generic.List<string>();
        if (!string.IsNullOrEmpty(hidSheetNo.Text))
        {
            nos = "";
            string[] arrayNo = hidSheetNo.Text.Split(',');
            foreach (string sheetNo in arrayNo)
            {
                list.Add(sheetNo.Trim());
                // Each key is wrapped in single quotes with inner quotes doubled, and TrimEnd
                // later drops the final comma. Keys A1 and O'K give 'A1','O''K'.
                nos = nos + "'" + sheetNo.Trim().Replace("'", "''") + "',";
            }
        }

        string valid = "";
        foreach (string sheet in list)
        {
            if (_bif.ValidStatus(sheet))
            {
                valid = valid + sheet + ",";
            }
        }
        // One already-approved key blocks deletion of the whole selection.
        if (!string.IsNullOrEmpty(valid))
        {
            Alert("会员卡号[" + valid.Substring(0, valid.Length - 1) + "]已审核，不能删除！", Page);
            gvOrder.DataTableBing();
            return;
        }

        try
        {
            if (_bif.DeleteList(nos.TrimEnd(',')))
            {
                gvOrder.DataTableBing();
                Alert("删除成功！", Page);
            }
            else
            {
                Alert("删除失败！", Page);
            }
        }
        catch
        {
            Alert("删除失败！", Page);
        }

    }

    protected void btnReturn_Click(object sender, EventArgs e)
    {
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        SetData();
    }

    protected void hidBtn_Click(object sender, EventArgs e)
    {
        SetData();
    }

    protected void btnPrint_Click(object sender, EventArgs e)
    {
        // Printing needs at least one row in the grid.
        if (gvOrder.RowCount == 0)
        {
            BasePage.Alert("当前列表无数据，不能打印！", this.Page);
            return;
        }
        // In demo or IsNoneDog mode, printing is blocked unless the system value print_demo_use is
        // "1".
        if ((GVar.IsDemo || GVar.IsNoneDog) && PubClass.GetSystemValue("print_demo_use") != "1")
        {
            System.Web.UI.ScriptManager.RegisterStartupScript(this, this.GetType(), "commprint", "<script>alert('演示版或无锁状态下,不支持打印功能！');</script>", false);
            return;
        }

        CommReport objprint = new CommReport();
        string menuId = Request.QueryString["MenuId"].ToString();
        string sqlReportName = "BasicCode";
        Microsoft.Reporting.WebForms.ReportParameter gm1 = new Microsoft.Reporting.WebForms.ReportParameter("inoper_id", GVar.OperName);
        Microsoft.Reporting.WebForms.ReportParameter gm2 = new Microsoft.Reporting.WebForms.ReportParameter("print_title", CommonBLL.GetMenuName(menuId).Trim());
        Microsoft.Reporting.WebForms.ReportParameter gm3 = new Microsoft.Reporting.WebForms.ReportParameter("searchTime", "");
        Microsoft.Reporting.WebForms.ReportParameter[] parameters = { gm1, gm2, gm3};

        // A fresh PagingBase with GeAllData set to true goes through FabricDataBind, so the report
        // uses the grid's current filters.
        PagingBase pb = new PagingBase();
        pb.GeAllData = true;
        objprint.menuId = menuId;
        objprint.listDf = this.gvOrder.Columns;
        objprint.rptParam = parameters;
        objprint.dtdata = FabricDataBind(pb).ResultDt;
        // The report object is stored in the session before the script that opens the report
        // window is registered.
        Session["pintQryData"] = objprint;

        // menuId passes through ScriptUrlParam before being placed in the script URL.
        string menuIdParam = ScriptUrlParam(menuId);
        System.Web.UI.ScriptManager.RegisterStartupScript(Page, Page.GetType(), "onrptprint", "<script>var win=window.open('../../RdlcDoc/ReportShow.aspx?ReportName=" + sqlReportName + "&menuId=" + menuIdParam + "','newwindow','top=0,left=0,menubar=no, scrollbars=no,location=no,resizable=yes');var h = screen.availHeight;var w = screen.availWidth;win.resizeTo(w,h);window.opener=null;window.open('','_self');  </script>", false);
    }
}
