/*
 * The page lists item records in a paged grid, filtered by a tree of item classes, brands or
 * suppliers, an optional keyword box and the chkItemOut checkbox. ddlTreeSelect decides which tree
 * BindTree builds ("0" class, "1" brand, "2" supplier), how child nodes are loaded on demand, and
 * which condition the selected node fills in DataBindGridView. On the first request the page adds
 * the item columns, shows the pro_code columns enabled in system settings, and builds the class
 * tree. Query, tree-click, delete and paging handlers adjust strQurey or CurrentPageIndex and then
 * refresh the grid through gvOrderList.DataTableBing. Printing runs DataBindGridView again with a
 * fresh paging model, stores the result in session and opens the report window.
 */
using System;
using System.Collections.Generic;


using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EVMETOR.ISHOP4.BLL;
using Microsoft.Reporting.WebForms;
using System.Data;
using EVMETOR.WebControl;
using EVMETOR.ISHOP4.MODEL;
using System.Drawing;

public partial class ProCode_Bas_UpdateItemList : BasePage
{
    /// <summary>
    /// Business-layer objects are created with each page instance. The class object serves the
    /// class tree and the operator's data grants, and the item object loads and deletes items.
    /// </summary>
    BDItemClsBll _objItemClsBll = new BDItemClsBll();
    BDItemInfoBll _objItemInfoBll = new BDItemInfoBll();
    BDBaseCodeBll _objBasecode = new BDBaseCodeBll();
    /// <summary>
    /// Supplier lookups for the supplier tree, filtered by the branch and operator conditions built
    /// in BindTreeBySupplier.
    /// </summary>
    BDSupcustInfoBll _objSupcustBll = new BDSupcustInfoBll();
    /// <summary>
    /// Brand lookups for the brand tree, used both for the top level and for children loaded on
    /// demand.
    /// </summary>
    BDItemBrandBll _objItembrandBll = new BDItemBrandBll();
    EVMETOR.ISHOP4.BLL.SYSColumnsBll _objColumnBll = new EVMETOR.ISHOP4.BLL.SYSColumnsBll();
    /// <summary>
    /// 打印类对象
    /// </summary>
    private CommReport objprint = new CommReport();

    /// <summary>
    /// Kept in view state, so the value belongs to this page and its postbacks only. "1" means the
    /// keyword box is applied as a filter; any other value leaves the keyword empty.
    /// </summary>
    string strQurey
    {
        // An unset view-state entry reads as an empty string, so comparisons with "1" never meet
        // null.
        get { return ViewState["strQurey"] as string ?? string.Empty; }
        set { ViewState["strQurey"] = value; }
    }
    /// <summary>
    /// Handlers store the grid page index here, for this request only.
    /// </summary>
    int index = 0;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Text equal to the hint sentence is shown in silver and anything else in black. This runs
        // on every request, so the colour follows whatever text was posted back.
        if (txtItemNo.Text == "关键字可输入款号、品名、自编码、助记码、附加条码进行查询")
        {
            txtItemNo.ForeColor = Color.Silver;
        }
        else
        {
            txtItemNo.ForeColor = Color.Black;
        }

        // Columns, tree and grid are set up only on the first request. Postbacks keep the user's
        // tree selection and page index.
        if (!IsPostBack)
        {
            if (Request.QueryString["menuId"] != null)
            {
                // menuId is copied into a hidden field so client script can read it after
                // postbacks.
                hidMenuId.Value = Request.QueryString["menuId"].ToString();
            }

            // The columns must be added before InitUI, because InitUI finds pro_code1 to pro_code6
            // by name through gvOrderList.GetColumn and casts them to BoundFieldEx.
            List<BoundFieldEx> bg = GetItemProColumn();

            foreach( BoundFieldEx f in bg)
            {
                gvOrderList.Columns.Add(f);
            }

            InitUI();
            // The argument only sets the root node's text. The data loaded under it depends on
            // ddlTreeSelect.SelectedValue.
            BindTree("所有类别");
            gvOrderList.ResetEmptyData();
            hidItemSheet_No.Text = "";
        }

