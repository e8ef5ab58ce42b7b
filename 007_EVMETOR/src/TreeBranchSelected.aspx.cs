/*
 * Drives a branch picker with an area tree and a branch-type dropdown. Page_Load disables dropdown
 * items according to the operator's trade type and the enable_hq_pos setting. On the first request
 * it builds the area tree and, for type_no "BranchPX", adds a distribution-centre option.
 * Selecting a tree node resets the grid to its first page and rebinds it. DataBindGridView
 * combines the search text, selected area, dropdown type and login branch into one SelectBranch21
 * query and binds the result. When the dropdown is "ALL" or empty, the type is expanded into a
 * default code list first.
 */
using EVMETOR.ISHOP4.BLL;
using EVMETOR.WebControl;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class CommonPage_TreeBranchSelected : BasePage
{
    #region 成员变量


    protected BDBranchInfoBll _branchInfoBll = new BDBranchInfoBll();
    protected BDBranchAreaBll _branchAreaBll = new BDBranchAreaBll();
    private SYSPosStatusBll _sysPosStatusBll = new SYSPosStatusBll();
    #endregion

    /// <summary>
    /// “机构选择”界面的加载
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Unless the trade type is "1" or "0" or the operator is "1001", items whose value is "1"
        // or whose text is 加盟总部 are disabled.
        if (GVar.TradeType != "1"
            && GVar.TradeType != "0"
            && GVar.OperId != "1001"
            )
        {
            foreach (ListItem item in ddlTreeSelect.Items)
            {
                //不是加盟总部不能查看本店和加盟总部
                if (item.Value == "1" || item.Text == "加盟总部")
                {
                    item.Enabled = false;
                }
            }
        }
        // Runs on every request: when enable_hq_pos is not "1", items whose value is "0" or whose
        // text is 总部 are disabled.
        if (PubClass.GetSystemValue("enable_hq_pos", "0") != "1")
        {
            foreach (ListItem item in ddlTreeSelect.Items)
            {
                //未启用总部则总部不能看见
                if (item.Value == "0" || item.Text == "总部")
                {
                    item.Enabled = false;
                }
            }
        }
        if (txtQuery.Text == "关键字可输入机构编码、名称进行查询")
        {
            txtQuery.ForeColor = System.Drawing.Color.Silver;
        }
        else
        {
            txtQuery.ForeColor = System.Drawing.Color.Black;
        }
        Title = "机构选择";
        if (!IsPostBack)
        {
            //加载树型结构
            TreeBindData();
            // The extra option is added only on the first request, after the disabling loops above
            // have run.
            var type_no = Request.QueryString["type_no"];
            if (type_no == "BranchPX")
            {
                this.ddlTreeSelect.Items.Add(new ListItem("配送中心", "2"));
            }
        }
    }

    /// <summary>
    /// 树形结构
    /// </summary>
    private void TreeBindData()
    {
        TVItemType.Nodes.Clear();
        TreeNode root1 = new TreeNode("所有区域", "");
        root1.Expanded = true;
        TVItemType.Nodes.Add(root1);

        // Each area row becomes a child of the root. Example: branch_clsno "01 " with name "East"
        // gives text "[01]East" and value "01".
        DataTable dt_Area = _branchAreaBll.Select();

        DataRow[] rows_Area = dt_Area.Select();

        foreach (DataRow row_Area in rows_Area)
        {
            var treeNode = new TreeNode();
            treeNode.Text = "[" + row_Area["branch_clsno"].ToString().Trim() + "]" + row_Area["branch_clsname"].ToString();
            treeNode.Value = row_Area["branch_clsno"].ToString().Trim();
            treeNode.Expanded = false;
            root1.ChildNodes.Add(treeNode);
        }
        // The grid is bound after the tree is built, so its query sees the tree's state.
        this.gvItemList.DataTableBing();
    }

    /// <summary>
    /// 树型结构：选择第一个非根节点
    /// </summary>
    /// <param name="treeNode"></param>
    private void SelectFirstTreeNode(TreeNode treeNode)
    {
        int i = 0;
        foreach (TreeNode node in treeNode.ChildNodes)
        {
            if (i == 0)
            {
                if (node.ChildNodes.Count > 0)
                {
                    node.Expanded = true;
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
    /// 树形结构：填充节点（这个没有用好不，不能再此类型处理执行！）
    /// </summary>
    protected void On_TreeNodePopulate(Object sender, TreeNodeEventArgs e)
    {

    }

    #region 商品信息表

    protected void gvItemList_Bind()
    {
        DataBindGridView();
    }

    public void DataBindGridView()
    {
        string queryText = "";
        if (txtQuery.Text.Trim() != "关键字可输入机构编码、名称进行查询")
            queryText = txtQuery.Text.Trim();

        Dictionary<string, string> dic = new Dictionary<string, string>();
        string CurrTypeNo = Request.QueryString["type_no"];
        string CurrSelectTypeNo = TVItemType.SelectedValue;
        // The selected dropdown value is used as is, for example "3". Only "ALL" or an empty value
        // is replaced by a default list below.
        string CurrTradeType = ddlTreeSelect.SelectedValue;

        if (CurrTypeNo == "BranchPX")
        {

            if (CurrTradeType == "ALL" || string.IsNullOrEmpty(CurrTradeType))
            {
                CurrTradeType = "'0','3','8','2','1'";
            }
        }
        else
        {
            if (CurrTradeType == "ALL" || string.IsNullOrEmpty(CurrTradeType))
            {
                CurrTradeType = "'3','8','1'";
                // With enable_hq_pos "1", "'3','8','1'" becomes "'3','8','1','0'".
                if (PubClass.GetSystemValue("enable_hq_pos", "0") == "1")
                    CurrTradeType += ",'0'";
            }
        }

        string loginBranchNo = GVar.LoginBranchNo;
        string OperId = GVar.OperId;
        string CurrTradeType1 = GVar.TradeType;

        // An area operator logged in at "0000" queries by area number with trade type "99"; other
        // logins keep GVar's values.
        if (loginBranchNo == "0000" && GVar.IsAreaOper)
        {
            loginBranchNo = GVar.CBranchAearNo;
            CurrTradeType1 = "99";
        }

        //dtbrand 存放的为所有门店，包含连锁门店，如有特殊情况可view中给条件设置门店类别
        var dtbrand = _branchInfoBll.SelectBranch21(queryText, CurrSelectTypeNo, CurrTradeType, loginBranchNo, CurrTradeType1, OperId);
        // Only a null table is rejected; an empty one is bound and shows no rows.
        if (dtbrand == null)
        {
            throw new Exception("设置信息残缺！");
        }

        this.gvItemList.DtSource = dtbrand;
    }

    /// <summary>
    /// 根据搜索条件查询出所需部分数据
    /// </summary>
    /// <param name="dt">原数据集</param>
    /// <param name="condition">查询条件</param>
    /// <returns>新的数据集</returns>
    private DataTable GetNewDataTable(DataTable dt, string condition)
    {
        DataTable newdt = new DataTable();
        newdt = dt.Clone(); //克隆dt 的结构，包括所有 dt 架构和约束
        DataRow[] dr = dt.Select(condition);
        for (int i = 0; i < dr.Length; i++)
        {
            newdt.ImportRow(dr[i]);
        }
        return newdt;
    }

    #endregion

    /// <summary>
    /// 表中单元格修改事件
    /// </summary>
    protected void gvItemList_CellEdit(object sender, GridViewCellEventArgs e)
    {
    }

    /// <summary>
    /// 树型结构：点击节点事件
    /// </summary>
    protected void TVItemType_SelectedNodeChanged(object sender, EventArgs e)
    {
        // The grid goes back to page one so a smaller result set for the new area does not leave
        // it on a later page.
        gvItemList.CurrentPageIndex = 0;
        gvItemList.DataTableBing();
    }

    protected void TVItemType_OnTreeNodePopulate(object sender, TreeNodeEventArgs e)
    {
    }

    #region 数据维护

    /// <summary>
    /// 全选
    /// </summary>
    public void btnSelectAllEvent(Object sender, EventArgs e)
    {
    }

    /// <summary>
    /// 查询
    /// </summary>
    protected void hidQuery_OnClick(object sender, EventArgs e)
    {
        if (txtQuery.Text == "关键字可输入款号、品名、自编码、助记码、附加条码进行查询")
        {
            txtQuery.Text = "";

        }
        this.gvItemList.DataTableBing();
    }
    #endregion
}
