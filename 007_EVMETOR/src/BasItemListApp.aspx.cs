/*
 * Lists new-item application records in a paged grid and lets the operator approve, delete
 * (refuse), edit and print them. A tree of categories, brands or suppliers, chosen by
 * ddlTreeSelect, filters the list together with a keyword box and two checkboxes. On the first
 * request Page_Load builds the tree and calls btnQuery_Click, which sets strQurey and calls
 * gvOrderList.DataTableBing. DataBindGridView turns the selected tree node, strQurey and the
 * checkboxes into a business-layer query. Page state carried between postbacks lives in ViewState
 * (strQurey) and in hidden fields: hidItemN0 holds the selected item numbers, comma-separated, and
 * hidClsPPSup holds the selected node as a script-style object string.
 */
using EVMETOR.Common;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.WebControl;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Xml.XPath;
using System.Xml.Xsl;
using Microsoft.Reporting.WebForms;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Services;


public partial class ProCode_Bas_BasItemListApp : BasePage
{
    #region 属性
    string sResult = string.Empty;
    /// <summary>
    /// ASP.NET creates a new page object for each request, so these business-layer objects are also
    /// created once per request.
    /// </summary>
    BDItemClsBll _objItemClsBll = new BDItemClsBll();
    BDItemInfoBll _objItemInfoBll = new BDItemInfoBll();
    BDAppitemInfoBll _objAppItemInfoBll = new BDAppitemInfoBll();
    BDBaseCodeBll _objBasecode = new BDBaseCodeBll();
    BDSupcustInfoBll _objSupcustBll = new BDSupcustInfoBll();
    BDItemBrandBll _objItembrandBll = new BDItemBrandBll();
    SYSColumnsBll _objColumnBll = new SYSColumnsBll();
    BDItemBrandBll _dbBrand = new BDItemBrandBll();
    /// <summary>
    /// Static, so the value is shared by every request; it is formatted into the {0} slot of the
    /// dialog scripts as iHeight.
    /// </summary>
    private static string _editDialogHeight = "600"; //编辑框大小 

    /// <summary>
    /// Set only on the first request; it is a plain field, so on postbacks it keeps its default of
    /// false.
    /// </summary>
    public bool new_item_app;
    /// <summary>
    /// 打印功能
    /// </summary>
    CommReport objprint = new CommReport();
    //查询条件字符，用于区分翻页是否是查询引起的
    private string strQurey
    {
        // "1" means a keyword search is active; "0" or empty means the keyword box is ignored.
        // Kept in ViewState so paging postbacks reuse the same filter; it reads as empty when
        // never set.
        get { return (ViewState["strQurey"] as string) ?? string.Empty; }
        set { ViewState["strQurey"] = value; }
    }
    //导出。导入刷新记录索引
    private int index = 0;
    #endregion

