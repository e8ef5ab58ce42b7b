/*
 * Runs a pop-up item picker. A tree of item classes, suppliers or brands filters a paged grid of
 * items, and a click or double-click on a row hands the chosen item back to the page that opened
 * the dialog. On first load, Page_Load copies query-string options into hidden fields and
 * ViewState so later postbacks keep them, fills the tree-type dropdown, then builds the tree,
 * which selects a default node and asks the grid to rebind. DataBindGridView chooses one BLL query
 * from TransNO, CheckRange, pageFlag, pageName, modeItem and the dropdown value, and the grid is
 * fed through a PagingBase model. gvItemList_OnRowDataBound writes the client script that returns
 * a row, and btnSelectAllEvent returns many item numbers at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using System.Data;
using EVMETOR.WebControl;
using EVMETOR.Common;
using System.Text;

/// <summary>
/// ItemSelect选择商品
/// </summary>
public partial class CommonPage_ItemSelect : BasePage
{
    #region 私有,静态变量
    /// <summary>
    /// One BLL object of each kind per page instance. The class and brand objects are shared by the
    /// tree builders and the on-demand child loader, and bdItemInfoBll serves every grid query and
    /// GetNowItem.
    /// </summary>
    BDItemClsBll bdItemClsBll = new BDItemClsBll();
    BDItemBrandBll bdItemBrandBll = new BDItemBrandBll();
    BDSupcustInfoBll dbSupcustInfoBll = new BDSupcustInfoBll();
    BDBaseCodeBll bdBaseCodeBll = new BDBaseCodeBll();
    BDItemInfoBll bdItemInfoBll = new BDItemInfoBll();
    /// <summary>
    /// Kept in ViewState so the promotion mode read from the query string on first load still
    /// steers DataBindGridView on later postbacks. It reads as "" when it was never set.
    /// </summary>
    private string modeItem
    {
        get
        {
            if (this.ViewState["modeItem"] == null)
                return "";
            return this.ViewState["modeItem"].ToString();
        }
        set
        {
            this.ViewState["modeItem"] = value;
        }
    }
#endregion

    #region 属性
    /// <summary>
    /// Client ids of the opener's number, name and display inputs, copied from the txtNo, txtName
    /// and txtShow query values on first load. Each reads as "" when its value was absent. The
    /// MasterSel branches of gvItemList_OnRowDataBound write into those inputs.
    /// </summary>
    public string TxtNoClient
    {
        get
        {
            if (ViewState["txtNo"] == null)
            {
                return "";
            }
            return ViewState["txtNo"].ToString();
        }
    }

    public string TxtNameClient
    {
        get
        {
            if (ViewState["txtName"] == null)
            {
                return "";
            }
            return ViewState["txtName"].ToString();
        }
    }

    public string TxtShowClient
    {
        get
        {
            if (ViewState["txtShow"] == null)
            {
                return "";
            }
            return ViewState["txtShow"].ToString();
        }
    }

    /// <summary>
    /// Chooses how a single-select row click fills the opener. "1" fills number, name and
    /// "[number]name"; "2" fills number and "[number]"; "3" fills number and name. Any other value
    /// falls through to the returnRowData "2" check or to the callback script.
    /// </summary>
    public string MasterSel
    {
        get
        {
            if (ViewState["MasterSel"] == null)
            {
                return "";
            }
            return ViewState["MasterSel"].ToString();
        }
    }

    /// <summary>
    /// When set, because the query carried branchNo, this overrides the BranchStock query value and
    /// the login branch as the store passed to the grid queries and to GetNowItem.
    /// </summary>
    public string BranchNo
    {
        get
        {
            if (ViewState["branchNo"] == null)
            {
                return "";
            }
            return ViewState["branchNo"].ToString();
        }
    }
    #endregion

    /// <summary>
    /// Runs on every request. The hint text in txtQuery is greyed out and typed text is shown in
    /// black. Only the first load reads the query options.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (txtQuery.Text == "关键字可输入款号、品名、自编码、助记码进行查询")
        {
            txtQuery.ForeColor = System.Drawing.Color.Silver;
        }
        else {
            txtQuery.ForeColor = System.Drawing.Color.Black;
        }
        if (!IsPostBack)
        {
            // Page size comes from the pop_pagesize_set system value, with "12" as the default.
            gvItemList.PageSize = SIString.TryInt(PubClass.GetSystemValue("pop_pagesize_set", "12"));
            // The add-item button appears only when TradeType is "0", and newBtn=0 in the query
            // hides it again even then.
            if (GVar.TradeType.Trim() == "0")
            {
                btnInsert.Visible = true;
                btnInsert.Attributes.Add("onclick", "OpenInsertWindow3('新增商品','" + Settings.Path + "/ProCode/Bas/BasItemImput.aspx?type=1&CommPage=1&menuId=1301',700,600);return false;");
            }
            else
            {
                btnInsert.Visible = false;
            }
            if (!string.IsNullOrEmpty(Request.Params["newBtn"]) && Request.Params["newBtn"] == "0")
            {
                btnInsert.Visible = false;
            }
            // The callback name and arguments are stored only when IsScriptCallback or
            // IsScriptCallbackArgs accepts them. Otherwise the hidden fields keep their markup
            // values, which later end up in the row scripts.
            if (IsScriptCallback(Request.QueryString["callback"]))
            {
                this.hidCallback.Value = Request.QueryString["callback"];
            }
            if (IsScriptCallbackArgs(Request.QueryString["callbackArgs"]))
            {
                this.hidCallbackArgs.Value = Request.QueryString["callbackArgs"];
            }
            if (!string.IsNullOrEmpty(Request.QueryString["mutilFlag"]))
            {
                this.hidMutilSelectFlag.Value = Request.QueryString["mutilFlag"];
            }
            if (!string.IsNullOrEmpty(Request.QueryString["selAllFlag"]))
            {
                this.hidSelectAllFlag.Value = Request.QueryString["selAllFlag"];
            }
            if (!string.IsNullOrEmpty(Request.QueryString["showColor"]))
            {
                this.hidShowColorCol.Value = Request.QueryString["showColor"];
            }
            if (!string.IsNullOrEmpty(Request.QueryString["returnRowData"]))
            {
                this.hidReturnRowData.Value = Request.QueryString["returnRowData"];
            }

            // These values go to ViewState rather than to hidden fields. The properties above read
            // them back on every postback.
            if (!string.IsNullOrEmpty(Request.QueryString["txtNo"]))
            {
                ViewState["txtNo"] = Request.QueryString["txtNo"];
            }
            if (!string.IsNullOrEmpty(Request.QueryString["txtName"]))
            {
                ViewState["txtName"] = Request.QueryString["txtName"];
            }
            if (!string.IsNullOrEmpty(Request.QueryString["txtShow"]))
            {
                ViewState["txtShow"] = Request.QueryString["txtShow"];
            }
            if (!string.IsNullOrEmpty(Request.QueryString["MasterSel"]))
            {
                ViewState["MasterSel"] = Request.QueryString["MasterSel"];
            }
            if (!string.IsNullOrEmpty(Request.QueryString["branchNo"]))//查询的时候才会带查询的门店编码
            {
                ViewState["branchNo"] = Request.QueryString["branchNo"];
            }
            if (!string.IsNullOrEmpty(Request.QueryString["yearNo"]))
            {
                ViewState["yearNo"] = Request.QueryString["yearNo"];
            }
            if (!string.IsNullOrEmpty(Request.QueryString["seasonId"]))
            {
                ViewState["seasonId"] = Request.QueryString["seasonId"];
            }
            //非规格促销（促销单里面调用商品查询不必弹出下级商品，直接可选促销类型商品
            if (!string.IsNullOrEmpty(Request.QueryString["modeItem"]))
            {
                modeItem = Request.QueryString["modeItem"].ToString();
            }
            // PromotionSpec is downgraded to Promotion unless promotion_itemselect is "1". Both
            // values take the same promotion branches in DataBindGridView, where modeItem is
            // passed in place of TransNO.
            string promotionSpec = PubClass.GetSystemValue("promotion_itemselect").Trim();
            if (modeItem == "PromotionSpec" && (promotionSpec != "1")) {
                modeItem = "Promotion";
            }
            #region  下拉框的显示

            // This must run before TreeBindData. The dropdown is filled here, and its first item
            // "0" becomes the selected value, so the first tree built is the class tree.
            BindDropdownlist();

            #endregion 下拉框的显示
            #region  多行选择隐藏
            // An empty flag is treated like "0" here and hides the checkbox column at index 0.
            // gvItemList_OnRowDataBound tests only for "0", so with an empty flag the rows get the
            // double-click return there.
            if (hidMutilSelectFlag.Value.Equals("0") || hidMutilSelectFlag.Value.Equals(""))
            {
                (gvItemList.Columns[0] as IDataField).ColVisible = false;
            }
            #endregion

            #region  颜色按钮显示
            // The column at index 3 is shown when showColor is "0" or absent, and hidden for any
            // other value. The same test in gvItemList_OnRowDataBound decides whether the
            // onRowClicked call is added.
            if (hidShowColorCol.Value.Equals("0") || hidShowColorCol.Value.Equals(""))
            {
                (gvItemList.Columns[3] as IDataField).ColVisible = true;
            }
            else
            {
                (gvItemList.Columns[3] as IDataField).ColVisible = false;
            }
            #endregion
            #region  全选显示
            if (!hidSelectAllFlag.Value.Equals("1"))
            {
                btnSelectAll.Visible = false;
            }
            #endregion

            //2015-01-29改PX单选择当前商品功能
            string transNo = Request.QueryString["TransNO"];
            // For TransNO=PX the select-all button is relabelled, and GetNowItem then returns only
            // the items matching the current tree node and keyword instead of all goods.
            if (!string.IsNullOrEmpty(transNo) && transNo.Equals("PX"))
            {
                this.btnSelectAll.Text = "选择当前商品";
            }
            // A preset item_no fills both the keyword box and hidPreItem. On this first load
            // TreeBindData skips the default node selection when item_no is present, so the first
            // query runs with an empty SelectedValue and only the keyword narrows it.
            if (!string.IsNullOrEmpty(Request.QueryString["item_no"]))
            {
                txtQuery.Text = Request.QueryString["item_no"].Trim();
                txtQuery.Focus();
                hidPreItem.Text = Request.QueryString["item_no"].Trim();
            }
            // Column visibility and widths are set before TreeBindData, which starts the first
            // grid bind.
            SetColumnWidth();
            #region 树图绑定
            TreeBindData();
            #endregion
            if (!string.IsNullOrEmpty(Request.QueryString["TransNO"]))
            {
                transNo = Request.QueryString["TransNO"].Trim();
            }
            // Both branches set Visible to false, so the checkbox that feeds the SK flag in
            // DataBindGridView is not shown for any TransNO.
            if (transNo == "SK")
            {
                cbOutItem.Visible = false;
            }
            else
            {
                cbOutItem.Visible = false;
            }
        }
        //注意:此方法在回传时也要执行,否则GridView在回传时不能正确加载表头
        BasePage.RegisterJs2("", "SetHeader('div_RootHeader','gvItemList', 'SheetDetailDiv')", this.Page);
    }

    /// <summary>
    /// Reads one system value per column. "0" hides the column, "1" (the default) shows it at its
    /// markup width, and a larger integer also sets its header width. For example,
    /// itemselect_itemName="150" shows item_name 150 pixels wide.
    /// </summary>
    private void SetColumnWidth() {
        //款号
        string item_No = PubClass.GetSystemValue("itemselect_itemNo", "1");
        string col_item_no = "item_no";
        setColumnWidth(col_item_no, item_No);

        //副码
        string item_subNo = PubClass.GetSystemValue("itemselect_itemSubNo", "1");
        string col_item_subno = "item_subno";
        setColumnWidth(col_item_subno, item_subNo);

        //品名
        string item_Name = PubClass.GetSystemValue("itemselect_itemName", "1");
        string col_item_name = "item_name";
        setColumnWidth(col_item_name, item_Name);
        //尺码
        string item_size = PubClass.GetSystemValue("itemselect_itemSize", "1");
        string col_item_size = "item_size";
        setColumnWidth(col_item_size, item_size);
    }

    private void setColumnWidth(string colName,string val) { 
       DataControlField dcf = gvItemList.GetColumn(colName);
        if(val=="0"){
            (dcf as IDataField).ColVisible = false;
            return;
        }
        (dcf as IDataField).ColVisible = true;
        // With a fallback of 1, a value that does not give an integer above 1 only makes the
        // column visible. Unit.Parse on a bare number yields a pixel unit.
        if(SIString.TryInt(val,1)>1)
        {
            dcf.HeaderStyle.Width = Unit.Parse(val);
        }
    }

    /// <summary>
    /// 绑定下拉框
    /// </summary>
    private void BindDropdownlist()
    {
        string transNO = Request.QueryString["TransNO"];
        string checkRange = Request.QueryString["CheckRange"];
        // The item values "0" (class), "1" (supplier) and "2" (brand) drive the tree switch in
        // TreeBindData, the child loader and the query switch in DataBindGridView.
        if (!string.IsNullOrEmpty(transNO) && transNO.Equals("CR"))
        {
            this.ddlTreeSelect.Items.Add(new System.Web.UI.WebControls.ListItem("类别", "0"));
            this.ddlTreeSelect.Items.Add(new System.Web.UI.WebControls.ListItem("供应商", "1"));
            this.ddlTreeSelect.Items.Add(new System.Web.UI.WebControls.ListItem("品牌", "2"));
        }
        else
        {
            this.ddlTreeSelect.Items.Add(new System.Web.UI.WebControls.ListItem("类别", "0"));
            this.ddlTreeSelect.Items.Add(new System.Web.UI.WebControls.ListItem("供应商", "1"));
            this.ddlTreeSelect.Items.Add(new System.Web.UI.WebControls.ListItem("品牌", "2"));
        }
    }
    #region  绑定生成树图
    /// <summary>
    /// 绑定树图
    /// </summary>
    private void TreeBindData()
    {
        // Rebuilds the whole tree for the current dropdown value. Each branch adds one root with
        // value "", so selecting the root gives an empty SelectedValue and the grid queries run
        // without a node.
        this.TVItemType.Nodes.Clear();
        if (this.ddlTreeSelect.SelectedValue == "0")
        {
            this.TVItemType.Nodes.Clear();

            TreeNode Class = new TreeNode("所有类别", "");
            Class.Expanded = true;
            this.TVItemType.Nodes.Add(Class);
            BindTreeByClass(Class);
        }
        else if (this.ddlTreeSelect.SelectedValue == "1")
        {
            this.TVItemType.Nodes.Clear();

            TreeNode Supplier = new TreeNode("所有供应商", "");
            Supplier.Expanded = true;
            this.TVItemType.Nodes.Add(Supplier);
            BindTreeBySupplier(Supplier);
        }
        else if (this.ddlTreeSelect.SelectedValue == "2")
        {
            this.TVItemType.Nodes.Clear();

            TreeNode Brand = new TreeNode("所有品牌", "");
            Brand.Expanded = true;
            this.TVItemType.Nodes.Add(Brand);
            BindTreeByBrand(Brand);
        }

        //树默认选中第一个子节点的第一个子节点
        if (string.IsNullOrEmpty(Request.QueryString["item_no"]) || IsPostBack)
        {
            // Nodes[0] is the root added above, so this relies on the dropdown holding "0", "1" or
            // "2". A default node is picked on every postback, but on first load only when no
            // item_no was passed.
            SelectFirstTreeNode(this.TVItemType.Nodes[0]);
        }

        // Rebinds the grid after the node choice, so the page shows the items of the default node.
        // Callers that need page 0 reset CurrentPageIndex before calling.
        this.gvItemList.DataTableBing();
    }

    /// <summary>
    /// Goes back to the first page before rebuilding, because the new tree's default node selects a
    /// different set of items.
    /// </summary>
    protected void ddlTreeSelect_SelectedIndexChanged(object sender, EventArgs e)
    {
        this.gvItemList.CurrentPageIndex = 0;
        TreeBindData();
    }
    /// <summary>
    /// 选中第一个的第一个子节点
    /// </summary>
    /// <param name="treeNode"></param>
    private void SelectFirstTreeNode(TreeNode treeNode)
    {
        // Walks down the first child at each level. A first child that has loaded children is
        // expanded and descended into; a first child with none is selected. Class nodes are loaded
        // on demand, so in the class tree the first top-level class itself is selected. For root →
        // A(A1, A2) it selects A1. Later siblings are looped over but ignored because i is no
        // longer 0, and nothing is selected when the root has no children.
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
            i++;
        }
    }

    protected void On_TreeNodePopulate(object sender, TreeNodeEventArgs e)
    {
    }

#region 按款号类别
    private void BindTreeByClass(TreeNode TopNode)
    {
        string itemCls = ""; 

        // Loads the top-level classes (parent "") within GVar.ItemClsDataGrant. A non-empty
        // itemCls in "('a','b')" form would narrow the rows through DataTable.Select; an empty one
        // keeps every row.
        DataTable itemcls = bdItemClsBll.SelectByParentNo("", GVar.ItemClsDataGrant, "");
        DataRow[] items;
        if (!string.IsNullOrEmpty(itemCls))
        {
            items = itemcls.Select(string.Format("Item_clsno in {0}", itemCls));
        }
        else
        {
            items = itemcls.Select();
        }
        foreach (DataRow item in items)
        {
            TreeNode tn = new TreeNode();
            tn.Text = "[" + item["Item_clsno"].ToString().Trim() + "]" + item["Item_clsname"].ToString();
            tn.Value = item["Item_clsno"].ToString().Trim();
            tn.Expanded = false;

            // One extra query per class checks for subclasses. Only nodes with children get
            // PopulateOnDemand, so leaf classes show no expand mark and never raise
            // TVItemType_OnTreeNodePopulate.
            if (bdItemClsBll.SelectByParentNo(tn.Value, GVar.ItemClsDataGrant, "").Rows.Count > 0)
            {
                //没展开节点上有一个+
                tn.PopulateOnDemand = true;
            }

            TopNode.ChildNodes.Add(tn);
        }
    }
    /// <summary>
    /// 处理节点范围限制
    /// </summary>
    /// <param name="strRange"></param>
    /// <returns></returns>
    private string GetCheckRange(string strRange)
    {
        // Returns a quoted list for DataTable.Select or the BLL only when TransNO is CR,
        // CheckRange is "2" or "3", and CheckRange equals strRange; in every other case it returns
        // "". Example: CheckRange=3, CheckClsBrand=01,O'K and strRange "3" give ('01','O''K').
        // Quotes are doubled before the commas are replaced so that the inserted quotes are not
        // doubled too.
        string dbRange = string.Empty;
        //调拨申请单
        string transNo = Request.QueryString["TransNO"];
        if (!string.IsNullOrEmpty(transNo))
        {
            switch (transNo)
            {
                case "CR":
                    string checkRange = Request.QueryString["CheckRange"];
                    if (!string.IsNullOrEmpty(checkRange))
                    {
                        if (checkRange.Equals("2") || checkRange.Equals("3"))
                        {
                            if (checkRange.Equals(strRange))
                            {
                                dbRange = Request.QueryString["CheckClsBrand"];
                                if (!string.IsNullOrEmpty(dbRange))
                                {
                                    dbRange = dbRange.Replace("'", "''");
                                    dbRange = dbRange.Replace(",", "','");
                                    dbRange = string.Format("('{0}')", dbRange);
                                }
                            }
                        }
                    }
                    break;
                default:

                    break;

            }
        }
        return dbRange;
    }
    /// <summary>
    /// Fills the children of a node expanded on demand. The dropdown tells class nodes ("0",
    /// subclasses by parent number) from brand nodes ("2", sub-brands by parent brand). Supplier
    /// nodes never request population, so "1" has no branch. Each child again costs one look-ahead
    /// query to decide PopulateOnDemand.
    /// </summary>
    private void TreeBindChildDataByClass(TreeNode tn)
    {

        if (this.ddlTreeSelect.SelectedValue == "0")
        {
            DataTable dtCls = bdItemClsBll.SelectByParentNo(tn.Value, GVar.ItemClsDataGrant, "");

            foreach (DataRow row in dtCls.Rows)
            {
                TreeNode childNode = new TreeNode();
                childNode.Text = "[" + row["Item_clsno"].ToString().Trim() + "]" + row["Item_clsname"].ToString().Trim();
                childNode.Value = row["Item_clsno"].ToString().Trim();

                if (bdItemClsBll.SelectByParentNo(childNode.Value, GVar.ItemClsDataGrant, "").Rows.Count > 0)
                {
                    childNode.PopulateOnDemand = true;
                }

                tn.ChildNodes.Add(childNode);
            }
        }
        else if (this.ddlTreeSelect.SelectedValue == "2")
        {
            DataTable dtBrand = bdItemBrandBll.SelectBrandList(GVar.ItemClsDataGrant, tn.Value, "");

            foreach (DataRow row in dtBrand.Rows)
            {
                TreeNode childNode = new TreeNode();
                childNode.Text = "[" + row["item_brand"].ToString().Trim() + "]" + row["item_brandname"].ToString().Trim();
                childNode.Value = row["item_brand"].ToString().Trim();

                if (bdItemBrandBll.SelectBrandList(GVar.ItemClsDataGrant, childNode.Value, "").Rows.Count > 0)
                {
                    childNode.PopulateOnDemand = true;
                }

                tn.ChildNodes.Add(childNode);
            }
        }
    }
#endregion
#region 按供应商树
    private void BindTreeBySupplier(TreeNode TopNode)
    {
        // The supplier list is limited to SupNo only when supitem_ctrl is "1" and SupNo is
        // present. Otherwise SelectSupByBranch receives "".
        string supcust_no = "";
        //是否往下游供应商发送申请单
        if (PubClass.GetSystemValue("supitem_ctrl").Trim() == "1" && !string.IsNullOrEmpty(Request.QueryString["SupNo"]))
        {
            supcust_no = Request.QueryString["SupNo"].ToString().Trim();
        }

        Dictionary<string, string> paras = new Dictionary<string, string>();
        // GetDataGrantConditions fills the dictionary first. Dictionary.Add throws
        // ArgumentException if it already added any of the six keys that follow.
        GetDataGrantConditions(ref paras);
        paras.Add("LoginBranchNo", GVar.LoginBranchNo);
        paras.Add("OperId", GVar.OperId);
        paras.Add("IsAreaOper", GVar.IsAreaOper.ToString());
        paras.Add("IsBranchLeague", GVar.IsBranchLeague.ToString());
        paras.Add("BranchHeader", GVar.BranchHeader);
        paras.Add("TradeType", GVar.TradeType);
        //绑定供应商
        DataTable dtSupplier = dbSupcustInfoBll.SelectSupByBranch(supcust_no, paras, "");

        // Suppliers form one flat level: the nodes are expanded and never PopulateOnDemand, so
        // SelectFirstTreeNode selects the first supplier.
        for (int i = 0; i < dtSupplier.Rows.Count; i++)
        {
            DataRow row = dtSupplier.Rows[i];
            TreeNode tn = new TreeNode();
            tn.Text = "[" + row["supcust_no"].ToString().Trim() + "]" + row["sup_name"].ToString();
            tn.Value = row["supcust_no"].ToString().Trim();
            tn.Expanded = true;
            TopNode.ChildNodes.Add(tn);
        }
    }
#endregion
#region 按品牌
    private void BindTreeByBrand(TreeNode TopNode)
    {
        // The brand limit applies only for TransNO=CR with CheckRange=3. It uses the quoted list
        // from GetCheckRange in an "in" filter.
        string brandContent = GetCheckRange("3");

        DataTable itemBrand = bdItemBrandBll.SelectBrandList(GVar.ItemBrandDataGrant, "", "");
        DataRow[] brands;
        if (!string.IsNullOrEmpty(brandContent))
        {
            brands = itemBrand.Select(string.Format("item_brand in {0}", brandContent));
        }
        else
        {
            brands = itemBrand.Select();
        }
        foreach (DataRow brand in brands)
        {
            TreeNode tn = new TreeNode();
            tn.Text = "[" + brand["item_brand"].ToString().Trim() + "]" + brand["item_brandname"].ToString();
            tn.Value = brand["item_brand"].ToString().Trim();
            // Unlike class nodes, brand nodes start expanded. A brand with sub-brands is still
            // loaded on demand through TreeBindChildDataByClass.
            tn.Expanded = true;

            if (bdItemBrandBll.SelectBrandList(GVar.ItemClsDataGrant, tn.Value, "").Rows.Count > 0)
            {
                tn.PopulateOnDemand = true;
            }

            TopNode.ChildNodes.Add(tn);
        }
    }
#endregion

#endregion
    #region 绑定datagrid
    /// <summary>
    /// 绑定datagrid
    /// </summary> 
    protected void gvItemList_Bind()
    {
        DataBindGridView();
    }
    /// <summary>
    /// 绑定datagrid
    /// </summary>
    public void DataBindGridView()
    {
        // pagingBase carries the grid's paging state into the BLL call. The call's return value is
        // not used; the grid is refreshed from pagingBase through SetPagingModel, and its RowCount
        // is also copied to hidRowCount.
        PagingBase pagingBase = ColumnsSetting.GetPagingModel(gvItemList);
        string info = "关键字可输入款号、品名、自编码、助记码进行查询";
        // The hint text must not reach the query, so it is blanked here. It is put back at the end
        // of the method when no keyword was typed.
        if (txtQuery.Text == info)
            txtQuery.Text = "";
        string supcust_no = string.Empty;
        // SupNo restricts the items only when supitem_ctrl is "1". The wholesale branch below
        // overrides this and always takes SupNo.
        if (PubClass.GetSystemValue("supitem_ctrl").Trim() == "1" && !string.IsNullOrEmpty(Request.QueryString["SupNo"]))
        {
            supcust_no = Request.QueryString["SupNo"].ToString().Trim();
        }
        string transNO = "";
        if (!string.IsNullOrEmpty(Request.QueryString["TransNO"]))
        {
            transNO = Request.QueryString["TransNO"].Trim();
        }
        string menuId = "";
        if (!string.IsNullOrEmpty(Request.QueryString["menuId"]))
        {
            menuId = Request.QueryString["menuId"].Trim();
        }
        // pageName, and then isWOrder, override TransNO, with isWOrder applied last. Example:
        // TransNO=SO&pageName=VipGoods yields "VG", so the wholesale-price column is not added and
        // the column at index 6 is hidden.
        string pageName = "";
        if (Request.QueryString["pageName"] != null)
        {
            pageName = Request.QueryString["pageName"].ToString().Trim();
            if (pageName == "VipGoods")
            {
                transNO = "VG";
            }
            else if (pageName == "ValueTendCardMind")
            {
                transNO = "VTCM";
            }
            else if (pageName == "DuductItem")
            {
                transNO = "DItem";
            }
        }
        if (Request.QueryString["isWOrder"] != null)
        {
            transNO = "WOrder";
        }
        #region 批发价
        // For SO, SS and RI a wholesale-price column is appended. The DataField scan stops a
        // second copy on later binds, and the column at index 7 is then hidden. supcust_no becomes
        // SupNo even when supitem_ctrl is off.
        if (transNO.Equals("SO") || transNO.Equals("SS") || transNO.Equals("RI"))
        {
            supcust_no = SIString.TryStr(Request.QueryString["SupNo"]);
            BoundFieldEx boundFieldEx = new BoundFieldEx();
            boundFieldEx.HeaderText = "批发价";
            boundFieldEx.ColName = "base_price";
            boundFieldEx.DataField = "base_price";
            boundFieldEx.GlobalFormat = EVMETOR.WebControl.GlobalFormatType.Price;
            boundFieldEx.PriceGrant = EVMETOR.WebControl.PriceGrantType.Wholesale;
            boundFieldEx.HeaderStyle.Width = Unit.Point(50);
            boundFieldEx.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
            boundFieldEx.SortExpression = "base_price";
            bool selExist = false;
            foreach (var col in gvItemList.Columns)
            {
                if (col is BoundFieldEx && ((BoundFieldEx)col).DataField.Equals("base_price"))
                {
                    selExist = true;
                    break;
                }
            }
            if (!selExist)
            {
                gvItemList.Columns.Add(boundFieldEx);
            }
            (gvItemList.Columns[7] as IDataField).ColVisible = false;
        }
        #endregion
        #region 职业打单
        // The column at index 6 keeps its setting only for the listed TransNO values. It is hidden
        // for all others, including an empty TransNO.
        if ("PO,PI,RO,SS,SO,RI,CR,YP,OO,IO,PC,DY,DO,DI,SS,PX,SK".Split(',').Contains(transNO))
        {

        }
        else
        {
            (gvItemList.Columns[6] as IDataField).ColVisible = false;
        }
        // && binds tighter than ||, so column 7 is hidden for PX under TradeType "8", or for
        // TransNO "1402" under any trade type.
        if (transNO.Equals("PX") && GVar.TradeType.Trim() == "8" || transNO.Equals("1402"))//售价
        {
            (gvItemList.Columns[7] as IDataField).ColVisible = false;
        }
        // PX hides column 6 even though PX is in the list above.
        if (transNO.Equals("PX"))//售价
        {
            (gvItemList.Columns[6] as IDataField).ColVisible = false;
        }
        if (menuId.Equals("3101"))//处理综合查询中出现批发价问题
        {
            (gvItemList.Columns[7] as IDataField).ColVisible = false;
        }
        if (transNO.Equals("XZ"))//处理 新增商品查询 
        {
            (gvItemList.Columns[7] as IDataField).ColVisible = false;
        }
        #endregion

        #region 列加载
        // The store is BranchNo from ViewState when set, otherwise the BranchStock query value,
        // otherwise the login branch. GetNowItem repeats this order.
        string checkRange = Request.QueryString["CheckRange"];
        string branchStock = string.Empty;
        if (string.IsNullOrEmpty(this.BranchNo))
        {
            if (!string.IsNullOrEmpty(Request.QueryString["BranchStock"]))
            {
                branchStock = Request.QueryString["BranchStock"].ToString().Trim();
            }
            else {
                branchStock = GVar.LoginBranchNo.Trim();
            }
        }
        else
        {
            branchStock = this.BranchNo;
        }

        // The CR path chooses by CheckRange first: "3" limits the items to the brands in
        // CheckClsBrand and "2" to the classes. Any other CheckRange falls back to the tree type,
        // as in the non-CR path, but without the promotion and SK variants.
        if (!string.IsNullOrEmpty(transNO) && transNO.Equals("CR"))
        {
            if (!string.IsNullOrEmpty(checkRange) && checkRange.Equals("3"))
            {
                // In each branch pageFlag takes precedence and calls a counter-item or "…1"
                // variant that receives only the node, keyword, store and paging model.
                if (!string.IsNullOrEmpty(Request.QueryString["pageFlag"]))
                {
                    bdItemInfoBll.SelectItemInfoByBrandNo1(this.TVItemType.SelectedValue, this.txtQuery.Text.Trim(), branchStock, pagingBase);
                }
                else if (string.IsNullOrEmpty(this.TVItemType.SelectedValue))
                {
                    // With no node selected (the root, or nothing), only the range list is passed.
                    // Otherwise the dropdown value and the node are passed along with it.
                    bdItemInfoBll.SelectItemInfoByBrandNo(GetCheckRange("3"), supcust_no,
                                                            this.txtQuery.Text.Trim(),
                                                            branchStock,
                                                            transNO, CurDataGrant,
                                                            pagingBase
                                                            );
                }
                else
                {
                    bdItemInfoBll.SelectItemInfoByBrandNo(this.ddlTreeSelect.SelectedValue, this.TVItemType.SelectedValue, GetCheckRange("3"), supcust_no,
                                                            this.txtQuery.Text.Trim(),
                                                            branchStock,
                                                            transNO, CurDataGrant,
                                                            pagingBase
                                                           );
                }

                ColumnsSetting.SetPagingModel(pagingBase, gvItemList);
            }
            else if (!string.IsNullOrEmpty(checkRange) && checkRange.Equals("2"))
            {
                if (!string.IsNullOrEmpty(Request.QueryString["pageFlag"]))
                {
                    bdItemInfoBll.SelectItemInfoforCounterItem(this.TVItemType.SelectedValue, this.txtQuery.Text.Trim(), branchStock, pagingBase);
                }
                else if (string.IsNullOrEmpty(this.TVItemType.SelectedValue))
                {
                    bdItemInfoBll.SelectItemInfoByClsNo(GetCheckRange("2"), supcust_no,
                                                            this.txtQuery.Text.Trim(),
                                                            branchStock,
                                                            transNO, CurDataGrant,
                                                           pagingBase
                                                           );
                }
                else
                {
                    bdItemInfoBll.SelectItemInfoByClsNo(this.ddlTreeSelect.SelectedValue, this.TVItemType.SelectedValue, GetCheckRange("2"), supcust_no,
                                                            this.txtQuery.Text.Trim(),
                                                            branchStock,
                                                            transNO, CurDataGrant,
                                                            pagingBase
                                                               );
                }

                ColumnsSetting.SetPagingModel(pagingBase, gvItemList);
            }
            else
            {
                if (this.ddlTreeSelect.SelectedValue == "0")
                {

                    if (!string.IsNullOrEmpty(Request.QueryString["pageFlag"]))
                    {
                        bdItemInfoBll.SelectItemInfoforCounterItem(this.TVItemType.SelectedValue, this.txtQuery.Text.Trim(), branchStock, pagingBase);
                    }
                    else
                    {
                        bdItemInfoBll.SelectItemInfoByClsNo(this.TVItemType.SelectedValue, supcust_no,
                                                                this.txtQuery.Text.Trim(),
                                                                branchStock,
                                                                transNO, CurDataGrant,
                                                                pagingBase
                                                                );
                    }

                    ColumnsSetting.SetPagingModel(pagingBase, gvItemList);
                }
                else if (this.ddlTreeSelect.SelectedValue == "1")
                {
                    if (!string.IsNullOrEmpty(Request.QueryString["pageFlag"]))
                    {
                        bdItemInfoBll.SelectItemInfoforCounterItem1(this.TVItemType.SelectedValue, this.txtQuery.Text.Trim(), branchStock,pagingBase);
                    }
                    else
                    {
                        bdItemInfoBll.SelectItemInfoBySupplierNo(this.TVItemType.SelectedValue, supcust_no,
                                                                this.txtQuery.Text.Trim(),
                                                                branchStock,
                                                                transNO, CurDataGrant,
                                                                pagingBase
                                                                 );
                    }

                    ColumnsSetting.SetPagingModel(pagingBase, gvItemList);
                }
                else if (this.ddlTreeSelect.SelectedValue == "2")
                {
                    if (!string.IsNullOrEmpty(Request.QueryString["pageFlag"]))
                    {
                        bdItemInfoBll.SelectItemInfoByBrandNo1(this.TVItemType.SelectedValue, this.txtQuery.Text.Trim(), branchStock, pagingBase);
                    }
                    else
                    {
                        bdItemInfoBll.SelectItemInfoByBrandNo(this.TVItemType.SelectedValue, supcust_no,
                                                                this.txtQuery.Text.Trim(),
                                                                branchStock,
                                                                transNO, CurDataGrant,
                                                                pagingBase
                                                                );
                    }

                    ColumnsSetting.SetPagingModel(pagingBase, gvItemList);
                }
                else
                {
                    // For a dropdown value outside 0–2 no query runs, and the grid gets pagingBase
                    // unchanged.
                    ColumnsSetting.SetPagingModel(pagingBase, gvItemList);
                }
            }
        }
        else
        {
            bool flag = false;
            // flag is true only for SK with cbOutItem checked, and it is passed only on the SK
            // branches.
            if (transNO == "SK" && this.cbOutItem.Checked)//仅供门店调退使用
            {
                flag = true;
            }
            // Within each tree type the checks run in a fixed order, and the first match wins:
            // pageFlag, then pageName VipMarkPlanInfo, then promotion mode, then SK, then the
            // default.
            if (this.ddlTreeSelect.SelectedValue == "0")
            {
                if (!string.IsNullOrEmpty(Request.QueryString["pageFlag"]))
                {
                    bdItemInfoBll.SelectItemInfoforCounterItem(this.TVItemType.SelectedValue, this.txtQuery.Text.Trim(), branchStock, pagingBase);
                }
                else if (pageName == "VipMarkPlanInfo")
                {
                    bdItemInfoBll.SelectItemInfoforVipMarkPlanInfo(this.TVItemType.SelectedValue, this.txtQuery.Text.Trim(), branchStock, pagingBase);
                }
                else if (modeItem == "Promotion" || modeItem == "PromotionSpec")
                {
                    // Year and season are read from the query string directly, not from the
                    // ViewState copies made on first load. Only the class tree passes them.
                    string seasonNo = Request.QueryString["seasonId"];
                    string yearNo = Request.QueryString["yearNo"];
                    // modeItem takes the place of transNO as the mode argument, so the BLL
                    // receives Promotion or PromotionSpec.
                    bdItemInfoBll.SelectItemInfoByClsNo(this.TVItemType.SelectedValue, supcust_no,
                     this.txtQuery.Text.Trim(),
                     branchStock,
                     modeItem, CurDataGrant,
                     pagingBase, yearNo, seasonNo
                     );
                }
                else if (transNO=="SK")
                {
                    bdItemInfoBll.SelectItemInfoByClsNo(this.TVItemType.SelectedValue, supcust_no,
                        this.txtQuery.Text.Trim(),
                                                            branchStock,
                                                            transNO, CurDataGrant,
                                                            pagingBase, flag, null
                                                            );
                }
                else {
                    bdItemInfoBll.SelectItemInfoByClsNo(this.TVItemType.SelectedValue, supcust_no,
                      this.txtQuery.Text.Trim(),
                      branchStock,
                      transNO, CurDataGrant,
                      pagingBase
                      );
                }
            }
            else if (this.ddlTreeSelect.SelectedValue == "1")
            {
                if (!string.IsNullOrEmpty(Request.QueryString["pageFlag"]))
                {
                    bdItemInfoBll.SelectItemInfoforCounterItem1(this.TVItemType.SelectedValue, this.txtQuery.Text.Trim(), branchStock, pagingBase);
                }
                else if (pageName == "VipMarkPlanInfo")
                {
                    bdItemInfoBll.SelectItemInfoforVipMarkPlanInfo(this.TVItemType.SelectedValue, this.txtQuery.Text.Trim(), branchStock, pagingBase);
                }
                else if (modeItem == "Promotion" || modeItem == "PromotionSpec")
                {
                    bdItemInfoBll.SelectItemInfoBySupplierNo(this.TVItemType.SelectedValue, supcust_no,
                                                            this.txtQuery.Text.Trim(),
                                                            branchStock,
                                                            modeItem, CurDataGrant,
                                                            pagingBase
                                                            );
                }
                else if (transNO=="SK")
                {
                    bdItemInfoBll.SelectItemInfoBySupplierNo(this.TVItemType.SelectedValue, supcust_no,
                                                            this.txtQuery.Text.Trim(),
                                                            branchStock,
                                                            transNO, CurDataGrant,
                                                            pagingBase, flag
                                                             );
                }
                else {
                    bdItemInfoBll.SelectItemInfoBySupplierNo(this.TVItemType.SelectedValue, supcust_no,
                          this.txtQuery.Text.Trim(),
                          branchStock,
                          transNO, CurDataGrant,
                          pagingBase
                           );
                }
            }
            else if (this.ddlTreeSelect.SelectedValue == "2")
            {
                if (!string.IsNullOrEmpty(Request.QueryString["pageFlag"]))
                {
                    bdItemInfoBll.SelectItemInfoByBrandNo1(this.TVItemType.SelectedValue, this.txtQuery.Text.Trim(), branchStock, pagingBase);
                }
                else if (pageName == "VipMarkPlanInfo")
                {
                    bdItemInfoBll.SelectItemInfoforVipMarkPlanInfo(this.TVItemType.SelectedValue, this.txtQuery.Text.Trim(), branchStock, pagingBase);
                }
                else if (modeItem == "Promotion" || modeItem == "PromotionSpec")
                {
                    bdItemInfoBll.SelectItemInfoByBrandNo(this.TVItemType.SelectedValue, supcust_no,
                                                           this.txtQuery.Text.Trim(),
                                                           branchStock,
                                                           modeItem, CurDataGrant,
                                                           pagingBase
                                                           );
                }
                else if (transNO=="SK")
                {
                    bdItemInfoBll.SelectItemInfoByBrandNo(this.TVItemType.SelectedValue, supcust_no,
                                                           this.txtQuery.Text.Trim(),
                                                           branchStock,
                                                           transNO, CurDataGrant,
                                                           pagingBase,flag
                                                           );
                }
                else {
                    bdItemInfoBll.SelectItemInfoByBrandNo(this.TVItemType.SelectedValue, supcust_no,
                      this.txtQuery.Text.Trim(),
                      branchStock,
                      transNO, CurDataGrant,
                      pagingBase
                      );
                }
            }
            ColumnsSetting.SetPagingModel(pagingBase, gvItemList);
        }
        // Passes the total row count to client script through a hidden field.
        hidRowCount.Value = pagingBase.RowCount.ToString();
        // info always holds the hint text, so this reduces to an empty-keyword check that puts the
        // hint back for display.
        if (info == "关键字可输入款号、品名、自编码、助记码进行查询"
            && string.IsNullOrEmpty(this.txtQuery.Text.Trim()))
        {
            this.txtQuery.Text = "关键字可输入款号、品名、自编码、助记码进行查询";
        }
        #endregion
    }
    #endregion

    protected void gvItemList_CellEdit(object sender, GridViewCellEventArgs e)
    {

    }

    protected void TVItemType_SelectedNodeChanged(object sender, EventArgs e)
    {
        // Goes back to page 0, so a new node does not open on a page number left over from a
        // different item set.
        this.gvItemList.CurrentPageIndex = 0;
        this.gvItemList.DataTableBing();
    }

    protected void TVItemType_OnTreeNodePopulate(object sender, TreeNodeEventArgs e)
    {
        // Raised for nodes marked PopulateOnDemand. It loads only that node's direct children.
        TreeBindChildDataByClass(e.Node);
    }

    protected void hidQuery_OnClick(object sender, EventArgs e)
    {
        // The hint is cleared before rebinding. The current page index is kept.
        if (this.txtQuery.Text == "关键字可输入款号、品名、自编码、助记码进行查询")
        {
            this.txtQuery.Text = "";
        }
        this.gvItemList.DataTableBing();
    }

    protected void radClass_CheckedChanged(object sender, EventArgs e)
    {
        // Each radio handler rebuilds the tree from ddlTreeSelect's value; the radio's own checked
        // state is not read.
        TreeBindData();
    }
    protected void radSupplier_CheckedChanged(object sender, EventArgs e)
    {
        TreeBindData();
    }

    protected void radBrand_CheckedChanged(object sender, EventArgs e)
    {
        TreeBindData();
    }

    protected void gvItemList_OnRowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // The base script highlights the clicked row. Later Attributes.Add calls with the same
            // "onclick" key replace it rather than add to it, so only the returnRowData branches,
            // which extend clientClick, keep the highlight.
            string clientClick = string.Empty;
            clientClick += " yy_SetRowSelectedAttribute('" + this.gvItemList.ClientID + "', '" +
               this.gvItemList.SelectedRowStyle.CssClass + "',this.id,'" + gvItemList.AllowPaging.ToString() + "');yy_ChangeRowClassName(this.id, '" +
               this.gvItemList.SelectedRowStyle.CssClass + "', true);";
            if (hidShowColorCol.Value.Equals("0") || hidShowColorCol.Value.Equals(""))
            {
                // Cell 2 holds the value that every return path treats as the item number. That
                // text and the row's index on the page go to onRowClicked.
                clientClick += "onRowClicked('" + e.Row.Cells[2].Text + "'," + e.Row.RowIndex + ")";
            }
            if (gvItemList.RowClentClick != string.Empty)
            {
                clientClick += gvItemList.RowClentClick + "(this.id) ";
            }


            if (clientClick != "")
                e.Row.Attributes.Add("onclick", clientClick);

            // Only "0" selects the single-click return. Any other value, including empty, gets the
            // double-click return below.
            if (this.hidMutilSelectFlag.Value.Equals("0"))
            {
                if (hidReturnRowData.Value.Equals("1"))
                {
                    StringBuilder row = new StringBuilder();
                    // Builds a JavaScript object literal from the bound row, skipping
                    // item_color_json. Names are unquoted and values are trimmed, JS-encoded and
                    // single-quoted. Columns item_no and item_name holding A1 and Tee give
                    // item_no:'A1',item_name:'Tee' once the trailing comma is removed. Rows are
                    // looked up by e.Row.RowIndex, so DtSource is expected to hold the rows in the
                    // grid's order.
                    for (int i = 0; i < this.gvItemList.DtSource.Columns.Count; i++)
                    {
                        if (!this.gvItemList.DtSource.Columns[i].ColumnName.Equals("item_color_json"))
                        {
                            row.Append(string.Format("{0}:'{1}',", this.gvItemList.DtSource.Columns[i].ColumnName, HttpUtility.JavaScriptStringEncode(this.gvItemList.DtSource.Rows[e.Row.RowIndex][i].ToString().Trim())));
                        }
                    }
                    if (row.Length > 0)
                    {
                        row.Remove(row.Length - 1, 1);
                        clientClick += ";parent.close(function(){parent.SetValue([{" + row.ToString() + "}])});";
                        e.Row.Attributes.Add("onclick", clientClick);
                        // Returning here skips the MasterSel branches. When there are no columns,
                        // nothing is added and the highlight script stays.
                        return;
                    }
                }
                else
                {
                    if (this.MasterSel.Equals("1"))
                    {
                        // Writes three opener inputs: the number from cell 2, the name from cell
                        // 4, and the display "[number]name". For example, A100 and Shirt give
                        // [A100]Shirt, and an empty number leaves the display empty. The input ids
                        // are JS-encoded; the cell texts go through Utils.Escape.
                        e.Row.Attributes.Add("onclick", string.Format("Doc.parentModalDialog().document.getElementById('{0}').value='{1}';Doc.parentModalDialog().document.getElementById('{2}').value='{3}';Doc.parentModalDialog().document.getElementById('{4}').value='{5}';parent.close();", HttpUtility.JavaScriptStringEncode(TxtNoClient), Utils.Escape(e.Row.Cells[2].Text.Trim()), HttpUtility.JavaScriptStringEncode(TxtNameClient), Utils.Escape(e.Row.Cells[4].Text.Trim()), HttpUtility.JavaScriptStringEncode(TxtShowClient), string.IsNullOrEmpty(Utils.Escape(e.Row.Cells[2].Text.Trim())) ? string.Empty : "[" + Utils.Escape(e.Row.Cells[2].Text.Trim()) + "]" + Utils.Escape(e.Row.Cells[4].Text.Trim())));
                    }
                    else if (this.MasterSel.Equals("2"))
                    {
                        // Same as "1" without the name input. The display gets only "[number]".
                        e.Row.Attributes.Add("onclick", string.Format("Doc.parentModalDialog().document.getElementById('{0}').value='{1}';Doc.parentModalDialog().document.getElementById('{2}').value='{3}';parent.close();", HttpUtility.JavaScriptStringEncode(TxtNoClient), Utils.Escape(e.Row.Cells[2].Text.Trim()), HttpUtility.JavaScriptStringEncode(TxtShowClient), string.IsNullOrEmpty(Utils.Escape(e.Row.Cells[2].Text.Trim())) ? string.Empty : "[" + Utils.Escape(e.Row.Cells[2].Text.Trim()) + "]"));
                    }
                    else if (this.MasterSel.Equals("3"))
                    {
                        // The display gets the plain name from cell 4 instead of a bracketed
                        // number.
                        e.Row.Attributes.Add("onclick", string.Format("Doc.parentModalDialog().document.getElementById('{0}').value='{1}';Doc.parentModalDialog().document.getElementById('{2}').value='{3}';parent.close();", HttpUtility.JavaScriptStringEncode(TxtNoClient), Utils.Escape(e.Row.Cells[2].Text.Trim()), HttpUtility.JavaScriptStringEncode(TxtShowClient), string.IsNullOrEmpty(Utils.Escape(e.Row.Cells[4].Text.Trim())) ? string.Empty : Utils.Escape(e.Row.Cells[4].Text.Trim())));
                    }
                    else if (hidReturnRowData.Value.Equals("2"))
                    {
                        // returnRowData "2" is reached only when MasterSel is none of "1" to "3",
                        // while "1" is checked before MasterSel.
                        StringBuilder row = new StringBuilder();
                        for (int i = 0; i < this.gvItemList.DtSource.Columns.Count; i++)
                        {
                            if (!this.gvItemList.DtSource.Columns[i].ColumnName.Equals("item_color_json"))
                            {
                                row.Append(string.Format("{0}:'{1}',", this.gvItemList.DtSource.Columns[i].ColumnName, HttpUtility.JavaScriptStringEncode(this.gvItemList.DtSource.Rows[e.Row.RowIndex][i].ToString().Trim())));
                            }
                        }
                        if (row.Length > 0)
                        {
                            row.Remove(row.Length - 1, 1);
                            clientClick += ";parent.close(function(){parent.SetValue([{" + row.ToString() + "}])});";
                            e.Row.Attributes.Add("onclick", clientClick);
                            return;
                        }
                    }
                    else
                    {
                        // Default return: the number is stored in hidPreItem, then the hidCallback
                        // function is called on Doc.parentModalDialog() with hidCallbackArgs
                        // followed by the number. The typeof test looks the name up in this page's
                        // own script scope. The dialog closes only when the number is not blank,
                        // and any script error is shown through alert.
                        e.Row.Attributes.Add("onclick", "try{var returnVal='" + Utils.Escape(e.Row.Cells[2].Text.Trim()) + "'" +
                                                         ";document.getElementById('hidPreItem').value=returnVal;" +
                                                         "if (typeof " + this.hidCallback.Value + " === 'function') Doc.parentModalDialog()." +
                                                         this.hidCallback.Value + "(" + this.hidCallbackArgs.Value + ",returnVal);" +
                                                         "if(trim(returnVal)!='')parent.close();}catch(e){alert(e);}");
                    }
                }
            }
            else
            {
                //双击事件
                e.Row.Attributes.Add("ondblclick", "try{var returnVal='" + Utils.Escape(e.Row.Cells[2].Text.Trim()) + "'" +
                                                ";" + "if (typeof " + this.hidCallback.Value + " === 'function') Doc.parentModalDialog()." +
                                                this.hidCallback.Value + "(" + this.hidCallbackArgs.Value + ",returnVal);" +
                                                "if(trim(returnVal)!='')parent.close();}catch(e){alert(e);}");
            }
        }
    }

    /// <summary>
    /// Joins the item numbers from GetNowItem with commas and passes the string to
    /// SelAllReturnToParent. For example, rows A1, B2 and C3 give A1,B2,C3, and an empty table
    /// passes ''. Exceptions are rethrown to the page.
    /// </summary>
    public void btnSelectAllEvent(object sender, EventArgs e)
    {
        DataTable dt=null;
        try
        {
             dt = GetNowItem();
             string noList = "";//仓所有商品编码逗号分割
            foreach (DataRow dr in dt.Rows)
            {
                if (noList == "")
                {
                    noList += dr["item_no"].ToString().Trim();
                }
                else {
                    noList += "," + dr["item_no"].ToString().Trim();
                }
            }            
            BasePage.RegisterJs("SelAllReturnToParent('" + noList + "');", this.Page);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        
    }
    /// <summary>
    /// Returns the items for select-all without paging. For PX these are the items matching the
    /// current dropdown type, tree node and keyword; otherwise GetAllGoodsItemNo returns every item
    /// of the store. The store is chosen in the same order as in DataBindGridView.
    /// </summary>
    private DataTable GetNowItem() {
        string transNO = Request.QueryString["TransNO"];
        string branchStock = string.Empty;
        if (string.IsNullOrEmpty(this.BranchNo))
        {
            if (!string.IsNullOrEmpty(Request.QueryString["BranchStock"]))
            {
                branchStock = Request.QueryString["BranchStock"].ToString().Trim();
            }
            else {
                branchStock = GVar.LoginBranchNo.Trim();
            }
        }
        else
        {
            branchStock = this.BranchNo;
        }

        // Stays an empty table for PX when the dropdown value is outside 0–2, which gives an empty
        // list.
        DataTable dt = new DataTable();

        //2015-01-29改PX单选择当前商品功能
        if (!string.IsNullOrEmpty(transNO) && transNO.Equals("PX"))
        {
            PagingBase pagingBase = ColumnsSetting.GetPagingModel(gvItemList);
            string info = "关键字可输入款号、品名、自编码、助记码进行查询";
            // The hint text is dropped only in this local copy, so the textbox keeps showing it.
            string txt = this.txtQuery.Text ?? string.Empty;
            if (this.txtQuery.Text == info)
                txt = "";
            string supcust_no = string.Empty;
            if (PubClass.GetSystemValue("supitem_ctrl").Trim() == "1" && !string.IsNullOrEmpty(Request.QueryString["SupNo"]))
            {
                supcust_no = Request.QueryString["SupNo"].ToString().Trim();
            }
            #region 列加载


            if (this.ddlTreeSelect.SelectedValue == "0")
            {
                dt = bdItemInfoBll.SelectItemInfoByClsNoPX(this.TVItemType.SelectedValue, supcust_no,
                txt.Trim(),
                branchStock,
                transNO, CurDataGrant
                );
            }
            else if (this.ddlTreeSelect.SelectedValue == "1")
            {
                dt = bdItemInfoBll.SelectItemInfoBySupplierNoPX(this.TVItemType.SelectedValue, supcust_no,
                txt.Trim(),
                branchStock,
                transNO, CurDataGrant
                );
            }
            else if (this.ddlTreeSelect.SelectedValue == "2")
            {
                dt = bdItemInfoBll.SelectItemInfoByBrandNoPX(this.TVItemType.SelectedValue, supcust_no,
                txt.Trim(),
                branchStock,
                transNO, CurDataGrant
                );
            }
            #endregion

        }
        else {
            dt = bdItemInfoBll.GetAllGoodsItemNo(branchStock, CurDataGrant);
        }
        
        return dt;
    }
    protected void cbOutItem_CheckedChanged(object sender, EventArgs e)
    {
    }
}
