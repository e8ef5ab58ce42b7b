/*
 * Shows a gift certificate summary report and serves as its print source through ICommPrint.
 * gvRpt_Bind and PrintSheet both build conditions with GetConditions, apply the optional filter
 * text from the master page's txtFiltrate and call RptQueryBll.GetGiftSum with a PagingBase.
 * Binding pages the grid, while PrintSheet fetches all rows into the CommReport with a date-range
 * caption.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.WebControl;
using EVMETOR.Common;


public partial class ProCode_Prc_RptGiftQury : BasePage,ICommPrint
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            txtOperDate.Text2 = DateTime.Now.ToShortDateString();
            // The start date is today minus Report_Query_day days, with 30 given as the fallback
            // to both the lookup and TryInt.
            txtOperDate.Text =  DateTime.Now.AddDays(-SIString.TryInt(PubClass.GetSystemValue("Report_Query_day", "30"), 30)).ToShortDateString();
        }
        RegisterJs("SetDivHegith(7, '', 'SheetDetailDiv');", Page);
    }

    protected void gvRpt_Bind()
    {
        // Table id 1 is used to load the column settings before the paging model is taken from
        // gvRpt.
        ColumnsSetting.GetSettings(Request["menuId"].Trim(), 1, GVar.OperId, gvRpt);
        PagingBase pagingBase = ColumnsSetting.GetPagingModel(gvRpt);
        //查询条件
        var filtrate = Master.FindControl("txtFiltrate") as TextBox;
        if (!string.IsNullOrEmpty(filtrate.Text))
        {
            // Non-empty filter text is turned into FiltrateWhere by CreateFiltrateWhere and
            // applied along with the conditions.
            pagingBase.FiltrateWhere = CreateFiltrateWhere(filtrate.Text);
        }
        Dictionary<string, string> conditions = GetConditions();
        RptQueryBll rptQueryBll = new RptQueryBll();
        rptQueryBll.GetGiftSum(pagingBase, conditions);
        ColumnsSetting.SetPagingModel(pagingBase, gvRpt);
    }

    /// <summary>
    /// 功   能:获取查询条件
    /// </summary>
    /// <returns></returns>
    private Dictionary<string, string> GetConditions()
    {
        // A blank field adds no entry, and the data-grant conditions are appended last.
        var conditionsData = new Dictionary<string, string>();
        if (!string.IsNullOrEmpty(txtOperDate.Text.Trim()))
        {
            conditionsData.Add("oper_date_start", txtOperDate.Text.Trim());
        }

        if (!string.IsNullOrEmpty(txtOperDate.Text2.Trim()))
        {
            conditionsData.Add("oper_date_end", txtOperDate.Text2.Trim());
        }

        if (!string.IsNullOrEmpty(rblStatus.SelectedValue))
        {
            conditionsData.Add("status", rblStatus.SelectedValue);
        }

        if (!string.IsNullOrEmpty(txtOperMan.objNo.Text.Trim()))
        {
            conditionsData.Add("oper_id", txtOperMan.objNo.Text.Trim());
        }

        if (!string.IsNullOrEmpty(txtGiftNo.Text.Trim()))
        {
            conditionsData.Add("giftcert_no", txtGiftNo.Text.Trim());
        }

        GetDataGrantConditions(ref conditionsData);
        return conditionsData;
    }

    /// <summary>
    /// Clears hdTableID and sets GeAllData so that every matching row goes into dtdata. The caption
    /// shows the start and end dates, leaving a side empty when its key is absent.
    /// </summary>
    public  void PrintSheet(object printModel)
    {
        ((HiddenField)Master.FindControl("hdTableID")).Value = "";
        PagingBase pagingBase = ColumnsSetting.GetPagingModel(gvRpt);
        pagingBase.GeAllData = true;
        //查询条件
        var filtrate = Master.FindControl("txtFiltrate") as TextBox;
        if (!string.IsNullOrEmpty(filtrate.Text))
        {
            pagingBase.FiltrateWhere = CreateFiltrateWhere(filtrate.Text);
        }
        Dictionary<string, string> conditions = GetConditions();
        RptQueryBll rptQueryBll = new RptQueryBll();
        rptQueryBll.GetGiftSum(pagingBase, conditions);

        (printModel as CommReport).dtdata = pagingBase.ResultDt;
        (printModel as CommReport).OtherShowInfo = "日期:" + (conditions.ContainsKey("oper_date_start") ? conditions["oper_date_start"] : "") + " 至 " + (conditions.ContainsKey("oper_date_end") ? conditions["oper_date_end"] : "");
    }
}
