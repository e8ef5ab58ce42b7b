/*
 * Runs a popup item picker: a tree of categories, suppliers or brands filters a paged grid of
 * items, and a row click or double-click runs generated JavaScript that hands the chosen item back
 * to the opener window. On the first request Page_Load copies query-string switches into hidden
 * fields and ViewState, fills the tree-type dropdown, then calls TreeBindData, which builds the
 * tree, may select a first leaf and asks the grid to bind. Grid binding goes through
 * gvItemList_Bind to DataBindGridView, which combines the tree-type dropdown, the selected node,
 * the search box and many query-string values to pick one business-layer query that fills a paging
 * model. gvItemList_OnRowDataBound then attaches per-row client handlers whose shape depends on
 * the multi-select flag, MasterSel and returnRowData. The select-all button runs a non-paged query
 * through GetNowItem and sends a comma-separated item number list to the client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EVMETOR.ISHOP4.BLL;
using System.Data;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.WebControl;
using EVMETOR.Common;
using EVMETOR.ESHOP5.Common;
using System.Text;

/// <summary>
/// "选择商品" 弹出界面
/// </summary>
public partial class CommonPage_ItemSubcodeSelect : BasePage
{
    // 根据类别/供应商/品牌查询商品 的BLL
    BDItemClsBll bdItemClsBll = new BDItemClsBll();
    /// <summary>
    /// Serves both the top-level brand tree and the brand children loaded on demand; it is also
    /// called once per brand node to decide whether that node gets an expand marker.
    /// </summary>
    BDItemBrandBll bdItemBrandBll = new BDItemBrandBll();
    /// <summary>
    /// Supplies the flat supplier list for tree type "1"; supplier nodes never load children.
    /// </summary>
    BDSupcustInfoBll dbSupcustInfoBll = new BDSupcustInfoBll();
    BDBaseCodeBll bdBaseCodeBll = new BDBaseCodeBll();
    /// <summary>
    /// Runs every grid query, paged and non-paged, that fills the item list.
    /// </summary>
    BDItemInfoBll bdItemInfoBll = new BDItemInfoBll();
    /// <summary>
    /// Client id of the opener field that receives the item number when MasterSel is "1", "2" or
    /// "3". Page_Load stores it in ViewState from the query string on the first request, so it
    /// survives postbacks; it is empty when it was never given.
    /// </summary>
    public string TxtNoClient
    {
        get
        {
            if (this.ViewState["txtNo"] == null)
                return "";
            return this.ViewState["txtNo"].ToString();
        }
    }
    /// <summary>
    /// Client id of the opener field that receives the item name, used only when MasterSel is "1".
    /// </summary>
    public string TxtNameClient
    {
        get
        {
            if (this.ViewState["txtName"] == null)
                return "";
            return this.ViewState["txtName"].ToString();
        }
    }
    /// <summary>
    /// Client id of the opener field that receives the display text: "[number]name" for MasterSel
    /// "1", "[number]" for "2" and the name for "3".
    /// </summary>
    public string TxtShowClient
    {
        get
        {
            if (this.ViewState["txtShow"] == null)
                return "";
            return this.ViewState["txtShow"].ToString();
        }
    }
    /// <summary>
    /// Chooses which opener fields a single-select row click fills. "1", "2" and "3" each have
    /// their own script, and any other value, including empty, falls through to the returnRowData
    /// or callback handling.
    /// </summary>
    public string MasterSel
    {
        get
        {
            if (this.ViewState["MasterSel"] == null)

                return "";
            return this.ViewState["MasterSel"].ToString();
        }
    }
    /// <summary>
    /// Branch whose stock the queries use. When it is empty, DataBindGridView and GetNowItem fall
    /// back to the BranchStock query value and then to the login branch.
    /// </summary>
    public string BranchNo
    {
        get
        {
            if (this.ViewState["branchNo"] == null)
                return "";
            return this.ViewState["branchNo"].ToString();
        }
    }
    /// <summary>
    /// Has a setter, unlike the other ViewState properties, because Page_Load may turn
    /// "PromotionSpec" into "Promotion" after reading it. DataBindGridView then passes the value in
    /// place of the document code for the promotion modes.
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
    /// <summary>
    /// 页面初始化
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        //设置文本框为灰色
        if (txtQuery.Text == "关键字可输入款号、品名、自编码、助记码进行查询")
        {
            // The hint is real text inside the box, so its colour shows whether the box holds the
            // hint or a user query. This check runs on every request, including postbacks.
            txtQuery.ForeColor = System.Drawing.Color.Silver;
        }
        else
        {
            txtQuery.ForeColor = System.Drawing.Color.Black;
        }

        // Everything in this block runs only on the first request. Hidden fields and ViewState
        // keep the settings for later postbacks.
        if (!IsPostBack)
        { 
            // Page size comes from the "pop_pagesize_set" system setting, with "12" as the default
            // passed in, and is converted by SIString.TryInt.
            gvItemList.PageSize = SIString.TryInt(PubClass.GetSystemValue("pop_pagesize_set", "12"));

            //门店不允许新增商品
            if (BasePage.GVar.TradeType.Trim() == "0")
            {
                // Shown only when the trimmed trade type is "0". The client script opens the
                // insert window, and "return false" stops the button from posting back.
                btnInsert.Visible = true;
                btnInsert.Attributes.Add("onclick", "OpenInsertWindow3('新增商品','" + Settings.Path + "/ProCode/Bas/BasItemImput.aspx?type=1&CommPage=1&menuId=1301',700,600);return false;");
            }
            else
            {
                btnInsert.Visible = false;
            }

            // Runs after the trade-type check so that newBtn=0 can hide the button even when the
            // trade type allows it.
            if (!string.IsNullOrEmpty(Request.Params["newBtn"]) && Request.Params["newBtn"] == "0")
            {
                btnInsert.Visible = false;
            }

            #region 页面初始化

            // The callback name is stored only when IsScriptCallback accepts it. The row click
            // script later writes it as a function name.
            if (IsScriptCallback(Request.QueryString["callback"]))
            {
                hidCallback.Value = Request.QueryString["callback"];
            }

            if (IsScriptCallbackArgs(Request.QueryString["callbackArgs"]))
            {
                hidCallbackArgs.Value = Request.QueryString["callbackArgs"];
            }

            // "0" or empty means single select. Page_Load hides the checkbox column for both, but
            // the row binding treats only "0" as single select.
            if (!string.IsNullOrEmpty(Request.QueryString["mutilFlag"]))
            {
                hidMutilSelectFlag.Value = Request.QueryString["mutilFlag"];
            }
            if (!string.IsNullOrEmpty(Request.QueryString["selAllFlag"]))
            {
                hidSelectAllFlag.Value = Request.QueryString["selAllFlag"];
            }
            //是否显示颜色列
            if (!string.IsNullOrEmpty(Request.QueryString["showColor"]))
            {
                hidShowColorCol.Value = Request.QueryString["showColor"];
            }
            //是否返回整行记录
            if (!string.IsNullOrEmpty(Request.QueryString["returnRowData"]))
            {
                hidReturnRowData.Value = Request.QueryString["returnRowData"];
            }

            // These three ids tell the row click script which opener inputs to write into for the
            // MasterSel modes.
            if (!string.IsNullOrEmpty(Request.QueryString["txtNo"]))
            {
                this.ViewState["txtNo"] = Request.QueryString["txtNo"];
            }
            if (!string.IsNullOrEmpty(Request.QueryString["txtName"]))
            {
                this.ViewState["txtName"] = Request.QueryString["txtName"];
            }
            if (!string.IsNullOrEmpty(Request.QueryString["txtShow"]))
            {
                this.ViewState["txtShow"] = Request.QueryString["txtShow"];
            }
            if (!string.IsNullOrEmpty(Request.QueryString["MasterSel"]))
            {
                this.ViewState["MasterSel"] = Request.QueryString["MasterSel"];
            }
            if (!string.IsNullOrEmpty(Request.QueryString["branchNo"]))
            {
                this.ViewState["branchNo"] = Request.QueryString["branchNo"];
            }
            if (!string.IsNullOrEmpty(Request.QueryString["modeItem"]))
            {
                modeItem = Request.QueryString["modeItem"].ToString();
            }
            // PromotionSpec is kept only when the "promotion_itemselect" system setting trims to
            // "1". For example, modeItem=PromotionSpec with the setting at "0" becomes
            // "Promotion", so the barcode-level promotion query is used instead.
            string isSelectPromotion = PubClass.GetSystemValue("promotion_itemselect").Trim();
            //特价商品
            if (modeItem == "PromotionSpec" && isSelectPromotion != "1")
            {
                modeItem = "Promotion";
            }

            // Must run before TreeBindData, which branches on ddlTreeSelect.SelectedValue. A
            // dropdown with items and no explicit choice reports its first item, so the category
            // tree ("0") is built by default.
            BindDropdownlist();
            //绑定是否显示复选框
            if (hidMutilSelectFlag.Value.Equals("0") || hidMutilSelectFlag.Value.Equals(""))
            {
                (gvItemList.Columns[0] as IDataField).ColVisible = false;
            }
            // Column 3 is visible only when showColor is absent or "0", and any other value hides
            // it. The same condition makes the row click script call onRowClicked with the
            // barcode.
            if (hidShowColorCol.Value.Equals("0") || hidShowColorCol.Value.Equals(""))
            {
                (gvItemList.Columns[3] as IDataField).ColVisible = true;
            }
            else
            {
                (gvItemList.Columns[3] as IDataField).ColVisible = false;
            }

            //是否允许全选
            if (!hidSelectAllFlag.Value.Equals("1"))
                btnSelectAll.Visible = false;

            // TransNO "PX" only relabels the button here. GetNowItem uses the same code to return
            // every row matching the current filter instead of all goods.
            string selAllTranNo = Request.QueryString["TransNO"];
            if (!string.IsNullOrEmpty(selAllTranNo) && selAllTranNo.Equals("PX"))
            {
                btnSelectAll.Text = "选择当前商品";
            }

            // A preset item_no fills the search box and hidPreItem. Because TreeBindData skips
            // auto-selecting a first leaf on the first request when item_no is present, the
            // initial grid searches with no tree node selected.
            if (!string.IsNullOrEmpty(Request.QueryString["item_no"]))
            {
                txtQuery.Text = Request.QueryString["item_no"].Trim();
                txtQuery.Focus();
                hidPreItem.Text = Request.QueryString["item_no"].Trim();
            }
            //设置列宽度
            SetColumnWidth();
            //绑定树
            TreeBindData();

            //过滤查询专用
            string tranNo = "";
            if (!string.IsNullOrEmpty(Request.QueryString["TransNO"]))
            {
                tranNo = Request.QueryString["TransNO"].Trim();
            }
            if (tranNo == "SK")
            {
                cbOutItem.Visible = false;
            }
            else
            {
                cbOutItem.Visible = false;//不允许使用非供应商品
            }
            #endregion
        }
        // Registered on every request, postbacks included, so the client header-alignment script
        // runs again after each render.
        BasePage.RegisterJs2("", "SetHeader('div_RootHeader','gvItemList', 'SheetDetailDiv')", this.Page);
    }
    /// <summary>
    /// 设置列宽度
    /// </summary>
    private void SetColumnWidth()
    {
        // Forces four named columns visible with fixed header widths. Unit.Parse reads a bare
        // number such as "100" as pixels.
        string val = "100";
        string colName = "item_no";
        setColumnWidth(colName, val);

        val = "100";
        colName = "item_subno";
        setColumnWidth(colName, val);

        val = "100";
        colName = "item_name";
        setColumnWidth(colName, val);

        val = "60";
        colName = "item_size";
        setColumnWidth(colName, val);

    }

    /// <summary>
    /// 设置列的宽度，宽度为0时隐藏该列
    /// </summary>
    private void setColumnWidth(string colName, string val)
    {
        // A width of "0" hides the column and returns without touching its width. Any other value
        // makes the column visible first.
        DataControlField columnmodel = gvItemList.GetColumn(colName);
        if (val == "0")
        {
            (columnmodel as IDataField).ColVisible = false;
            return;
        }
        else
        {
            (columnmodel as IDataField).ColVisible = true;
        }
        // The header width changes only when SIString.TryInt gives more than 1. For example, "60"
        // sets 60px, while "1" or text that does not convert keeps the column visible at its
        // current width.
        if (SIString.TryInt(val, 1) > 1)
        {
            columnmodel.HeaderStyle.Width = Unit.Parse(val);
        }
    }




    /// <summary>
    /// 绑定树结构类型
    /// </summary>
    private void BindDropdownlist()
    {
        string tranNo = Request.QueryString["TransNO"];
        string checkRange = Request.QueryString["CheckRange"];
        //如果传入提示的数据类型为"不允许查询或操作的数据"
        if (!string.IsNullOrEmpty(tranNo) && tranNo.Equals("CR"))
        {
            ddlTreeSelect.Items.Add(new ListItem("类别", "0"));
            ddlTreeSelect.Items.Add(new ListItem("供应商", "1"));
            ddlTreeSelect.Items.Add(new ListItem("品牌", "2"));
            return;
        }
        // The values "0" (category), "1" (supplier) and "2" (brand) are the keys that
        // TreeBindData, TreeBindChildDataByClass, DataBindGridView and GetNowItem switch on.
        ddlTreeSelect.Items.Add(new ListItem("类别", "0"));
        ddlTreeSelect.Items.Add(new ListItem("供应商", "1"));
        ddlTreeSelect.Items.Add(new ListItem("品牌", "2"));
    }

    /// <summary>
    /// 绑定树结构
    /// </summary>
    private void TreeBindData()
    {
        //先清空原有内容，在选择时再加载
        
            TVItemType.Nodes.Clear();


            //根据选择按照不同的方式依次以树结构显示，并且显示系统下的所有分类或供应商或品牌
            if (ddlTreeSelect.SelectedValue == "0")
            {
                // Each branch starts from an empty tree with one expanded root. The root's value
                // is empty, so selecting the root passes an empty filter to the item queries.
                TVItemType.Nodes.Clear();
                // Only the top-level classes are loaded now; deeper levels arrive through
                // TVItemType_OnTreeNodePopulate when a node is expanded.
                TreeNode tnClass = new TreeNode("所有类别", "");
                tnClass.Expanded = (bool?)true;
                TVItemType.Nodes.Add(tnClass);
                //绑定树结构
                BindTreeByClass(tnClass);
            }
            else if (ddlTreeSelect.SelectedValue == "1")
            {
                TVItemType.Nodes.Clear();
                TreeNode tnSupplier = new TreeNode("所有供应商", "");
                tnSupplier.Expanded = (bool?)true;
                TVItemType.Nodes.Add(tnSupplier);
                // Supplier nodes have no children, so every supplier is a leaf and selecting one
                // filters by that supplier number.
                BindTreeBySupplier(tnSupplier);
            }
            else if (ddlTreeSelect.SelectedValue == "2")
            {
                TVItemType.Nodes.Clear();
                TreeNode tnBrand = new TreeNode("所有品牌", "");
                tnBrand.Expanded = (bool?)true;
                TVItemType.Nodes.Add(tnBrand);
                // Brand nodes may get an expand marker, and their children come from
                // TreeBindChildDataByClass.
                BindTreeByBrand(tnBrand);
            }

            //如果没有传入Item_no则选择第1个
            if (string.IsNullOrEmpty(Request.QueryString["item_no"]) || IsPostBack)
                SelectFirstTreeNode(TVItemType.Nodes[0]);
            //选择后刷新数据库列表
            gvItemList.DataTableBing();
    }
    /// <summary>
    /// 下拉列表选择改变事件
    /// </summary>
    protected void ddlTreeSelect_SelectedIndexChanged(object sender, EventArgs e)
    {
        // TreeBindData resets the tree. Because this is a postback, the first leaf is always
        // auto-selected and the grid rebinds, even when item_no was in the query string.
        TreeBindData();
    }
    /// <summary>
    /// 选择第一笔树节点
    /// </summary>
    private void SelectFirstTreeNode(TreeNode treeNode)
    {
        // Follows only the first child at each level. When that child has loaded children, it
        // expands the child and recurses, and the loop does not select any sibling. When the first
        // child has no loaded children, it is selected. For example, root → [01] (children loaded)
        // → [0101] expands 01 and selects 0101. A top-level class marked PopulateOnDemand has no
        // loaded children yet, so it is selected directly. An empty root selects nothing.
        int i = 0;
        foreach (TreeNode node in treeNode.ChildNodes)
        {
            if (i == 0)
            {
                if (node.ChildNodes.Count > 0)
                {
                    node.Expanded = (bool?)true;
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
    /// OnTreeNodePopulate
    /// </summary>
    protected void On_TreeNodePopulate(object sender, TreeNodeEventArgs e)
    {
    }

    /// <summary>
    /// 根据类别绑定树结构
    /// </summary>
    private void BindTreeByClass(TreeNode TopNode)
    {
        string strRange = "";
        // Loads classes whose parent is empty, limited by the session's class data grant.
        DataTable dtTemp = bdItemClsBll.SelectByParentNo("", BasePage.GVar.ItemClsDataGrant, "");
        DataRow[] drTemp = null;
        if (!string.IsNullOrEmpty(strRange))
        {
            drTemp = dtTemp.Select(string.Format("Item_clsno in {0}", strRange));
        }
        else
        {
            drTemp = dtTemp.Select();
        }
        TreeNode tn;
        foreach (DataRow drRow in drTemp)
        {
            tn = new TreeNode();
            // The text shows "[number]name", and the trimmed number becomes the node value that
            // DataBindGridView passes as the class filter.
            tn.Text = "[" + drRow["Item_clsno"].ToString().Trim() + "]" + drRow["Item_clsname"].ToString();
            tn.Value = drRow["Item_clsno"].ToString().Trim();
            tn.Expanded = false;
            // A SubClsCount above 0 (with 0 as the fallback) marks the node as expandable, so its
            // subclasses are fetched only when the user opens it.
            if (Converter.Get<int>(drRow["SubClsCount"], 0) > 0)
                tn.PopulateOnDemand = true;
            TopNode.ChildNodes.Add(tn);
        }
    }
    /// <summary>
    /// 得到查询数据的范围
    /// </summary>
    /// <param name="strRange">比较的关键字</param>
    private string GetCheckRange(string strRange)
    {
        // Returns a non-empty value only when TransNO is "CR", CheckRange is "2" or "3", and
        // CheckRange equals the key asked for. It then turns the CheckClsBrand list into a quoted
        // IN list. For example, CheckClsBrand "A01,B02" with key "3" gives "('A01','B02')". Every
        // other case returns an empty string.
        string strWhere = string.Empty;
        string tranNo = Request.QueryString["TransNO"];
        if (!string.IsNullOrEmpty(tranNo))
        {
            switch (tranNo)
            {
                //如果传送过来的值为"CR"（判断是否允许查询或操作此项）
                case "CR":
                    //获取查询的数据范围
                    string checkRange = Request.QueryString["CheckRange"];
                    if (!string.IsNullOrEmpty(checkRange))
                    {
                        if (checkRange.Equals("2") || checkRange.Equals("3"))
                        {
                            if (checkRange.Equals(strRange))
                            {
                                strWhere = Request.QueryString["CheckClsBrand"];
                                if (!string.IsNullOrEmpty(strWhere))
                                {
                                    // Replacing each comma with "','" and wrapping the result in
                                    // "('" and "')" quotes each element. A single value "A01"
                                    // becomes "('A01')".
                                    strWhere = strWhere.Replace(",", "','");
                                    strWhere = string.Format("('{0}')", strWhere);
                                }
                            }
                        }
                    }
                    break;
            }
        }
        return strWhere;
    }
    /// <summary>
    /// 根据类别绑定树结构子类
    /// </summary>
    private void TreeBindChildDataByClass(TreeNode tn)
    {
        //根据树中的节点选择不同的取数据参数
        if (ddlTreeSelect.SelectedValue == "0")
        {
            // With the category tree, the node's value is used as the parent number, so only its
            // direct subclasses are added, each marked expandable by its own SubClsCount.
            DataTable dtTemp = bdItemClsBll.SelectByParentNo(tn.Value, BasePage.GVar.ItemClsDataGrant, "");
            foreach (DataRow drRow in dtTemp.Rows)
            {
                TreeNode cTn = new TreeNode();
                cTn.Text = "[" + drRow["Item_clsno"].ToString().Trim() + "]" + drRow["Item_clsname"].ToString().Trim();
                cTn.Value = drRow["Item_clsno"].ToString().Trim();
                if (Converter.Get<int>(drRow["SubClsCount"], 0) > 0)
                    cTn.PopulateOnDemand = true;
                tn.ChildNodes.Add(cTn);
            }
        }
        else if (ddlTreeSelect.SelectedValue == "2")
        {
            // With the brand tree, the expanded node's value is passed as the second argument to
            // SelectBrandList to fetch its child brands. The supplier tree adds nothing here.
            DataTable dtTemp = bdItemBrandBll.SelectBrandList(BasePage.GVar.ItemClsDataGrant, tn.Value, "");
            foreach (DataRow drRow in dtTemp.Rows)
            {
                TreeNode cTn = new TreeNode();
                cTn.Text = "[" + drRow["item_brand"].ToString().Trim() + "]" + drRow["item_brandname"].ToString().Trim();
                cTn.Value = drRow["item_brand"].ToString().Trim();
                // Issues one extra SelectBrandList call per child, so that the expand marker
                // appears only on brands that return rows.
                if (bdItemBrandBll.SelectBrandList(BasePage.GVar.ItemClsDataGrant, cTn.Value, "").Rows.Count > 0)
                    cTn.PopulateOnDemand = true;
                tn.ChildNodes.Add(cTn);
            }

        }
    }

    /// <summary>
    /// 根据供应商绑定树结构
    /// </summary>
    private void BindTreeBySupplier(TreeNode TopNode)
    {
        string strWhere = "";

        string supNo = "";
        // A SupNo from the query string is used only when the "supitem_ctrl" system setting trims
        // to "1"; otherwise an empty supplier number is passed.
        if (PubClass.GetSystemValue("supitem_ctrl").Trim() == "1")
        {
            if (!string.IsNullOrEmpty(Request.QueryString["SupNo"]))
            {
                supNo = Request.QueryString["SupNo"].ToString().Trim();
            }
        }
        Dictionary<string, string> whereList = new Dictionary<string, string>();
        // The data-grant conditions go in first and the session values are added after.
        // Dictionary.Add throws if GetDataGrantConditions already put in any of these keys.
        GetDataGrantConditions(ref whereList);
        whereList.Add("LoginBranchNo", BasePage.GVar.LoginBranchNo);
        whereList.Add("OperId", BasePage.GVar.OperId);
        whereList.Add("IsAreaOper", BasePage.GVar.IsAreaOper.ToString());
        whereList.Add("IsBranchLeague", BasePage.GVar.IsBranchLeague.ToString());
        whereList.Add("BranchHeader", BasePage.GVar.BranchHeader);
        whereList.Add("TradeType", BasePage.GVar.TradeType);
        DataTable dtTemp = dbSupcustInfoBll.SelectSupByBranch(supNo, whereList, strWhere);

        //绑定供应商树结构
        TreeNode tn;
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            DataRow rwTemp = dtTemp.Rows[i];
            tn = new TreeNode();
            tn.Text = "[" + rwTemp["supcust_no"].ToString().Trim() + "]" + rwTemp["sup_name"].ToString();
            tn.Value = rwTemp["supcust_no"].ToString().Trim();
            // Expanded, but with no children and no populate flag, so each supplier node stays a
            // leaf.
            tn.Expanded = (bool?)true; //展开节点
            TopNode.ChildNodes.Add(tn);
        }
    }
    /// <summary>
    /// 根据品牌绑定树结构
    /// </summary>
    private void BindTreeByBrand(TreeNode TopNode)
    {
        // Narrows the brand roots to the CheckClsBrand list only under TransNO "CR" with
        // CheckRange "3"; otherwise every granted brand is used.
        string strRange = GetCheckRange("3");
        DataTable dtTemp = bdItemBrandBll.SelectBrandList(BasePage.GVar.ItemBrandDataGrant, "", "");
        DataRow[] drTemp;
        if (!string.IsNullOrEmpty(strRange))
        {
            // The filter becomes a DataTable expression such as "item_brand in ('A01','B02')".
            drTemp = dtTemp.Select(string.Format("item_brand in {0}", strRange));
        }
        else
        {
            drTemp = dtTemp.Select();
        }
        TreeNode tn;
        foreach (DataRow drRow in drTemp)
        {
            tn = new TreeNode();
            tn.Text = "[" + drRow["item_brand"].ToString().Trim() + "]" + drRow["item_brandname"].ToString();
            tn.Value = drRow["item_brand"].ToString().Trim();
            tn.Expanded = true; //展开节点
            // One extra query per brand decides whether it can be expanded.
            if (bdItemBrandBll.SelectBrandList(BasePage.GVar.ItemClsDataGrant, tn.Value, "").Rows.Count > 0)
                tn.PopulateOnDemand = true;
            TopNode.ChildNodes.Add(tn);
        }
    }

    /// <summary>
    /// GVSheet数据绑定
    /// </summary>
    protected void gvItemList_Bind()
    {
        // Kept as a thin wrapper so the grid's bind hook and other callers share the single query
        // path in DataBindGridView.
        DataBindGridView();
    }

    /// <summary>
    /// 数据绑定
    /// </summary>
    public void DataBindGridView()
    {
        // The paging model carries the grid's paging state into the business-layer call. That call
        // fills it, and SetPagingModel pushes the result back into the grid.
        PagingBase paging = ColumnsSetting.GetPagingModel(gvItemList);  //构造物理模型
        string SearchTip = "关键字可输入款号、品名、自编码、助记码进行查询";
        // Clears the hint so it is not used as a search term. The end of the method puts it back
        // when the box is still empty.
        if (txtQuery.Text == SearchTip)
            txtQuery.Text = "";

        //供应商控制
        string strSupNo = SIString.TryStr(string.Empty);
        // Same supplier rule as BindTreeBySupplier: SupNo counts only when "supitem_ctrl" is "1".
        if (PubClass.GetSystemValue("supitem_ctrl").Trim() == "1")
        {
            if (!string.IsNullOrEmpty(Request.QueryString["SupNo"]))
            {
                strSupNo = SIString.TryStr(Request.QueryString["SupNo"].ToString().Trim());
            }
        }

        //（参数）使用选择供应商主流程 
        string isSelBySup = "0";
        //用来接收供应商的值
        string selBySup = null;
        // selBySup is read only when isSelBySup is "1", and only the SK category query receives
        // it.
        if (!string.IsNullOrEmpty(Request.QueryString["isSelBySup"]))
        {
            isSelBySup = Request.QueryString["isSelBySup"].Trim();
        }
        if (isSelBySup == "1")
        {
            selBySup = Request.QueryString["selBySup"].ToString().Trim();
        }

        //取dts单据状态来查出商品
        string tranNo = string.Empty;
        if (!string.IsNullOrEmpty(Request.QueryString["TransNO"]))
        {
            tranNo = Request.QueryString["TransNO"].Trim();
        }
        //取查询权限数据类型
        string menuId = string.Empty;
        if (!string.IsNullOrEmpty(Request.QueryString["menuId"]))
        {
            menuId = Request.QueryString["menuId"].Trim();
        }

        // The pageName values override TransNO with their own codes, and isWOrder, checked after
        // them, overrides everything. For example, TransNO=SO with pageName=VipGoods ends as "VG",
        // so the wholesale price column below is not added.
        string pagename = string.Empty;
        if (Request.QueryString["pageName"] != null)
        {
            pagename = Request.QueryString["pageName"].ToString().Trim();
            if (pagename == "VipGoods")
            {
                tranNo = "VG";
            }
            else if (pagename == "ValueTendCardMind")
            {
                tranNo = "VTCM";
            }
            else if (pagename == "DuductItem")
            {
                tranNo = "DItem";
            }
        }
        if (Request.QueryString["isWOrder"] != null)
        {
            tranNo = "WOrder";//判断来源单据
        }
        // For SO, SS and RI, SupNo is taken from the query string whatever the supitem_ctrl
        // setting, and a wholesale price column is added. The loop over DataField skips the add
        // when the column set already holds one, which keeps rebinds from stacking copies.
        if (tranNo.Equals("SO") || tranNo.Equals("SS") || tranNo.Equals("RI"))
        {
            //批发价
            strSupNo = SIString.TryStr(Request.QueryString["SupNo"]);
            BoundFieldEx bdCol = new BoundFieldEx();
            bdCol.HeaderText = "批发价";
            bdCol.ColName = "base_price";
            bdCol.DataField = "base_price";
            bdCol.GlobalFormat = GlobalFormatType.PriceWhole;
            bdCol.PriceGrant = PriceGrantType.Yes;
            bdCol.HeaderStyle.Width = System.Web.UI.WebControls.Unit.Point(50);
            bdCol.ItemStyle.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;
            bdCol.SortExpression = "base_price";
            bool isExtis = false;
            foreach (var aCol in gvItemList.Columns)
            {
                if (aCol is BoundFieldEx && ((BoundFieldEx)aCol).DataField.Equals("base_price"))
                {
                    isExtis = true;
                    break;
                }
            }
            if (!isExtis)
            {
                gvItemList.Columns.Add(bdCol);
            }
            (gvItemList.Columns[7] as IDataField).ColVisible = false;
        }


        //过滤查询专用
        string checkRange = Request.QueryString["CheckRange"];
        // Branch order: a ViewState BranchNo wins, then BranchStock, then the login branch.
        // GetNowItem repeats this order, so both must change together.
        string strBranchNo = string.Empty;

        //再判断是否在选择商品之前就已经有要查询的门店号，如果有则取此值，否则取用户的登陆门店
        if (string.IsNullOrEmpty(BranchNo))
        {
            //判断是否传入库存查询门店
            if (!string.IsNullOrEmpty(Request.QueryString["BranchStock"]))
            {
                strBranchNo = Request.QueryString["BranchStock"].ToString().Trim();
            }
            else
            {
                //先判断是否单据中已经存在门店号了
                strBranchNo = BasePage.GVar.LoginBranchNo.Trim();
            }
        }
        else
        {
            strBranchNo = BranchNo;
        }
        // CR mode: CheckRange "3" runs brand-scoped queries, "2" runs class-scoped ones, and any
        // other value falls back to a switch on the tree type. Each inner branch calls
        // SetPagingModel itself.
        if ((!string.IsNullOrEmpty(tranNo)) && tranNo.Equals("CR"))
        {
            //判断是否品牌不允许操作或查询
            if ((!string.IsNullOrEmpty(checkRange)) && checkRange.Equals("3"))
            {
                // A pageFlag switches to the counter-item query variants, which take only the
                // node, search text, branch and paging.
                if (!string.IsNullOrEmpty(Request.QueryString["pageFlag"]))
                {
                    bdItemInfoBll.SelectItemInfoByBrandNo1(TVItemType.SelectedValue, txtQuery.Text.Trim(), strBranchNo, paging);
                }
                else
                    //如果没有选中树节点
                    if (string.IsNullOrEmpty(TVItemType.SelectedValue))
                    {
                        // With no node selected, the allowed brand list from GetCheckRange("3") is
                        // the whole filter.
                        bdItemInfoBll.SelectItemInfoByBrandNo(GetCheckRange("3"),
                            strSupNo, txtQuery.Text.Trim(), strBranchNo, tranNo, BasePage.CurDataGrant, paging
                            );
                    }
                    else //选中了树节点
                    {
                        // With a node selected, the tree type, the node value and the allowed list
                        // are all passed, so the query can combine them.
                        bdItemInfoBll.SelectItemInfoByBrandNo(ddlTreeSelect.SelectedValue,
                            TVItemType.SelectedValue, GetCheckRange("3"), strSupNo,
                            txtQuery.Text.Trim(), strBranchNo, tranNo, BasePage.CurDataGrant, paging
                            );
                    }
                ColumnsSetting.SetPagingModel(paging, gvItemList);
            }
            else if ((!string.IsNullOrEmpty(checkRange)) && checkRange.Equals("2"))
            {
                if (!string.IsNullOrEmpty(Request.QueryString["pageFlag"]))
                {
                    bdItemInfoBll.SelectItemInfoforCounterItem(TVItemType.SelectedValue, txtQuery.Text.Trim(), strBranchNo, paging);
                }
                else
                    //如果没有选中树节点
                    if (string.IsNullOrEmpty(TVItemType.SelectedValue))
                    {
                        // With no node selected, the allowed class list from GetCheckRange("2") is
                        // the whole filter. The two empty strings fill the remaining parameters of
                        // this overload.
                        bdItemInfoBll.SelectItemInfoByClsNo(GetCheckRange("2"),
                            strSupNo, txtQuery.Text.Trim(), strBranchNo, tranNo, BasePage.CurDataGrant, paging, "", ""
                            );
                    }
                    else
                    {
                        bdItemInfoBll.SelectItemInfoByClsNo(ddlTreeSelect.SelectedValue,
                            TVItemType.SelectedValue, GetCheckRange("2"), strSupNo,
                            txtQuery.Text.Trim(), strBranchNo, tranNo, BasePage.CurDataGrant, paging
                            );
                    }
                ColumnsSetting.SetPagingModel(paging, gvItemList);
            }
            else    //限制范围且没有取可控权限
            {
                // CR with no CheckRange "2" or "3": the query depends only on the tree type and
                // the selected node, as in the non-CR path but without the promotion and SK
                // variants.
                switch (ddlTreeSelect.SelectedValue)
                {
                    case "0":
                        if (!string.IsNullOrEmpty(Request.QueryString["pageFlag"]))
                        {
                            bdItemInfoBll.SelectItemInfoforCounterItem(TVItemType.SelectedValue, txtQuery.Text.Trim(), strBranchNo, paging);
                        }
                        else
                            bdItemInfoBll.SelectItemInfoByClsNo(TVItemType.SelectedValue, strSupNo,
                                 txtQuery.Text.Trim(), strBranchNo, tranNo, BasePage.CurDataGrant, paging, "", "");
                        ColumnsSetting.SetPagingModel(paging, gvItemList);
                        break;
                    case "1":
                        if (!string.IsNullOrEmpty(Request.QueryString["pageFlag"]))
                        {
                            bdItemInfoBll.SelectItemInfoforCounterItem1(TVItemType.SelectedValue, txtQuery.Text.Trim(), strBranchNo, paging);
                        }
                        else
                            bdItemInfoBll.SelectItemInfoBySupplierNo(TVItemType.SelectedValue, strSupNo,
                                txtQuery.Text.Trim(), strBranchNo, tranNo, BasePage.CurDataGrant, paging
                                );
                        ColumnsSetting.SetPagingModel(paging, gvItemList);
                        break;
                    case "2":
                        if (!string.IsNullOrEmpty(Request.QueryString["pageFlag"]))
                        {
                            bdItemInfoBll.SelectItemInfoByBrandNo1(TVItemType.SelectedValue, txtQuery.Text.Trim(), strBranchNo, paging);
                        }
                        else
                            bdItemInfoBll.SelectItemInfoByBrandNo(TVItemType.SelectedValue, strSupNo,
                                txtQuery.Text.Trim(), strBranchNo, tranNo, BasePage.CurDataGrant, paging
                                );
                        ColumnsSetting.SetPagingModel(paging, gvItemList);
                        break;
                    // For a tree type other than "0" to "2", no query runs and the paging model
                    // goes back to the grid as it was built.
                    default:
                        ColumnsSetting.SetPagingModel(paging, gvItemList);
                        break;
                }
            }
        }
        else //如果没有设置查询范围
        {
            // isOutItem can be true only for SK when cbOutItem is checked. It is passed to the SK
            // query variants.
            bool isOutItem = false;
            if (tranNo == "SK")
            {
                if (cbOutItem.Checked)
                {
                    isOutItem = true;//查出非供应商品
                }
            }
            switch (ddlTreeSelect.SelectedValue)
            {
                case "0":
                    if (!string.IsNullOrEmpty(Request.QueryString["pageFlag"]))
                    {
                        bdItemInfoBll.SelectItemInfoforCounterItem(TVItemType.SelectedValue, txtQuery.Text.Trim(), strBranchNo, paging);
                    }
                    else
                    {
                        // The promotion modes pass modeItem in the document-code position. For the
                        // category tree they use the barcode-level query, while the supplier and
                        // brand trees reuse their usual queries.
                        if (modeItem == "Promotion" || modeItem == "PromotionSpec")
                        {
                            bdItemInfoBll.SelectItemBarcodeInfoByClsNo(TVItemType.SelectedValue, strSupNo,
                            txtQuery.Text.Trim(), strBranchNo, modeItem, BasePage.CurDataGrant, paging, "", "");
                        }
                        else if (tranNo == "SK")//原供超市只能选择供应商品
                        {
                            bdItemInfoBll.SelectItemInfoByClsNo(TVItemType.SelectedValue, strSupNo,
                                 txtQuery.Text.Trim(), strBranchNo, tranNo, BasePage.CurDataGrant, paging,
                                 isOutItem, selBySup);
                        }
                        else
                        {
                            bdItemInfoBll.SelectItemInfoByClsNo(TVItemType.SelectedValue, strSupNo,
                                txtQuery.Text.Trim(), strBranchNo, tranNo, BasePage.CurDataGrant, paging, "", "");
                        }
                    }

                    break;
                case "1":
                    if (!string.IsNullOrEmpty(Request.QueryString["pageFlag"]))
                    {
                        bdItemInfoBll.SelectItemInfoforCounterItem1(TVItemType.SelectedValue, txtQuery.Text.Trim(), strBranchNo, paging);
                    }
                    else
                    {
                        if (modeItem == "Promotion" || modeItem == "PromotionSpec")
                        {
                            bdItemInfoBll.SelectItemInfoBySupplierNo(TVItemType.SelectedValue, strSupNo,
                            txtQuery.Text.Trim(), strBranchNo, modeItem, BasePage.CurDataGrant, paging);
                        }
                        else if (tranNo == "SK")//原供超市只能选择供应商品
                        {
                            bdItemInfoBll.SelectItemInfoBySupplierNo(TVItemType.SelectedValue, strSupNo,
                                txtQuery.Text.Trim(), strBranchNo, tranNo, BasePage.CurDataGrant, paging,
                                isOutItem);
                        }
                        else
                        {
                            bdItemInfoBll.SelectItemInfoBySupplierNo(TVItemType.SelectedValue, strSupNo,
                                txtQuery.Text.Trim(), strBranchNo, tranNo, BasePage.CurDataGrant, paging
                                );
                        }
                    }


                    break;
                case "2":
                    if (!string.IsNullOrEmpty(Request.QueryString["pageFlag"]))
                    {
                        bdItemInfoBll.SelectItemInfoByBrandNo1(TVItemType.SelectedValue, txtQuery.Text.Trim(), strBranchNo, paging);
                    }
                    else
                    {
                        if (modeItem == "Promotion" || modeItem == "PromotionSpec")
                        {
                            bdItemInfoBll.SelectItemInfoByBrandNo(TVItemType.SelectedValue, strSupNo,
                            txtQuery.Text.Trim(), strBranchNo, modeItem, BasePage.CurDataGrant, paging);
                        }
                        else if (tranNo == "SK")//原供超市只能选择供应商品
                        {
                            bdItemInfoBll.SelectItemInfoByBrandNo(TVItemType.SelectedValue, strSupNo,
                                txtQuery.Text.Trim(), strBranchNo, tranNo, BasePage.CurDataGrant, paging,
                                isOutItem);
                        }
                        else
                        {
                            bdItemInfoBll.SelectItemInfoByBrandNo(TVItemType.SelectedValue, strSupNo,
                            txtQuery.Text.Trim(), strBranchNo, tranNo, BasePage.CurDataGrant, paging
                            );
                        }
                    }

                    break;

            }
            // In the non-CR path, one SetPagingModel call covers every branch of the switch above.
            ColumnsSetting.SetPagingModel(paging, gvItemList);
        }
        //绑定统计总数量
        hidRowCount.Value = paging.RowCount.ToString();
        // Puts the hint back into an empty box after binding. The row count is stored just before
        // this in hidRowCount for the client.
        if (SearchTip == "关键字可输入款号、品名、自编码、助记码进行查询" && string.IsNullOrEmpty(txtQuery.Text.Trim()))
            txtQuery.Text = SearchTip;
    }

    /// <summary>
    /// 货号或名称焦点失去触发
    /// </summary>
    protected void gvItemList_CellEdit(object sender, GridViewCellEventArgs e)
    {
    }

    /// <summary>
    /// 选中树节点
    /// </summary>
    protected void TVItemType_SelectedNodeChanged(object sender, EventArgs e)
    {
        // Goes back to the first page so that a new, possibly smaller filter does not leave the
        // grid on a page past its last row.
        gvItemList.CurrentPageIndex = 0;
        gvItemList.DataTableBing();
    }

    /// <summary>
    /// 树节点加载事件
    /// </summary>
    protected void TVItemType_OnTreeNodePopulate(object sender, TreeNodeEventArgs e)
    {
        // Runs when the user expands a node marked PopulateOnDemand. The children loaded depend on
        // the current tree type.
        TreeBindChildDataByClass(e.Node);
    }

    /// <summary>
    /// 搜索框检索内容
    /// </summary>
    protected void hidQuery_OnClick(object sender, EventArgs e)
    {
        //移除提示文字
        if (txtQuery.Text == "关键字可输入款号、品名、自编码、助记码进行查询")
        {
            // Clears the hint before binding. DataBindGridView clears it as well and puts it back
            // when the box stays empty.
            txtQuery.Text = "";
        }
        gvItemList.DataTableBing();
    }
    /// <summary>
    /// 类别树选择
    /// </summary>
    protected void radClass_CheckedChanged(object sender, EventArgs e)
    {
        // The three radio handlers do the same thing: the tree type comes from ddlTreeSelect, not
        // from which radio fired.
        TreeBindData();
    }

    /// <summary>
    /// 供应商树选择
    /// </summary>
    protected void radSupplier_CheckedChanged(object sender, EventArgs e)
    {
        TreeBindData();
    }

    /// <summary>
    /// 品牌树选择
    /// </summary>
    protected void radBrand_CheckedChanged(object sender, EventArgs e)
    {
        TreeBindData();
    }
    /// <summary>
    /// 数据绑定事件，设置当前行点击返回客户端参数
    /// </summary>
    protected void gvItemList_OnRowDataBound(object sender, GridViewRowEventArgs e)
    {
        // Header, footer and pager rows get no handlers.
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DataRowView dr = e.Row.DataItem as DataRowView;

            //返回给父窗体的方法参数
            string OnClientClickStr = string.Empty;
            // The base click script highlights the clicked row. Later branches that call
            // Attributes.Add with the same "onclick" key replace this script instead of appending
            // to it.
            OnClientClickStr += " yy_SetRowSelectedAttribute('" + gvItemList.ClientID + "', '" + gvItemList.SelectedRowStyle.CssClass + "',this.id,'" + gvItemList.AllowPaging + "');yy_ChangeRowClassName(this.id, '" + gvItemList.SelectedRowStyle.CssClass + "', true);";
            // The barcode is JavaScript-encoded before it is placed inside the single-quoted
            // onRowClicked argument.
            if (hidShowColorCol.Value.Equals("0") || hidShowColorCol.Value.Equals(""))
                OnClientClickStr += "onRowClicked('" + HttpUtility.JavaScriptStringEncode(dr["item_barcode"].ToString()) + "'," + e.Row.RowIndex + ")";

            // A grid-level client click handler, when set, is appended with the row id as its
            // argument.
            if (gvItemList.RowClentClick != string.Empty)
                OnClientClickStr = OnClientClickStr + gvItemList.RowClentClick + "(this.id) ";

            if (OnClientClickStr != "")
                e.Row.Attributes.Add("onclick", OnClientClickStr);

            //统一进行判断
            if (hidMutilSelectFlag.Value.Equals("0"))
            {
                // returnRowData "1" turns the whole source row, minus item_color_json, into a
                // JavaScript object literal. It reads the grid's DtSource by the grid row index,
                // so the two must stay aligned. For example, item_no "A1" and item_name "Shirt"
                // give "item_no:'A1',item_name:'Shirt',", and the trailing comma is then removed.
                if (hidReturnRowData.Value.Equals("1"))
                {
                    StringBuilder strRowsData = new StringBuilder();
                    for (int columnI = 0; columnI < gvItemList.DtSource.Columns.Count; columnI++)
                    {
                        if (!gvItemList.DtSource.Columns[columnI].ColumnName.Equals("item_color_json"))
                            strRowsData.Append(string.Format("{0}:'{1}',", gvItemList.DtSource.Columns[columnI].ColumnName, HttpUtility.JavaScriptStringEncode(gvItemList.DtSource.Rows[e.Row.RowIndex][columnI].ToString().Trim())));
                    }
                    if (strRowsData.Length > 0)
                    {
                        // Removes the trailing comma left by the loop. A row with no columns left
                        // after the filter adds no handler beyond the base one.
                        strRowsData.Remove(strRowsData.Length - 1, 1);
                        OnClientClickStr += ";parent.close(function(){parent.SetValue([{" + strRowsData.ToString() + "}])});";
                        e.Row.Attributes.Add("onclick", OnClientClickStr);
                    }
                    return;
                }
                // MasterSel "1" writes cell 2 (item number) and cell 4 (name) into the opener,
                // plus "[number]name" for the display field. For example, "A01" and "Shirt" give
                // "[A01]Shirt". An empty number leaves the display empty.
                if (MasterSel.Equals("1"))  //显示款号和品名
                {
                    e.Row.Attributes.Add("onclick", string.Format("Doc.parentModalDialog().document.getElementById('{0}').value='{1}';Doc.parentModalDialog().document.getElementById('{2}').value='{3}';Doc.parentModalDialog().document.getElementById('{4}').value='{5}';parent.close();"
                                                                , HttpUtility.JavaScriptStringEncode(TxtNoClient)
                                                                , Utils.Escape(e.Row.Cells[2].Text.Trim())
                                                                , HttpUtility.JavaScriptStringEncode(TxtNameClient)
                                                                , Utils.Escape(e.Row.Cells[4].Text.Trim())
                                                                , HttpUtility.JavaScriptStringEncode(TxtShowClient)
                                                                , string.IsNullOrEmpty(Utils.Escape(e.Row.Cells[2].Text.Trim()))
                                                                ? string.Empty
                                                                : "[" + Utils.Escape(e.Row.Cells[2].Text.Trim()) + "]" + Utils.Escape(e.Row.Cells[4].Text.Trim())));
                    return;
                }
                // MasterSel "2" writes the number and shows it as "[A01]".
                if (MasterSel.Equals("2"))
                {
                    e.Row.Attributes.Add("onclick", string.Format("Doc.parentModalDialog().document.getElementById('{0}').value='{1}';Doc.parentModalDialog().document.getElementById('{2}').value='{3}';parent.close();"
                                                                  , HttpUtility.JavaScriptStringEncode(TxtNoClient)
                                                                  , Utils.Escape(e.Row.Cells[2].Text.Trim())
                                                                  , HttpUtility.JavaScriptStringEncode(TxtShowClient)
                                                                  , string.IsNullOrEmpty(Utils.Escape(e.Row.Cells[2].Text.Trim()))
                                                                  ? string.Empty
                                                                  : "[" + Utils.Escape(e.Row.Cells[2].Text.Trim()) + "]"));  //显示款号
                    return;
                }
                // MasterSel "3" writes the number and shows only the name.
                if (MasterSel.Equals("3"))
                {
                   e.Row.Attributes.Add("onclick", string.Format("Doc.parentModalDialog().document.getElementById('{0}').value='{1}';Doc.parentModalDialog().document.getElementById('{2}').value='{3}';parent.close();"
                                                                 , HttpUtility.JavaScriptStringEncode(TxtNoClient)
                                                                 , Utils.Escape(e.Row.Cells[2].Text.Trim())
                                                                 , HttpUtility.JavaScriptStringEncode(TxtShowClient)
                                                                 , string.IsNullOrEmpty(Utils.Escape(e.Row.Cells[4].Text.Trim()))
                                                                 ? string.Empty
                                                                 : Utils.Escape(e.Row.Cells[4].Text.Trim())));   //显示品名
                    return;
                }
                // Reached only when MasterSel is not "1" to "3", so those modes take precedence
                // over returnRowData "2". It builds the same row object as the "1" case.
                if (hidReturnRowData.Value.Equals("2"))
                {
                    StringBuilder strRowsData = new StringBuilder();
                    for (int columnI = 0; columnI < gvItemList.DtSource.Columns.Count; columnI++)
                    {
                        if (!gvItemList.DtSource.Columns[columnI].ColumnName.Equals("item_color_json"))
                            strRowsData.Append(string.Format("{0}:'{1}',", gvItemList.DtSource.Columns[columnI].ColumnName, HttpUtility.JavaScriptStringEncode(gvItemList.DtSource.Rows[e.Row.RowIndex][columnI].ToString().Trim())));
                    }
                    if (strRowsData.Length > 0)
                    {
                        strRowsData.Remove(strRowsData.Length - 1, 1);
                        OnClientClickStr += ";parent.close(function(){parent.SetValue([{" + strRowsData.ToString() + "}])});";
                        e.Row.Attributes.Add("onclick", OnClientClickStr);
                    }    
                }
                else
                {
                    // Default single select: stores the number from cell 2 in hidPreItem and calls
                    // the opener function named by hidCallback with callbackArgs, then the number.
                    // The dialog closes only when the number is not blank, and script errors are
                    // shown with alert.
                    e.Row.Attributes.Add("onclick", "try{var returnVal='"
                        + Utils.Escape(e.Row.Cells[2].Text.Trim()) + "';document.getElementById('hidPreItem').value=returnVal;" 
                        + "if (typeof " + hidCallback.Value + " === 'function') Doc.parentModalDialog()." 
                        + hidCallback.Value + "(" + hidCallbackArgs.Value + ",returnVal);if(trim(returnVal)!='')parent.close();}"
                        + "catch(e){alert(e);}");
                }
            }
            else
            {
                // Multi-select uses a double-click instead, so a single click can still highlight
                // or tick rows. It calls the same callback but does not update hidPreItem.
                e.Row.Attributes.Add("ondblclick", "try{var returnVal='"
                    +Utils.Escape(e.Row.Cells[2].Text.Trim()) + "';if (typeof " + hidCallback.Value + " === 'function') Doc.parentModalDialog()."
                    + hidCallback.Value + "(" + hidCallbackArgs.Value + ",returnVal);if(trim(returnVal)!='')parent.close();}"
                    + "catch(e){alert(e);}"
                    );
            }
        }

    }

    /// <summary>
    /// 返回当前所有条码
    /// </summary>
    public void btnSelectAllEvent(object sender, EventArgs e)
    {
        // Joins the trimmed item numbers with commas. For example, rows A1 and A2 give "A1,A2",
        // and an empty table gives an empty string.
        DataTable dtALlItem = GetNowItem();
        string strAllItemNo = "";
        foreach (DataRow dr in dtALlItem.Rows)
        {
            if (strAllItemNo == "")
            {
                strAllItemNo += dr["item_no"].ToString().Trim();
            }
            else
            {
                strAllItemNo += "," + dr["item_no"].ToString().Trim();
            }
        }
        // The list is JavaScript-encoded because it is placed inside a single-quoted argument.
        BasePage.RegisterJs("SelAllReturnToParent('" + HttpUtility.JavaScriptStringEncode(strAllItemNo) + "');", this.Page);
    }
    /// <summary>
    /// 获取当前查询条件下的所有商品信息
    /// </summary>
    private DataTable GetNowItem()
    {
        //取dts单据状态来查出商品
        string tranNo = Request.QueryString["TransNO"];

        // Uses the same branch order as DataBindGridView: ViewState BranchNo, then BranchStock,
        // then the login branch.
        string strBranchNo = string.Empty;

        //再判断是否在选择商品之前就已经有要查询的门店号，如果有则取此值，否则取用户的登陆门店
        if (string.IsNullOrEmpty(BranchNo))
        {

            //判断是否传入库存查询门店
            if (!string.IsNullOrEmpty(Request.QueryString["BranchStock"]))
            {
                strBranchNo = Request.QueryString["BranchStock"].ToString().Trim();
            }
            else
            {
                //先判断是否单据中已经存在门店号了
                strBranchNo = BasePage.GVar.LoginBranchNo.Trim();
            }
        }
        else
        {
            strBranchNo = BranchNo;
        }

        DataTable dtAll = new DataTable();
        //这个改动是针对盘点单的，盘点单需要将当前条件下的所有商品返回，而不是只有当前页的所有
        if ((!string.IsNullOrEmpty(tranNo)) && tranNo.Equals("PX"))
        {
            PagingBase paging = ColumnsSetting.GetPagingModel(gvItemList);  //构造物理模型
            string SearchTip = "关键字可输入款号、品名、自编码、助记码进行查询";
            // The search text is taken from the box minus the hint, without changing the box
            // itself.
            string searchBarcode = txtQuery.Text;
            if (txtQuery.Text == SearchTip)
                searchBarcode = "";

            //供应商控制
            string strSupNo = string.Empty;
            if (PubClass.GetSystemValue("supitem_ctrl").Trim() == "1")
            {
                if (!string.IsNullOrEmpty(Request.QueryString["SupNo"]))
                {
                    strSupNo = Request.QueryString["SupNo"].ToString().Trim();
                }
            }
            // The PX variants take no paging model, so every row matching the tree node, search
            // and supplier is returned, not just the visible page. A tree type outside "0" to "2"
            // leaves the empty table.
            switch (ddlTreeSelect.SelectedValue)
            {
                case "0":
                    dtAll = bdItemInfoBll.SelectItemInfoByClsNoPX(TVItemType.SelectedValue, strSupNo,
                      searchBarcode.Trim(), strBranchNo, tranNo, BasePage.CurDataGrant);
                    break;
                case "1":
                    dtAll = bdItemInfoBll.SelectItemInfoBySupplierNoPX(TVItemType.SelectedValue, strSupNo,
                      searchBarcode.Trim(), strBranchNo, tranNo, BasePage.CurDataGrant);
                    break;
                case "2":
                    dtAll = bdItemInfoBll.SelectItemInfoByBrandNoPX(TVItemType.SelectedValue, strSupNo,
                     searchBarcode.Trim(), strBranchNo, tranNo, BasePage.CurDataGrant);
                    break;
            }
        }
        else
        {
            // Outside PX, all goods for the branch and the data grant are returned, regardless of
            // the tree node and the search text.
            dtAll = bdItemInfoBll.GetAllGoodsItemNo(strBranchNo, BasePage.CurDataGrant);
        }

        return dtAll;
    }


    protected void cbOutItem_CheckedChanged(object sender, EventArgs e)
    {
    }
}
