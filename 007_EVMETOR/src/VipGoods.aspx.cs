/*
 * Lists the VIP gift records for the login branch and dispatches add, edit, delete and print
 * actions on them. On first load it keeps the menu id in ViewState, adds client-side checks to the
 * modify and delete buttons, and fills the grid. Add and edit open VipGoodsInput.aspx in a modal
 * dialog, passing btnRefresh's client id so the dialog can trigger a refresh of this list when it
 * closes. Delete calls RMVipGoodBll.DelVipGoods and then reloads the grid. Print puts a report
 * object and a JSON copy of all rows into Session, and the GetPrintObj page method returns that
 * JSON copy to the browser.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Microsoft.Reporting.WebForms;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.Common;
using EVMETOR.WebControl;

public partial class ProCode_Vip_VipGoods : BasePage
{
    
    RMVipGoodBll _rmVipGoodBll = new RMVipGoodBll();
    BDItemInfoBll _bdItemInfoBll = new BDItemInfoBll();
    BDBranchInfoBll _dbBranchInfoBll = new BDBranchInfoBll();

    protected void Page_Load(object sender, EventArgs e)
    {

        if (!IsPostBack)
        {
            //获取菜单编号
            if (Request.QueryString["menuId"] != null)
            {
                // The menu id is kept in ViewState so the MenuID property can read it on later
                // postbacks; if the query string has no menuId, MenuID returns "".
                this.ViewState["MenuID"] = Request.QueryString["menuId"];
            }

            // RunCheck receives the hidden selected-number control's id; if it returns false, the
            // postback is cancelled and btnModify_Click never runs.
            btnModify.Attributes.Add("onclick", String.Format("if(!RunCheck('{0}')) return false;", hidVgNo.ClientID));
            // After RunCheck passes, the user must also confirm a prompt that shows the selected
            // number; cancelling the prompt stops the postback.
            btnDelete.Attributes.Add("onclick", "var typeid=document.getElementById('" + hidVgNo.ClientID + "'); if(!RunCheck('" + hidVgNo.ClientID + "')){return false; } else if(!confirm('确认删除编号为['+typeid.value+']的会员礼品吗?')){return false;} ");

            SetData();
        }
        // This check runs on every request, postbacks included, so a client postback whose event
        // argument is "Load" always reloads the grid.
        string eventargument = Request.Params.Get(postEventArgumentID);
        if (eventargument == "Load")
        {
            ExecFunc();
        }
        // These scripts are registered on every request, so the layout and header scripts run
        // again after each postback.
        RegisterJs2("divHegith", "SetDivHegith(1, '', 'divQuery');", Page);
        RegisterJs2("", "SetHeader('div_RootHeader','ctl00_MPContent_gvItemGift', 'SheetDetailDiv')", Page);
    }
    private void ExecFunc()
    {
        SetData();
    }
    public string MenuID
    {
        get
        {
            if (this.ViewState["MenuID"] == null) return "";
            return this.ViewState["MenuID"].ToString();
        }
    }
    public string Url
    {
        // The property holds a JavaScript expression, not a finished URL: {0} is the menu id, {1}
        // the sheet state and {2} extra query text; the browser appends Math.random() so each open
        // gets a distinct URL.
        get { return "'VipGoodsInput.aspx?menuId={0}&type={1}{2}&filter='+Math.random()"; }
    }

    public string UrlParam
    {
        // {0} is the window title; iHeight and iWidth are not defined here, so the PageSize script
        // must come before this text in the emitted script.
        get { return " 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px; center=yes; scroll=no; resizable=no; status=no;title={0}'"; }
    }

    public string PageSize
    {
        // The script centres a 450×300 dialog; for example, an availHeight of 1040 gives iTop =
        // (1040-30-300)/2 = 355.
        get { return "var iWidth=450;var iHeight=300;var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;"; }
    }

    public void SetData()
    {
        gvItemGift.DataTableBing();
    }

    public void gvItemGift_Bind()
    {
        // The grid's column settings are loaded for this menu and operator before its paging model
        // is read. GetGoodsList's return value is ignored here; the same paging object is then
        // written back to the grid.
        ColumnsSetting.GetSettings(MenuID, 1, GVar.OperId, gvItemGift);
        PagingBase paging = ColumnsSetting.GetPagingModel(gvItemGift);
        _rmVipGoodBll.GetGoodsList(paging, GVar.LoginBranchNo,GVar.TradeType);
        ColumnsSetting.SetPagingModel(paging, gvItemGift);
    }
    protected void btnInsert_Click(object sender, EventArgs e)
    {
        // 打开窗口
        string strUrl = string.Format("'VipGoodsInput.aspx?menuId={0}&type={1}&refreshid={2}&filter='+Math.random()", MenuID, Convert.ToInt16(SheetState.Insert), btnRefresh.ClientID);
        string strWindowFeature = string.Format(UrlParam, "新增");
        string sizestr = PageSize;
        // The emitted script is the size variables, then the URL expression, then the window
        // features; the "SHOW" key is also used by btnModify_Click.
        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOW", string.Format("<script>{0}window.showModalDialog({1}, window, {2});</script>", sizestr, strUrl, strWindowFeature), false);
    }

    protected void gvItemGift_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // A negative index means there is no item_no column, and in that case the row gets no
            // link.
            int no = gvItemGift.GetColIndex( "item_no");
            if (no >= 0)
            {
                // The item number is taken from the text of the first control in the cell, which
                // is cast to HyperLink.
                string itemno = ((HyperLink)(e.Row.Cells[no].Controls[0])).Text;
                string branchno = e.Row.Cells[gvItemGift.GetColIndex("branch_no")].Text;//branch_no隐藏列值
                string q_str = string.Format("&item_no={0}&branch_no={1}", itemno, branchno);
                string showurl = string.Format(Url, MenuID, Convert.ToInt16(SheetState.Update), q_str);
                string url = string.Format(UrlParam, "修改");
                string sizestr = PageSize;
                string script = string.Format("{0}window.showModalDialog({1}, window, {2});", sizestr, showurl, url);
                string branch_no = e.Row.Cells[gvItemGift.GetColIndex("branch_no")].Text;
                if (GVar.TradeType.Equals("0"))
                {

                }
                else
                {
                    // When TradeType is not "0", clicking a row whose branch is "ALL" shows an
                    // alert instead of opening the edit dialog.
                    if (branch_no == "ALL") {
                        script = "alert('门店不能修改所有分店的礼品！');";
                    }
                }
                ((HyperLink)(e.Row.Cells[no].Controls[0])).NavigateUrl = "javascript:" + script;
                // The item link is underlined and turns red on hover and black on mouse-out.
                const string under = "text-decoration";
                ((HyperLink)(e.Row.Cells[no].Controls[0])).Style.Add(under, "underline");
                //颜色改变
                ((HyperLink)(e.Row.Cells[no].Controls[0])).Attributes.Add("onmouseover", "this.style.color='red';");
                ((HyperLink)(e.Row.Cells[no].Controls[0])).Attributes.Add("onmouseout", "this.style.color='black';");
            }
        }
    }
    protected void btnModify_Click(object sender, EventArgs e)
    {
        if (GVar.TradeType.Equals("0"))
        {

        }
        else
        {
            // This repeats, on the server, the "ALL" branch rule that the grid link enforces in
            // the browser.
            if (hidBranchNo.Text.Trim() == "ALL")
            {
                Alert("门店不能修改所有分店的礼品！", this.Page);
                return;
            }
        }
        // For example, item "A01" and branch "B1" produce "&item_no=A01&branch_no=B1".
        string q_str = string.Format("&item_no={0}&branch_no={1}", hidVgNo.Text.Trim(), hidBranchNo.Text.Trim());
        string strUrl = string.Format("'VipGoodsInput.aspx?menuId={0}&type={1}{2}&refreshid={3}&filter='+Math.random()", MenuID, Convert.ToInt16(SheetState.Update), q_str, btnRefresh.ClientID);
        string strWindowFeature = string.Format(UrlParam, "修改");
        string sizestr = PageSize;
        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOW", string.Format("<script>{0}window.showModalDialog({1}, window, {2});</script>", sizestr, strUrl, strWindowFeature), false);
    }
    protected void btnDelete_Click(object sender, EventArgs e)
    {

        if (GVar.TradeType.Equals("0"))
        {

        }
        else
        {
            // When TradeType is not "0", a delete is refused if the branch is "ALL" or differs
            // from the login branch.
            if (hidBranchNo.Text.Trim() == "ALL")
            {
                Alert("门店不能删除所有分店的礼品！", this.Page);
                return;
            }
            if (hidBranchNo.Text.Trim() != Convert.ToString(GVar.LoginBranchNo).Trim())
            {
                Alert("门店不能删除其他分店的礼品！", this.Page);
                return;
            }
        }

        string itemno = hidVgNo.Text;
        string branchno = hidBranchNo.Text;
        string bdate = hidbdate.Text;
        string edate = hidedate.Text;
        try
        {
            // The record is identified by item, branch and its start and end dates.
            int result = _rmVipGoodBll.DelVipGoods(itemno, branchno,bdate,edate);
            if (result > 0)
            {
                Alert("删除成功！", this.Page);
                // The hidden item number is cleared only on success, so the deleted row no longer
                // counts as selected.
                hidVgNo.Text = "";
            }
            else
            {
                Alert("删除失败！", this.Page);
            }
        }
        catch (Exception ex)
        {
            Alert("删除失败！" + ex.Message.ToString(), this.Page);
        }
        // The grid is reloaded whatever the outcome, including after an exception.
        SetData();
    }

    protected void btnSet_Click(object sender, EventArgs e)
    {
        string menuId = Request.QueryString["menuId"].ToString();
        int state = 1;
        OpenColumnsSettingWindow(menuId, state, GVar.OperId, gvItemGift, this.Page, btnRefresh.ClientID, null);
    }
    protected void btnRefresh_Click(object sender, EventArgs e)
    {
        SetData();
    }

    protected void btnPrint_Click(object sender, EventArgs e)
    {
        // Printing is refused when the grid has no rows.
        if (gvItemGift.RowCount == 0)
        {
            BasePage.Alert("当前列表无数据，不能打印！", Page);
            return;
        }
        if (BasePage.GVar.IsDemo || BasePage.GVar.IsNoneDog)
        {
            // In demo or no-dog mode, printing is allowed only if the system value print_demo_use
            // is "1".
            if (PubClass.GetSystemValue("print_demo_use") == "1")
            {
            }
            else
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "commprint", "<script>alert('演示版或无锁状态下,不支持打印功能！');</script>", false);
                return;
            }
        }
        CommReport report = new CommReport();
        string menu_id = MenuID;
        ReportParameter p1 = new ReportParameter("inoper_id", BasePage.GVar.OperName);
        ReportParameter p2 = new ReportParameter("print_title", CommonBLL.GetMenuName(menu_id).Trim());
        ReportParameter p3 = new ReportParameter("searchTime", "");
        ReportParameter[] reportParamter = new[] { p1, p2, p3 };
        PagingBase pg = new PagingBase();
        // GeAllData asks for every row, not just the current grid page.
        pg.GeAllData = true;
        report.menuId = menu_id;
        report.listDf = gvItemGift.Columns;
        report.rptParam = reportParamter;
        report.dtdata = _rmVipGoodBll.GetGoodsList(pg, BasePage.GVar.LoginBranchNo, BasePage.GVar.TradeType).ResultDt;
        // The report object goes into Session for the print side to read; its rows are also stored
        // as JSON under printObjJson.
        Session["pintQryData"] = report;
        object json = report.dtdata.ToJson();
        Session["printObjJson"] = json;
        //注册标准
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "onrptprint", "<script>Print()</script>", false);
    }

    /// <summary>
    /// As a page method with sessions enabled it can read Session; it returns null if nothing has
    /// been printed in this session yet.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static object GetPrintObj()
    {
        return HttpContext.Current.Session["printObjJson"];
    }
}