    #region 事件
    /// <summary>
    /// 页面初始化加载
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // This check is outside the IsPostBack test, so it runs on every request; the script
        // targets the import button by its rendered client id.
        if (GVar.IsDemo)//演示禁止调度接口
        {
            //演示版时禁用导入按钮
            ScriptManager.RegisterStartupScript(btnImport, this.GetType(), "commprint", "<script>$('#ctl00_MPContent_btnImport').attr('disabled',true);</script>", false);
        }
        //设置查询条件编辑框的文字颜色
        if (this.txtItemNo.Text == "关键字可输入款号、品名、自编码、助记码进行查询")
        {
            // The placeholder prompt shows in silver; any other text, including an empty box,
            // shows in black.
            this.txtItemNo.ForeColor = Color.Silver;
        }
        else
        {
            this.txtItemNo.ForeColor = Color.Black;
        }
        // Everything in this block runs only on the first request; later postbacks rely on
        // ViewState and the hidden fields.
        if (!IsPostBack)
        {
            //如果是区域操作员且未开启区域审核，则禁用操作按钮
            if (GVar.IsAreaOper && PubClass.GetSystemValue("appr_area_new","0").Trim() == "0")
            {
                // An area operator gets these buttons disabled unless system value "appr_area_new"
                // (default "0") is set to something other than "0".
                this.btnApprove.Disabled = true;
                this.btnModify.Disabled = true;
                this.btnDelete.Disabled = true;
                this.btnPrint.Disabled = true;
            }
            // The menu id is copied into a hidden field so it is still available after postbacks.
            if (Request.QueryString["menuId"] != null)//菜单ID
                this.hidMenuId.Value = Request.QueryString["menuId"].ToString();

            if (this.hidMenuId.Value == "1210")
            {
                this.btnApprove.Visible = false;//如果菜单ID为1210(新增分支机构商品)，则隐藏“审核”按钮
            }
            // Taken together with the check above, the approve button stays visible only when the
            // menu id is not 1210 and the login branch is "0000".
            if (GVar.LoginBranchNo!= "0000")
            {
                this.btnApprove.Visible = false;//如果登录机构不是总部，则隐藏“审核”按钮
            }

            hideBranch.Value = GVar.LoginBranchNo;
            // Pressing Enter in the keyword box clicks the query button in the browser, and
            // returning false stops the default form submit.
            this.txtItemNo.Attributes.Add("onkeydown", "if(event.keyCode==13){ document.all." + btnQuery.ClientID + ".click();return false;}");//回车查询
            // The client check receives the hidden selection field; the server click handler runs
            // only when the check returns true.
            this.btnDelete.Attributes.Add("onclick", "if(!RunCheck('" + this.hidItemN0.ClientID + "')) return false;");//删除
            this.btnModify.Attributes.Add("onclick", "if(!ModifyCheck('" + this.hidItemN0.ClientID + "')) return false;");//修改
            this.btnApprove.Attributes.Add("onclick", "if(!AppCheck('" + this.hidItemN0.ClientID + "')) return false;");//审核
            
            // Only the root label is passed here; BindTree uses the dropdown's current value,
            // which on the first request is its default selection, to pick which children to load.
            BindTree("所有类别");

            // With isTip=1, the root node (value "") is selected and the node-changed handler
            // runs, so the grid is bound with no tree filter.
            if (!string.IsNullOrEmpty(Request["isTip"]) && Convert.ToInt32(Request["isTip"]) ==1)
            {                
                 //导航到设置的节点
                TVItemType.Nodes[0].Select();
                TVItemType_SelectedNodeChanged(this, e);
            }
            // Initial query. The handler ignores sender and e, so nulls are passed; it also resets
            // the page index after any binding done just above.
            btnQuery_Click(null, null);

            new_item_app = PubClass.GetSystemValue("new_item_app", "0").Trim().Equals("1");
            Hnew_item_app.Visible = new_item_app;
        }
        // These scripts are registered outside the IsPostBack check, so they run after every
        // postback as well.
        RegisterJs("SetDivHegith(2, '', 'divQuery');SetDivTreeHeightIn5();", this.Page);//设置Div高度
        RegisterJs2("", "SetHeader('div_RootHeader','ctl00_MPContent_gvOrderList', 'SheetDetailDiv')", this.Page);//设置标题头
    }

    protected void gvOrderList_RowDataBound(object sender, GridViewRowEventArgs e)
    {        
        // Header, footer and pager rows are skipped.
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            string strEditDialog = string.Empty;
            // Columns are found by field name, so this works whatever column order the operator's
            // saved header settings produce.
            int gvIsNews = gvOrderList.GetColIndex("isnews");
            // "1" rows get a clickable edit link, "0" rows are shown blue without underline, and
            // rows with any other value are left unchanged.
            if (e.Row.Cells[gvIsNews].Text == "1")
            {
                // The item number goes through PubClass.ConvertStringToNumbers. Refreshid gives
                // the dialog the refresh button to click, and Math.random() is appended so every
                // open is a distinct URL. With _editDialogHeight "600", iHeight is 600.
                strEditDialog = string.Format(
                   @"var iWidth=700;var iHeight={0};var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;
                        window.showModalDialog('BasItemImputApp.aspx?menuId=" + HttpUtility.UrlEncode(Request.QueryString["menuId"].ToString()) + "&item_no=" + PubClass.ConvertStringToNumbers((((DataRowView)e.Row.DataItem)["item_no"].ToString()).Trim()) + "&type=3&Refreshid=" + btnRefresh.ClientID + "&gvCount=" + gvOrderList.RowCount + "&filter='+Math.random(), window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px; title=商品编辑; center=yes; scroll=no; resizable=no; status=no');", _editDialogHeight);

                int itemListItemNo = gvOrderList.GetColIndex("item_no");

                // A negative index means the column is not shown. When it is shown, the cell's
                // first control must be a HyperLink for the cast to succeed.
                if (itemListItemNo >= 0)
                {
                    ((HyperLink)e.Row.Cells[itemListItemNo].Controls[0]).NavigateUrl = "javascript:" + strEditDialog;
                    ((HyperLink)e.Row.Cells[itemListItemNo].Controls[0]).Style.Add("text-decoration", "underline");
                }
            }
            else if (e.Row.Cells[gvIsNews].Text == "0")
            {
                int itemListItemNo = gvOrderList.GetColIndex("item_no");

                if (itemListItemNo >= 0)
                {
                    ((HyperLink)e.Row.Cells[itemListItemNo].Controls[0]).Style.Add("text-decoration", "none");
                }
                e.Row.ForeColor = System.Drawing.Color.Blue;
            }
        }
    }

    /// <summary>
    /// 点击修改
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnModify_Click(object sender, EventArgs e)
    {
        // Records the current page for this request only; the field is not kept across postbacks.
        index = gvOrderList.CurrentPageIndex;
        string strEditDialog = string.Format(
                   @"var iWidth=700;var iHeight={0};var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;", _editDialogHeight);
        // This opens the same dialog as the row link, but uses the selection in hidItemN0. It is a
        // startup script, so it runs once the postback response has loaded.
        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOW", "<script> " + strEditDialog + "window.showModalDialog('BasItemImputApp.aspx?menuId=" + HttpUtility.UrlEncode(Request.QueryString["menuId"].ToString()) + "&item_no=" + PubClass.ConvertStringToNumbers(this.hidItemN0.Text.Trim()) + "&type=3&Refreshid=" + btnRefresh.ClientID + "&filter='+Math.random(), window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px; title=商品编辑; center=yes; scroll=no; resizable=no; status=no');</script>", false);
    }

    //拒绝申请
    protected int RefuteDelete(string appItemNo)
    {
        //根以项目编码查询该项目编码是否是审核过的
        if (_objAppItemInfoBll.GetApprove(appItemNo))
        {
            // Result codes 0, 1 and 2 match the cases in DeleteMessage. An application that has
            // already been approved is never deleted.
            return 1;//已审核
        }

        // A positive affected count counts as success; zero or less counts as failure.
        int i = _objAppItemInfoBll.Del(appItemNo);
        if (i > 0)
            return 2;//成功
        else
            return 0;//失败
    }

    /// <summary>
    /// 点击 审核
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnApprove_Click(object sender, EventArgs e)
    {
        // With an empty selection nothing happens, not even a rebind.
        if (!string.IsNullOrEmpty(hidItemN0.Text))
        {
            string item_no = hidItemN0.Text.Trim();
            string[] itemNos = null;
            // "A,B" becomes ["A","B"], with empty entries dropped, and "A" becomes ["A"]. Only a
            // comma after the first character triggers the split.
            if (item_no.IndexOf(',') > 0)
            {
                itemNos = item_no.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }
            else
            {
                itemNos = new string[] { item_no };
            }
            string sMessage = string.Empty;

            // BatchApprove reports its failure text through sMessage.
            bool flag = _objAppItemInfoBll.BatchApprove(itemNos, ref sMessage);//审核
            if (flag)
            {
                Alert("审核成功！", this.Page);
            }
            else
            {
                // The message is escaped for JavaScript before it is put in the alert. The random
                // key keeps repeated registrations from being merged, and after the alert the
                // script refreshes the opener window and closes this one.
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "ScriptAlertRefreshKey" + new Random().NextDouble().ToString(), "<script>alert('" + HttpUtility.JavaScriptStringEncode(sMessage) + "');window.opener.refresh();window.close();</script>", false);
            }
            // The grid is rebound after approval whether it succeeded or failed.
            gvOrderList.DataTableBing(); //审核后刷新审核记录
        }
    }

    /// <summary>
    /// 点击 删除（拒绝申请）
    /// </summary>
    protected void btnDelete_Click(object sender, EventArgs e)
    {
        if (!string.IsNullOrEmpty(hidItemN0.Text))
        {
            // 可多选（以逗号分隔）：逐个删除，提示第一个未能删除的原因，全部删除时为成功
            int result = 2;
            // Each selected number is trimmed before it is passed to RefuteDelete.
            foreach (string itemNo in hidItemN0.Text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int one = RefuteDelete(itemNo.Trim());
                // The result keeps the first code that is not 2. For example, A deleted (2), then
                // B already approved (1), then C failed (0) gives 1, the "already approved"
                // message.
                result = result == 2 ? one : result;
            }
            Alert(DeleteMessage(result.ToString()), this.Page);
            // Clearing the selection keeps deleted numbers from being sent again on the next
            // postback.
            hidItemN0.Text = "";
            gvOrderList.DataTableBing();
        }
    }

    //信息处理
    protected string DeleteMessage(string messageParms)
    {
        // A code outside 0 to 2 yields an empty message.
        string message = string.Empty;
        switch (messageParms)
        {
            case "0":
                message = "删除失败！";
                break;
            case "1":
                message = "已审核，不允许删除！";
                break;
            case "2":
                message = "删除成功！";
                break;
        }
        return message;
    }

    /// <summary>
    /// 查询
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // The placeholder text or a blank box clears the box and turns keyword search off; any
        // other text turns it on.
        if (this.txtItemNo.Text == "关键字可输入款号、品名、自编码、助记码进行查询" || this.txtItemNo.Text.Trim() == "")
        {
            this.txtItemNo.Text = "";
            strQurey = "0";
        }
        else
        {
            strQurey = "1";
        }
        // Each new query starts again at the first page.
        gvOrderList.CurrentPageIndex = 0;
        index = 0;
        gvOrderList.DataTableBing();
        this.txtItemNo.Focus();
    }

    //表头设置
    protected void btnSet_Click(object sender, EventArgs e)
    {
        // cType 1 matches the 1 that gvOrderList_Bind passes to ColumnsSetting.GetSettings for the
        // same menu.
        string menuId = Request.QueryString["menuId"].ToString();
        int cType = 1;
        //表头设置
        BasePage.OpenColumnsSettingWindow(menuId, cType, GVar.OperId, gvOrderList, this.Page, btnRefresh.ClientID, "BasItemListApp");
    }
    //切换树
    protected void ddlTreeSelect_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The page index is reset because the old tree selection no longer applies.
        gvOrderList.CurrentPageIndex = 0;
        // Values map as 0 to categories, 1 to brands and 2 to suppliers; any other value leaves
        // the tree unchanged.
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
        this.hidClsPPSup.Value = "";//切换树时，供应商商品皮肤消失
    }

    /// <summary>
    /// 暂定，打印样式在打印界面设置
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnPrint_Click(object sender, EventArgs e)
    {
        //判断是否选定打印对象，没选定为打印整个列表
        if (this.gvOrderList.RowCount == 0)
        {
            // The grid's row count is checked first, so an empty list never reaches the report.
            BasePage.Alert("当前列表无数据，不能打印！", this.Page);
            return;
        }
        // When GVar.IsDemo or GVar.IsNoneDog is set, printing is allowed only if system value
        // "print_demo_use" is "1".
        if (GVar.IsDemo || GVar.IsNoneDog)
        {
            if (!(PubClass.GetSystemValue("print_demo_use") == "1"))
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "commprint", "<script>alert('演示版或无锁状态下,不支持打印功能！');</script>", false);
                return;
            }
        }
        // This local variable hides the field of the same name; only the local instance is filled
        // and stored.
        CommReport objprint = new CommReport();
        EVMETOR.ISHOP4.MODEL.PagingBase pageModel = new EVMETOR.ISHOP4.MODEL.PagingBase();
        string menuid = Request.QueryString["MenuId"].ToString();
        ReportParameter inoper_id = new ReportParameter("inoper_id", GVar.OperName);
        ReportParameter print_title = new ReportParameter("print_title", CommonBLL.GetMenuName(menuid).Trim());
        ReportParameter searchTime = new ReportParameter("searchTime", "");
        ReportParameter[] rptParam = { inoper_id, print_title, searchTime };    
        pageModel.GeAllData = true;

        objprint.menuId = menuid;
        objprint.listDf = this.gvOrderList.Columns;
        objprint.rptParam = rptParam;
        // The report data comes from the same filters as the grid, with GeAllData set on the
        // paging model.
        objprint.dtdata = DataBindGridView(pageModel).ResultDt;

        // The session keeps both the report object and a JSON copy of its data; the copy is
        // returned later by GetPrintObj.
        Session["pintQryData"] = objprint;

        Session["BasItemListApp_PrintObj"] = objprint.dtdata.ToJson();
        // The client-side Print() runs after the response loads and reads back the session data
        // stored above.
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "onrptprint", "<script>Print()</script>", false);
    }

    /// <summary>
    /// A page method that client script can call. EnableSession is needed to read the session, and
    /// the result is null if nothing has been printed in this session.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static object GetPrintObj()
    {
        return HttpContext.Current.Session["BasItemListApp_PrintObj"];
    }

    //树控件重用方法
    /// <summary>
    /// 生成树时 帮助方法
    /// </summary>
    /// <param name="treeNode"></param>
    private void SelectFirstTreeNode(TreeNode treeNode)
    {
        // Follows the first child at each level, expanding any node that has children, and selects
        // the first leaf it reaches. For example, root → A (children A1, A2) selects A1. Later
        // siblings only increase i.
        int i = 0;
        foreach (TreeNode childNode in treeNode.ChildNodes)
        {
            if (i == 0)
            {
                if (childNode.ChildNodes.Count > 0)
                {
                    childNode.Expanded = true;
                    SelectFirstTreeNode(childNode);
                }
                else
                {
                    childNode.Select();
                    break;
                }
            }
            i += 1;
        }
    }
    /// <summary>
    /// 绑定TreeView 控件
    /// </summary>
    private void BindTree(string ddlValue)
    {
        // The root node has the value "", so selecting it gives DataBindGridView an empty filter.
        TVItemType.Nodes.Clear();
        TreeNode tn = new TreeNode(ddlValue, "");

        tn.Expanded = true;
        TVItemType.Nodes.Add(tn);
        if (ddlTreeSelect.SelectedValue == "0")
        {
            BindTreeByClass(tn);
        }
        else if (ddlTreeSelect.SelectedValue == "1")
        {
            BindTreeByBrand(tn);
        }
        else if (ddlTreeSelect.SelectedValue == "2")
        {
            BindTreeBySupplier(tn);
        }
    }
    /// <summary>
    /// 绑定树类别数据
    /// </summary>
    /// <param name="TopNode"></param>
    private void BindTreeByClass(TreeNode TopNode)
    {
        // The empty parent number returns the top-level categories allowed by
        // GVar.ItemClsDataGrant.
        DataTable dt = _objItemClsBll.SelectByParentNo("", GVar.ItemClsDataGrant, "");
        TreeNode tncl;
        foreach (DataRow row in dt.Rows)
        {
            tncl = new TreeNode();
            //记录分类的编号 与 名称
            tncl.Text = "[" + row["Item_clsno"].ToString().Trim() + "]" + row["Item_clsname"].ToString();
            tncl.Value = row["Item_clsno"].ToString().Trim();
            tncl.Expanded = false;
            // One extra query per node checks for children. Only nodes that have children get
            // PopulateOnDemand, so leaves show no expand icon and their children are loaded later
            // through TVItemType_OnTreeNodePopulate.
            if (_objItemClsBll.SelectByParentNo(tncl.Value, GVar.ItemClsDataGrant, "").Rows.Count > 0)
            {
                tncl.PopulateOnDemand = true;
            }
            TopNode.ChildNodes.Add(tncl);
        }
    }
    private void TreeBindChildDataByClass(TreeNode tn)
    {
        // Handles both category and brand nodes. Supplier nodes never set PopulateOnDemand, so
        // this is not called for them.
        if (ddlTreeSelect.SelectedValue == "0")//类别对应的商品
        {
            // The existing children are cleared first, so populating the same node again does not
            // duplicate them.
            tn.ChildNodes.Clear();
            DataTable clsDt = _objItemClsBll.SelectByParentNo(tn.Value, GVar.ItemClsDataGrant, "");
            foreach (DataRow row in clsDt.Rows)
            {
                TreeNode tncl = new TreeNode();
                tncl.Text = "[" + row["Item_clsno"].ToString().Trim() + "]" + row["Item_clsname"].ToString().Trim();
                tncl.Value = row["Item_clsno"].ToString().Trim();
                if (_objItemClsBll.SelectByParentNo(tncl.Value, GVar.ItemClsDataGrant, "").Rows.Count > 0)
                {
                    tncl.PopulateOnDemand = true;
                }
                tn.ChildNodes.Add(tncl);
            }
        }
        else if (ddlTreeSelect.SelectedValue == "1")//品牌对应的商品
        {
            tn.ChildNodes.Clear();
            // The expanded brand's value is passed as the parent, which gives its sub-brands.
            DataTable brandDt = _objItembrandBll.SelectBrandList(GVar.ItemBrandDataGrant, tn.Value, "");
            foreach (DataRow row in brandDt.Rows)
            {
                TreeNode tnBrand = new TreeNode();
                tnBrand.Text = "[" + row["item_brand"].ToString().Trim() + "]" + row["item_brandname"].ToString().Trim();
                tnBrand.Value = row["item_brand"].ToString().Trim();
                if (_objItembrandBll.SelectBrandList(GVar.ItemBrandDataGrant, tnBrand.Value, "").Rows.Count > 0)
                {
                    tnBrand.PopulateOnDemand = true;
                }
                tn.ChildNodes.Add(tnBrand);
            }
        }
    }
    /// <summary>
    /// 绑定供应商数据
    /// </summary>
    /// <param name="TopNode"></param>
    private void BindTreeBySupplier(TreeNode TopNode)
    {
        //分店登录类型 绑定当前分店对应的供应商 总店登录可看到所有供应商
        string branchNo = "";
        // A supplier number from the query string is used only when system value "supitem_ctrl" is
        // "1"; otherwise the empty string is passed.
        if (PubClass.GetSystemValue("supitem_ctrl").Trim() == "1" && !string.IsNullOrEmpty(Request.QueryString["SupNo"]))
            branchNo = Request.QueryString["SupNo"].ToString().Trim();
        //---------查询条件拼装
        Dictionary<string, string> whereLt = new Dictionary<string, string>();
        // GetDataGrantConditions fills the dictionary first. Dictionary.Add throws if a key is
        // already present, so none of the keys added below may already be in it.
        GetDataGrantConditions(ref whereLt);
        whereLt.Add("LoginBranchNo", GVar.LoginBranchNo);
        whereLt.Add("OperId", GVar.OperId);
        whereLt.Add("IsAreaOper", GVar.IsAreaOper.ToString());
        whereLt.Add("IsBranchLeague", GVar.IsBranchLeague.ToString());
        whereLt.Add("BranchHeader", GVar.BranchHeader);
        whereLt.Add("TradeType", GVar.TradeType);
        DataTable dt = _objSupcustBll.SelectSupByBranch(branchNo, whereLt, "");
        TreeNode tntn;
        foreach (DataRow row in dt.Rows)
        {
            tntn = new TreeNode();
            tntn.Text = "[" + row["supcust_no"].ToString().Trim() + "]" + row["sup_name"].ToString();
            tntn.Value = row["supcust_no"].ToString().Trim();
            // Supplier nodes never get PopulateOnDemand, so each one is a leaf.
            tntn.Expanded = true;
            TopNode.ChildNodes.Add(tntn);
        }
    }
    /// <summary>
    /// 绑定品牌信息
    /// </summary>
    /// <param name="TopNode"></param>
    private void BindTreeByBrand(TreeNode TopNode)
    {
        DataTable dt = _objItembrandBll.SelectBrandList(GVar.ItemBrandDataGrant, "", "");
        TreeNode tntn;
        foreach (DataRow row in dt.Rows)
        {
            tntn = new TreeNode();
            tntn.Text = "[" + row["item_brand"].ToString().Trim() + "]" + row["item_brandname"].ToString();
            tntn.Value = row["item_brand"].ToString().Trim();
            tntn.Expanded = true;
            // Same child check as for categories, using the brand number as the parent.
            if (_objItembrandBll.SelectBrandList(GVar.ItemBrandDataGrant, tntn.Value, "").Rows.Count > 0)
            {
                tntn.PopulateOnDemand = true;
            }
            TopNode.ChildNodes.Add(tntn);
        }
    }

    /// <summary>
    /// Treeview 当点击选择框时触发
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void TVItemType_SelectedNodeChanged(object sender, EventArgs e)
    {
        // Choosing a node clears the selected items and sets strQurey to empty, so
        // DataBindGridView ignores any text left in the keyword box.
        this.hidItemN0.Text = "";
        strQurey = string.Empty;
        if (TVItemType.SelectedNode.ChildNodes != null)
        {
            this.hidParentCls.Text = TVItemType.SelectedNode.Value;
            //添加皮肤代码  例：分类:{clsno:'0001',clsname:'男裤',ppno:'',ppname:''}，品牌、供应商以此类推
            if (ddlTreeSelect.SelectedValue == "0")
            {
                // The name is the node text after the first "]" and trimmed, so a node shown as
                // "[02]Shoes" gives clsname 'Shoes'.
                this.hidClsPPSup.Value = "{clsno:'" + TVItemType.SelectedNode.Value + "',clsname:'" + TVItemType.SelectedNode.Text.Substring(TVItemType.SelectedNode.Text.IndexOf("]") + 1).Trim() + "',ppno:'',ppname:'',supno:'',supname:''}";
            }
            else if (ddlTreeSelect.SelectedValue == "1")
            {
                this.hidClsPPSup.Value = "{clsno:'',clsname:'',ppno:'" + TVItemType.SelectedNode.Value + "',ppname:'" + TVItemType.SelectedNode.Text.Substring(TVItemType.SelectedNode.Text.IndexOf("]") + 1).Trim() + "',supno:'',supname:''}";
            }
            else if (ddlTreeSelect.SelectedValue == "2")
            {
                this.hidClsPPSup.Value = "{clsno:'',clsname:'',ppno:'',ppname:'',supno:'" + TVItemType.SelectedNode.Value + "',supname:'" + TVItemType.SelectedNode.Text.Substring(TVItemType.SelectedNode.Text.IndexOf("]") + 1).Trim() + "'}";
            }
        }
        else if (TVItemType.SelectedNode.Parent != null)
        {
            this.hidParentCls.Text = TVItemType.SelectedNode.Parent.Value;
        }
        // The grid goes back to the first page and is bound with the new node filter.
        gvOrderList.CurrentPageIndex = 0;
        gvOrderList.DataTableBing();
    }
    protected void TVItemType_OnTreeNodePopulate(object sender, TreeNodeEventArgs e)
    {
        // Raised when a PopulateOnDemand node is first expanded.
        TreeBindChildDataByClass(e.Node);
    }
    #endregion

    #region 方法
    /// <summary>
    /// 绑定表头
    /// </summary>
    protected void gvOrderList_Bind()
    {
        // Applies the operator's saved header settings for this menu (type 1), then reads the
        // paging model from the grid, binds the data and writes the model back.
        ColumnsSetting.GetSettings(Request["menuId"].Trim(), 1, GVar.OperId, gvOrderList);//设置表头
        PagingBase pageModel = ColumnsSetting.GetPagingModel(gvOrderList);
        pageModel = DataBindGridView(pageModel);

        ColumnsSetting.SetPagingModel(pageModel, gvOrderList);

        // A copy of the result replaces any earlier table under session key "CataGlory" on each
        // bind.
        DataTable dt = pageModel.ResultDt.Copy();
        Session["CataGlory"] = null;
        Session["CataGlory"] = dt;
    }

    public void btnRefresh_Click(object sender, EventArgs e)
    {
        // Clicked by the edit dialog through Refreshid. It rebinds without resetting the page
        // index.
        gvOrderList.DataTableBing();
    }

    /// <summary>
    /// 查询条件拼装
    /// </summary>
    /// <param name="pageModel"></param>
    /// <returns></returns>
    public PagingBase DataBindGridView(PagingBase pageModel)
    {
        string clsno = "";
        string supno = "";
        string brandno = "";
        // At most one of the three filters gets the node value; any dropdown value other than "0"
        // or "1" is treated as a supplier. With no node selected, all three stay empty.
        if (TVItemType.SelectedNode != null)
        {
            if (ddlTreeSelect.SelectedValue == "0")
            {
                clsno = TVItemType.SelectedNode.Value.Trim();
            }
            else if (ddlTreeSelect.SelectedValue == "1")
            {
                brandno = TVItemType.SelectedNode.Value.Trim();
            }
            else
            {
                supno = TVItemType.SelectedNode.Value.Trim();
            } 
        }
        bool bitPreciseMatch = false;
        bitPreciseMatch = this.chkPreciseMatch.Checked;
        // The checkbox decides which business-layer list method is called; both receive the same
        // filters.
        bool bitUnionItemInfo = chkUnionItemInfo.Checked;
        string itemstr = string.Empty; //查询条件
        // The keyword box is read only when strQurey is "1"; when it is empty or "0" the keyword
        // stays empty.
        if (strQurey == "1")
        {
            if (this.txtItemNo.Text != "关键字可输入款号、品名、自编码、助记码、附加条码进行查询")
            {
                itemstr = this.txtItemNo.Text.Trim();
            }
            else
            {
                itemstr = "";
            }
        }

        if (bitUnionItemInfo)
        {
            return _objItemInfoBll.GetItmeInfoAppAddItemInfoList(itemstr, supno, clsno, brandno, GVar.DataGrantType, GVar.ItemClsDataGrant, GVar.ItemBrandDataGrant, GVar.LoginBranchNo, pageModel, bitPreciseMatch);
        }

        return _objItemInfoBll.GetItmeInfoAppList(itemstr, supno, clsno, brandno, GVar.DataGrantType, GVar.ItemClsDataGrant, GVar.ItemBrandDataGrant, GVar.LoginBranchNo, pageModel, bitPreciseMatch);
    }

    /// <summary>
    /// 下一页
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void hidbtnNext_Click(object sender, EventArgs e)
    {
        // The next page is the current index plus one.
        int ind = gvOrderList.CurrentPageIndex + 1;
        index = ind;
        if (index < 0)
            index = 0;
        gvOrderList.CurrentPageIndex = index;
        gvOrderList.DataTableBing();
    }

    /// <summary>
    /// 上一页
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void hidbtnOn_Click(object sender, EventArgs e)
    {
        int ind = gvOrderList.CurrentPageIndex - 1;
        index = ind;
        // This keeps the first page in place: 0 − 1 = −1 is raised back to 0.
        if (index < 0)
            index = 0;
        gvOrderList.CurrentPageIndex = index;
        gvOrderList.DataTableBing();
    }
    #endregion
}