        // Layout and fixed-header scripts are registered on every request, postbacks included, so
        // they run again after each round trip.
        RegisterJs("SetDivHegith(2, '', 'divQuery');SetDivTreeHeightIn5();", Page);
        RegisterJs2("", "SetHeader('div_RootHeader','ctl00_MPContent_gvOrderList', 'SheetDetailDiv')", Page);
    }

    protected void btnClothesAdd_Click(object sender, EventArgs e)
    {
        if (TVItemType.SelectedNode != null)
        {
            if (ddlTreeSelect.SelectedValue == "0")
            {
                string ClsNo = TVItemType.SelectedNode.Value.Trim();
                string ClsName = TVItemType.SelectedNode.Text.Substring(TVItemType.SelectedNode.Text.IndexOf("]") + 1).Trim();
            }
            else if (ddlTreeSelect.SelectedValue == "1")
            {
                string PPNO = TVItemType.SelectedNode.Value.Trim();
                string PPName = TVItemType.SelectedNode.Text.Substring(TVItemType.SelectedNode.Text.IndexOf("]") + 1).Trim();
            }
            else
            {
                string SupCustNO = TVItemType.SelectedNode.Value.Trim();
                string SupCustName = TVItemType.SelectedNode.Text.Substring(TVItemType.SelectedNode.Text.IndexOf("]") + 1).Trim();
            }
        }
        index = this.gvOrderList.PageIndex;

    }

    /// <summary>
    /// For each system value item_pro_code1 to item_pro_code6 that starts with "1", the matching
    /// pro_code column is made visible and its header is the value from the third character on. For
    /// example, "1/Color" gives the header "Color". An enabled value must therefore be at least two
    /// characters long, or Substring(2) throws.
    /// </summary>
    protected void InitUI()
    {
        #region 商品档案按档案启用初始化界面
        string code1 = PubClass.GetSystemValue("item_pro_code1").Trim();
        string code2 = PubClass.GetSystemValue("item_pro_code2").Trim();
        string code3 = PubClass.GetSystemValue("item_pro_code3").Trim();
        string code4 = PubClass.GetSystemValue("item_pro_code4").Trim();
        string code5 = PubClass.GetSystemValue("item_pro_code5").Trim();
        string code6 = PubClass.GetSystemValue("item_pro_code6").Trim();
        string c1 = "", temp = "1/";
        if (code1.StartsWith("1"))
        {
            c1 = code1.Substring(2);
            (gvOrderList.GetColumn("pro_code1") as BoundFieldEx).ColVisible = true;
            (gvOrderList.GetColumn("pro_code1") as BoundFieldEx).HeaderText = c1.Trim();
            c1 = "";
        }
        if (code2.StartsWith("1"))
        {
            c1 = code2.TrimStart(temp.ToCharArray());
            c1 = code2.Substring(2);
            (gvOrderList.GetColumn("pro_code2") as BoundFieldEx).ColVisible = true;
            (gvOrderList.GetColumn("pro_code2") as BoundFieldEx).HeaderText = c1.Trim();
            c1 = "";

        }
        if (code3.StartsWith("1"))
        {
            c1 = code3.TrimStart(temp.ToCharArray());
            c1 = code3.Substring(2);
            (gvOrderList.GetColumn("pro_code3") as BoundFieldEx).ColVisible = true;
            (gvOrderList.GetColumn("pro_code3") as BoundFieldEx).HeaderText = c1.Trim();
            c1 = "";

        }
        if (code4.StartsWith("1"))
        {
            c1 = code4.TrimStart(temp.ToCharArray());
            c1 = code4.Substring(2);
            (gvOrderList.GetColumn("pro_code4") as BoundFieldEx).ColVisible = true;
            (gvOrderList.GetColumn("pro_code4") as BoundFieldEx).HeaderText = c1.Trim();
            c1 = "";

        }
        if (code5.StartsWith("1"))
        {
            c1 = code5.TrimStart(temp.ToCharArray());
            c1 = code5.Substring(2);
            (gvOrderList.GetColumn("pro_code5") as BoundFieldEx).ColVisible = true;
            (gvOrderList.GetColumn("pro_code5") as BoundFieldEx).HeaderText = c1.Trim();
            c1 = "";

        }
        if (code6.StartsWith("1"))
        {
            c1 = code6.TrimStart(temp.ToCharArray());
            c1 = code6.Substring(2);
            (gvOrderList.GetColumn("pro_code6") as BoundFieldEx).ColVisible = true;
            (gvOrderList.GetColumn("pro_code6") as BoundFieldEx).HeaderText = c1.Trim();
            c1 = "";

        }
        #endregion
    }

    protected void lbItem_no_Click(object sender, EventArgs e)
    {
        index = gvOrderList.CurrentPageIndex;
    }

    protected void gvOrderList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
    }

    protected void btnModify_Click(object sender, EventArgs e)
    {
        index = this.gvOrderList.CurrentPageIndex;
    }

    protected void btnDelete_Click(object sender, EventArgs e)
    {
        // An empty hidden item number means no row was picked, and nothing happens.
        if (!string.IsNullOrEmpty(hidItemN0.Text))
        {
            _objItemInfoBll.Del(hidItemN0.Text.Trim());

            // The stored number is cleared after the delete, so a second click cannot target the
            // same item again.
            hidItemN0.Text = "";

            // The business layer reports the outcome of Del through AlterMessage. The grid is
            // rebound afterwards so the list reflects the change.
            Alert(_objItemInfoBll.AlterMessage, Page);
            gvOrderList.DataTableBing();
        }
    }

    protected void btnInsert_Click(object sender, EventArgs e)
    {

        if (TVItemType.SelectedNode != null)
        {
            if (ddlTreeSelect.SelectedValue == "0")
            {
                string ClsNo = TVItemType.SelectedNode.Value.Trim();
                string ClsName = TVItemType.SelectedNode.Text.Substring(TVItemType.SelectedNode.Text.IndexOf("]") + 1).Trim();
            }
            else if (ddlTreeSelect.SelectedValue == "1")
            {
                string PPNO = TVItemType.SelectedNode.Value.Trim();
                string PPName = TVItemType.SelectedNode.Text.Substring(TVItemType.SelectedNode.Text.IndexOf("]") + 1).Trim();
            }
            else
            {
                string SupCustNO = TVItemType.SelectedNode.Value.Trim();
                string SupCustName = TVItemType.SelectedNode.Text.Substring(TVItemType.SelectedNode.Text.IndexOf("]") + 1).Trim();
            }
        }

        index = gvOrderList.CurrentPageIndex;
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // A blank box or the hint sentence turns the keyword filter off ("0") and empties the box.
        // Any other text turns it on ("1"), and DataBindGridView then reads the box itself.
        if (txtItemNo.Text == "关键字可输入款号、品名、自编码、助记码、附加条码进行查询" || txtItemNo.Text.Trim() == "")
        {
            txtItemNo.Text = "";
            strQurey = "0";
        }
        else
        {
            strQurey = "1";
        }
        // A new filter always starts at the first page. Otherwise the old page index could point
        // past the end of a shorter result.
        gvOrderList.CurrentPageIndex = 0;
        index = 0;
        gvOrderList.DataTableBing();
        txtItemNo.Focus();
    }

    protected void btnCopy_Click(object sender, EventArgs e)
    {
        index = gvOrderList.CurrentPageIndex;
    }

    protected void btnSet_Click(object sender, EventArgs e)
    {
        string sql = Request.QueryString["menuId"].ToString();
    }
   
    protected void ddlTreeSelect_SelectedIndexChanged(object sender, EventArgs e)
    {
        // A value other than "0", "1" or "2" leaves the tree unchanged.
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

        // The stored selection belongs to the previous tree type, so it is cleared whenever the
        // tree type changes.
        hidClsPPSup.Value = "";

    }
    protected void btnPrint_Click(object sender, EventArgs e)
    {
        // An empty grid stops printing before any report data is built.
        if (gvOrderList.RowCount == 0)
        {
            BasePage.Alert("当前列表无数据，不能打印！", Page);
            return;
        }

        // In demo mode, or when IsNoneDog is set, printing is allowed only when the system value
        // print_demo_use is exactly "1".
        if (GVar.IsDemo || GVar.IsNoneDog)
        {
            if (!(PubClass.GetSystemValue("print_demo_use") == "1"))
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "commprint", "<script>alert('演示版或无锁状态下,不支持打印功能！');</script>", false);
                return;
            }
        }

        // This local instance hides the objprint field, and the local one is what goes into
        // session.
        CommReport objprint = new CommReport();
        // The key is spelled "MenuId" here. ASP.NET query-string lookups ignore case, so it reads
        // the same value as "menuId" elsewhere.
        string sql = Request.QueryString["MenuId"].ToString();

        string strReportName = "BasicCode";
        ReportParameter reportParameter1 = new ReportParameter("inoper_id", GVar.OperName);
        ReportParameter reportParameter2 = new ReportParameter("print_title", CommonBLL.GetMenuName(sql).Trim());
        ReportParameter reportParameter3 = new ReportParameter("searchTime", ""); //单据业务日期区间
        ReportParameter[] reportParameters = new ReportParameter[] { reportParameter1, reportParameter2, reportParameter3 };


        // DataBindGridView receives a fresh PagingBase with GeAllData set, not the grid's paging
        // model. The printed data uses the same tree, keyword and checkbox filters as the grid.
        PagingBase pageModel = new PagingBase();
        pageModel.GeAllData = true;

        objprint.menuId = sql;
        // The report gets the grid's column collection and its data table together, and they are
        // stored in session under "pintQryData".
        objprint.listDf = gvOrderList.Columns;
        objprint.rptParam = reportParameters;
        objprint.dtdata = DataBindGridView(pageModel).ResultDt;

        Session["pintQryData"] = objprint;

        string menuIdParam = ScriptUrlParam(sql);
        // The report window gets the report name and the menuId in its URL. The script then
        // resizes the window to the available screen area.
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "onrptprint", "<script>var win=window.open('../../RdlcDoc/ReportShow.aspx?ReportName=" + strReportName + "&menuId=" + menuIdParam + "','newwindow','top=0,left=0,menubar=no, scrollbars=no,location=no,resizable=yes');var h = screen.availHeight;var w = screen.availWidth;win.resizeTo(w,h);window.opener=null;window.open('','_self');  </script>", false);


    }

    /// <summary>
    /// 选中的节点中第一子节点
    /// </summary>
    /// <param name="treeNode"></param>
    private void SelectFirstTreeNode(TreeNode treeNode)
    {
        // Only the first child at each level is visited. A first child with children is expanded
        // and searched in turn, and a leaf is selected. For example, root → A (children A1, A2)
        // expands A and selects A1. Later siblings are skipped because i is no longer 0, and an
        // empty child list selects nothing.
        int i = 0;
        foreach (TreeNode tn in treeNode.ChildNodes)
        {
            if (i == 0)
            {
                if (tn.ChildNodes.Count > 0)
                {
                    tn.Expanded = true;
                    SelectFirstTreeNode(tn);
                }
                else
                {
                    tn.Select();
                    break;
                }
            }

            i++;
        }
    }

    #region 填充控件
    private void BindTree(string ddlValue)
    {
        // The tree is rebuilt from scratch, under a root node whose value is an empty string.
        // Selecting the root therefore passes empty filter values to DataBindGridView.
        TVItemType.Nodes.Clear();
        TreeNode TopNode = new TreeNode(ddlValue, "");
        TopNode.Expanded = true;
        TVItemType.Nodes.Add(TopNode);
        if (ddlTreeSelect.SelectedValue == "0")
        {
            BindTreeByClass(TopNode);
        }
        else if (ddlTreeSelect.SelectedValue == "1")//品牌
        {
            BindTreeByBrand(TopNode);
        }
        else if (ddlTreeSelect.SelectedValue == "2")
        {
            BindTreeBySupplier(TopNode);
        }

    }

    private void BindTreeByClass(TreeNode TopNode)
    {
        // Top-level classes are requested with an empty parent number and the operator's class
        // data grant.
        DataTable dtClass = _objItemClsBll.SelectByParentNo("",GVar.ItemClsDataGrant,"");
        DataTable dt = _objItemClsBll.GetDataGrant(GVar.OperId);

        List<string> dataNoList = new List<string>();
        // In supermarket mode with a project role, only classes whose number appears in the
        // operator's distinct data_no list are added to the tree.
        if (GVar.IsSupermarketMode && GVar.IsProjectRole)
        {
            dataNoList = dt.Rows.OfType<DataRow>().Select(t => t["data_no"].ToString().Trim()).Distinct().ToList();
        }


        TreeNode TreeN;
        foreach (DataRow dr in dtClass.Rows)
        {
            TreeN = new TreeNode();
            TreeN.Text = "[" + dr["Item_clsno"].ToString().Trim() + "]" + dr["Item_clsname"].ToString();
            TreeN.Value = dr["Item_clsno"].ToString().Trim();
            TreeN.Expanded = false;

            // Each node costs one extra query to learn whether it has children. Nodes that have
            // children are marked PopulateOnDemand, so their children load through
            // TVItemType_OnTreeNodePopulate only when expanded.
            if (_objItemClsBll.SelectByParentNo(TreeN.Value,GVar.ItemClsDataGrant,"").Rows.Count > 0)
            {
                TreeN.PopulateOnDemand = true;
            }

            if (GVar.IsSupermarketMode && GVar.IsProjectRole)
            {
                if (dataNoList.Contains(TreeN.Value))
                {
                    TopNode.ChildNodes.Add(TreeN);
                }
            }
            else
            {
                TopNode.ChildNodes.Add(TreeN);
            }
        }
    }

    private void TreeBindChildDataByClass(TreeNode tn)
    {
        // Only the class and brand trees load children on demand. Supplier nodes are never marked
        // PopulateOnDemand.
        if (ddlTreeSelect.SelectedValue == "0")
        {
            // The node's children are cleared first, so populating it again does not duplicate
            // them.
            tn.ChildNodes.Clear();
            DataTable dtProce = _objItemClsBll.SelectByParentNo(tn.Value, GVar.ItemClsDataGrant, "");
            foreach (DataRow dr in dtProce.Rows)
            {
                TreeNode TreeN = new TreeNode();
                TreeN.Text = "[" + dr["Item_clsno"].ToString().Trim() + "]" + dr["Item_clsname"].ToString().Trim();
                TreeN.Value = dr["Item_clsno"].ToString().Trim();

                if (_objItemClsBll.SelectByParentNo(TreeN.Value, GVar.ItemClsDataGrant,"").Rows.Count > 0)
                {
                    TreeN.PopulateOnDemand = true;
                }

                tn.ChildNodes.Add(TreeN);
            }
        }
        else if (ddlTreeSelect.SelectedValue == "1")
        {
            tn.ChildNodes.Clear();
            // Brand children are requested by the parent brand's value. The data_no filter used at
            // the class top level is not applied at this depth.
            DataTable dt = _objItembrandBll.SelectBrandList(GVar.ItemBrandDataGrant, tn.Value, "");
            foreach (DataRow dr in dt.Rows)
            {
                TreeNode TreeN = new TreeNode();
                TreeN.Text = "[" + dr["item_brand"].ToString().Trim() + "]" + dr["item_brandname"].ToString().Trim();
                TreeN.Value = dr["item_brand"].ToString().Trim();

                if (_objItembrandBll.SelectBrandList(GVar.ItemBrandDataGrant, TreeN.Value, "").Rows.Count > 0)
                {
                    TreeN.PopulateOnDemand = true;
                }

                tn.ChildNodes.Add(TreeN);
            }
        }
    }

    private void BindTreeBySupplier(TreeNode TopNode)
    {
        string sisSupstock = "";
        string sup = PubClass.GetSystemValue("supitem_ctrl").Trim();//供应商方案启用
        // A SupNo from the query string is passed on only when the system value supitem_ctrl is
        // "1". Otherwise the supplier filter stays empty.
        if (sup == "1" && !string.IsNullOrEmpty(Request.QueryString["SupNo"]))
        {
            sisSupstock = Request.QueryString["SupNo"].ToString().Trim();
        }

        List<string> dataNoList = new List<string>();
        DataTable dt = _objItemClsBll.GetDataGrant(GVar.OperId);
        if (GVar.IsSupermarketMode && GVar.IsProjectRole)
        {
            dataNoList = dt.Rows.OfType<DataRow>().Select(t => t["data_no"].ToString().Trim()).Distinct().ToList();
        }

        Dictionary<string, string> diCond = new Dictionary<string, string>();
        // GetDataGrantConditions fills the dictionary first, and Dictionary.Add throws on a
        // duplicate key. The filler must therefore not add any of the six keys added below.
        GetDataGrantConditions(ref diCond);
        diCond.Add("LoginBranchNo", GVar.LoginBranchNo);
        diCond.Add("OperId", GVar.OperId);
        diCond.Add("IsAreaOper", GVar.IsAreaOper.ToString());
        diCond.Add("IsBranchLeague", GVar.IsBranchLeague.ToString());
        diCond.Add("BranchHeader", GVar.BranchHeader);
        diCond.Add("TradeType", GVar.TradeType);

        DataTable dtSup = _objSupcustBll.SelectSupByBranch(sisSupstock, diCond, "");
        foreach (DataRow dr in dtSup.Rows)
        {
            TreeNode TreeN = new TreeNode();
            TreeN.Text = "[" + dr["supcust_no"].ToString().Trim() + "]" + dr["sup_name"].ToString();
            TreeN.Value = dr["supcust_no"].ToString().Trim();
            TreeN.Expanded = true;

            // In supermarket mode with a project role, a supplier is kept only if its row's
            // item_cls_no is in the operator's data_no list.
            if (GVar.IsSupermarketMode && GVar.IsProjectRole)
            {
                if (dataNoList.Contains(dr["item_cls_no"].ToString().Trim()))
                {
                    TopNode.ChildNodes.Add(TreeN);
                }
            }
            else
            {
                TopNode.ChildNodes.Add(TreeN);
            }
        }
    }

    private void BindTreeByBrand(TreeNode TopNode)
    {
        DataTable dt = _objItembrandBll.SelectBrandList(GVar.ItemBrandDataGrant, "", "");
        TreeNode TreeN;
        foreach (DataRow dr in dt.Rows)
        {
            TreeN = new TreeNode();
            TreeN.Text = "[" + dr["item_brand"].ToString().Trim() + "]" + dr["item_brandname"].ToString();
            TreeN.Value = dr["item_brand"].ToString().Trim();
            TreeN.Expanded = true;

            // Top-level brands use the same child check as classes, so brands with sub-brands load
            // their children on demand.
            if (_objItembrandBll.SelectBrandList(GVar.ItemBrandDataGrant, TreeN.Value, "").Rows.Count > 0)
            {
                TreeN.PopulateOnDemand = true;
            }

            TopNode.ChildNodes.Add(TreeN);
        }
    }
    #endregion

    protected void TVItemType_SelectedNodeChanged(object sender, EventArgs e)
    {
        //取消商品单击行事件
        hidItemN0.Text = "";
        // The picked item is forgotten, so Delete cannot act on a row from the previous node. The
        // keyword filter is also switched off, so a tree click lists everything under the node.
        strQurey = string.Empty;

        if (TVItemType.SelectedNode.ChildNodes != null)
        {
            hidParentCls.Text = TVItemType.SelectedNode.Value;

            if (ddlTreeSelect.SelectedValue == "0")
            {
                // The name is the node text after "]". For example, "[01]Shirts" gives clsno:'01'
                // and clsname:'Shirts'. On the root node IndexOf returns -1, so the whole text is
                // used as the name.
                hidClsPPSup.Value = "{clsno:'" + TVItemType.SelectedNode.Value + "',clsname:'" + TVItemType.SelectedNode.Text.Substring(TVItemType.SelectedNode.Text.IndexOf("]") + 1).Trim() + "',ppno:'',ppname:'',supno:'',supname:''}";
            }
            else if (ddlTreeSelect.SelectedValue == "1")
            {
                hidClsPPSup.Value = "{clsno:'',clsname:'',ppno:'" + TVItemType.SelectedNode.Value + "',ppname:'" + TVItemType.SelectedNode.Text.Substring(TVItemType.SelectedNode.Text.IndexOf("]") + 1).Trim() + "',supno:'',supname:''}";
            }
            else if (ddlTreeSelect.SelectedValue == "2")
            {
                hidClsPPSup.Value = "{clsno:'',clsname:'',ppno:'',ppname:'',supno:'" + TVItemType.SelectedNode.Value + "',supname:'" + TVItemType.SelectedNode.Text.Substring(TVItemType.SelectedNode.Text.IndexOf("]") + 1).Trim() + "'}";
            }
        }
        else if (TVItemType.SelectedNode.Parent != null)
        {
            hidParentCls.Text = TVItemType.SelectedNode.Parent.Value;
        }

        // The grid goes back to the first page before rebinding, because the new node's result set
        // may be shorter.
        gvOrderList.CurrentPageIndex = 0;        
        gvOrderList.DataTableBing();
    }

    /// <summary>
    /// The tree raises this when a PopulateOnDemand node is expanded, so children are fetched only
    /// for nodes the user opens.
    /// </summary>
    protected void TVItemType_OnTreeNodePopulate(object sender, TreeNodeEventArgs e)
    {
        /*选中的==父节点*/
        TreeBindChildDataByClass(e.Node);
    }

    protected void gvOrderList_Bind()
    {
        // Column settings are loaded for this menu and operator, with the paging model read from
        // the grid. The queried model is written back so the grid shows the new page and totals.
        ColumnsSetting.GetSettings(Request["menuId"].Trim(), 1, GVar.OperId, gvOrderList);
        PagingBase pm = ColumnsSetting.GetPagingModel(gvOrderList);

        pm = DataBindGridView(pm);

        ColumnsSetting.SetPagingModel(pm, gvOrderList);

        
        // Any previously picked sheet number is cleared whenever the list is reloaded.
        hidItemSheet_No.Text = "";

    }

    public void btnRefresh_Click(object sender, EventArgs e)
    {
        gvOrderList.DataTableBing();
    }

    public PagingBase DataBindGridView(PagingBase pageModel)
    {
        string ClsNo = "";
        string SupCustNo = "";
        string PPNO = "";
        bool isItemOut = chkItemOut.Checked;

        // The selected node's value fills exactly one of ClsNo, Brand or SupNo, depending on the
        // tree type. Any type other than "0" or "1" is treated as supplier. With no selection, all
        // three stay empty.
        if (TVItemType.SelectedNode != null)
        {
            if (ddlTreeSelect.SelectedValue == "0")
            {
                ClsNo = TVItemType.SelectedNode.Value.Trim();
            }
            else if (ddlTreeSelect.SelectedValue == "1")
            {
                PPNO = TVItemType.SelectedNode.Value.Trim();
            }
            else
            {
                SupCustNo = TVItemType.SelectedNode.Value.Trim();
            }
        }
        string QureyStr = string.Empty;
        // The keyword is used only while strQurey is "1", that is, after Query was clicked with
        // real text. Even then the hint sentence counts as no keyword.
        if (strQurey == "1")
        {
            if (txtItemNo.Text != "关键字可输入款号、品名、自编码、助记码、附加条码进行查询")
            {
                QureyStr = txtItemNo.Text.Trim();
            }
            else
            {
                QureyStr = "";
            }
        }

        Dictionary<string, string> diCond = new Dictionary<string, string>();
        diCond.Add("QureyStr", QureyStr);
        diCond.Add("SupNo", SupCustNo);
        diCond.Add("ClsNo", ClsNo);
        diCond.Add("Brand", PPNO);
        diCond.Add("isNotSelf", "1");  // 没有自编码的商品 不查
        // The mode flags go to the business layer as "1" or "0" strings, together with the
        // operator id used for data grants.
        diCond.Add("IsSupermarketMode", GVar.IsSupermarketMode ? "1" : "0");
        diCond.Add("IsProjectRole", GVar.IsProjectRole ? "1" : "0");
        diCond.Add("operId", GVar.OperId);

        // The checkbox state and the three data-grant settings are passed beside the condition
        // dictionary, and the paging model is returned as filled by the business layer.
        PagingBase pd = _objItemInfoBll.GetItmeInfoList(diCond, GVar.DataGrantType, GVar.ItemClsDataGrant , GVar.ItemBrandDataGrant , pageModel, isItemOut,false,false);

        return pd;
  
    }


    protected void hidbtnNext_Click(object sender, EventArgs e)
    {
        // The next page is the current index plus one. The index is clamped at zero below, and no
        // upper bound is checked in this handler.
        int pre = gvOrderList.CurrentPageIndex + 1;

        index = pre;

        //防止index出现负数
        if (index < 0)
        {
            index = 0;
        }
        gvOrderList.CurrentPageIndex = index;
        gvOrderList.DataTableBing();
    }

    protected void hidbtnOn_Click(object sender, EventArgs e)
    {
        // On the first page the index becomes -1 and is clamped to 0, so the first page is simply
        // shown again.
        int pre = gvOrderList.CurrentPageIndex - 1;

        index = pre;

        //防止index出现负数
        if (index < 0)
        {
            index = 0;
        }
        gvOrderList.CurrentPageIndex = index;
        gvOrderList.DataTableBing();
    }

   

}
