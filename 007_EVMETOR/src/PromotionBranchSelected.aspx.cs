/*
 * Drives a branch picker for copying promotion data from one branch to others. On the first load,
 * TreeBindData fills a one-level tree with the branches returned by SelectPromotionBranch, and it
 * closes the dialog if there are none. Choosing a node stores that branch in hidOldBranch as the
 * copy source. DataBindGridView lists branches filtered by the search text and the selected node.
 * Both queries take trade type and login branch from GetTradeType, GetLoginBranchNo, the type_no
 * query value and session data in GVar. DoSaveBatchCopy is a page web method that checks the
 * source and comma-separated targets, passes them to the plan BLL, and returns "0000" or an error
 * message.
 */
using EVMETOR.ISHOP4.BLL;
using EVMETOR.WebControl;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using EVMETOR.Common.Common;

public partial class CommonPage_PromotionBranchSelected : BasePage
{
    #region 成员变量

    protected BDBranchInfoBll _branchInfoBll = new BDBranchInfoBll();
    protected BDBranchAreaBll _branchAreaBll = new BDBranchAreaBll();
    private RMPlanMasterBll _planMasterBll = new RMPlanMasterBll();
    private SYSPosStatusBll _sysPosStatusBll = new SYSPosStatusBll();
    #endregion

    /// <summary>
    /// “机构选择”界面的加载
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (txtQuery.Text == "关键字可输入机构编码、名称进行查询")
        {
            txtQuery.ForeColor = System.Drawing.Color.Silver;
        }
        else
        {
            txtQuery.ForeColor = System.Drawing.Color.Black;
        }
        Title = "机构选择";
        // The tree is built only on the first request; later postbacks rely on the TreeView
        // keeping its nodes in view state.
        if (!IsPostBack)
        {
            //加载树型结构
            TreeBindData();
        }
    }

    /// <summary>
    /// 树形结构
    /// </summary>
    private void TreeBindData()
    {
        this.TVItemType.Nodes.Clear();
        // The root's value is an empty string, so selecting it passes "" as the branch filter.
        TreeNode root1 = new TreeNode("所有方案门店", "");
        root1.Expanded = true;
        this.TVItemType.Nodes.Add(root1);
        Dictionary<string, string> dic = new Dictionary<string, string>();
        string CurrTypeNo = Request.QueryString["type_no"];
        string CurrSelectTypeNo = TVItemType.SelectedValue;
        string CurrTradeType = GetTradeType(CurrTypeNo);
        string loginBranchNo = GVar.LoginBranchNo;
        string OperId = GVar.OperId;
        // GetLoginBranchNo may replace loginBranchNo through ref, so it must run before
        // loginBranchNo is passed to the query.
        string CurrTradeType1 = GetLoginBranchNo(ref loginBranchNo);
        //dtbrand 存放的为所有门店，包含连锁门店，如有特殊情况可view中给条件设置门店类别
        var dtbrand = _branchInfoBll.SelectPromotionBranch("", CurrSelectTypeNo, CurrTradeType, loginBranchNo, CurrTradeType1, OperId);
        // With no branches, the page alerts and closes its parent, and returns before the grid is
        // bound.
        if (dtbrand == null || dtbrand.Rows.Count < 1)
        {
            Alert("目前系统中没有已存在有效促销方案的门店！", Page);
            RegisterJs("parent.close();", Page);
            return;
        }

        // Each row becomes a direct child of the root, with branch_name as its text and trimmed
        // branch_no as its value, so the tree is one level deep.
        DataRow[] rows = dtbrand.Select();
        foreach (DataRow row in rows)
        {
            var treeNode = new TreeNode();
            treeNode.Text = row["branch_name"].ToString();
            treeNode.Value = row["branch_no"].ToString().Trim();
            treeNode.Expanded = false;
            root1.ChildNodes.Add(treeNode);
        }

        // The grid is bound after the tree exists, so its query sees the tree's current selection.
        this.gvItemList.DataTableBing();
    }

    /// <summary>
    /// Because the local starts as "ALL", the result depends only on typeNo and enable_hq_pos.
    /// Example: "BranchPX" gives "'0','3','8','2','1'". Any other value gives "'3','8','1'", which
    /// becomes "'3','8','1','0'" when enable_hq_pos is "1".
    /// </summary>
    private static string GetTradeType(string typeNo)
    {
        string CurrTradeType = "ALL";
        if (typeNo == "BranchPX")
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
                if (PubClass.GetSystemValue("enable_hq_pos", "0") == "1")
                    CurrTradeType += ",'0'";
            }
        }
        return CurrTradeType;
    }

    /// <summary>
    /// 树型结构：选择第一个非根节点
    /// </summary>
    /// <param name="treeNode"></param>
    private void SelectFirstTreeNode(TreeNode treeNode)
    {
        // Only the first child is acted on. If it has children, it is expanded and the walk
        // recurses into it. Otherwise it is selected and the loop stops. A node with no children
        // selects nothing.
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
        string CurrTradeType = GetTradeType(CurrTypeNo);
        string loginBranchNo = GVar.LoginBranchNo;
        string OperId = GVar.OperId;
        string CurrTradeType1 = GetLoginBranchNo(ref loginBranchNo);
        //dtbrand 存放的为所有门店，包含连锁门店，如有特殊情况可view中给条件设置门店类别
        var dtbrand = _branchInfoBll.SelectPromotionBranch21(queryText, CurrSelectTypeNo, CurrTradeType, loginBranchNo, CurrTradeType1, OperId);
        // A null table stops binding with an exception; an empty table is bound and shows no rows.
        if (dtbrand == null)
        {
            throw new Exception("设置信息残缺！");
        }
        this.gvItemList.DtSource = dtbrand;
    }

    /// <summary>
    /// An area operator logged in at branch "0000" is switched to their area number and trade type
    /// "99". Every other login keeps its branch and GVar.TradeType unchanged.
    /// </summary>
    private static string GetLoginBranchNo(ref string loginBranchNo)
    {
        string CurrTradeType1 = GVar.TradeType;
        if (loginBranchNo == "0000" && GVar.IsAreaOper)
        {
            loginBranchNo = GVar.CBranchAearNo;
            CurrTradeType1 = "99";
        }
        return CurrTradeType1;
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

    protected void TVItemType_SelectedNodeChanged(object sender, EventArgs e)
    {
        // Selecting a node only records the copy source; the grid is not rebound here.
        hidOldBranch.Value = TVItemType.SelectedValue;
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

    /// <summary>
    /// 批量复制按钮
    /// </summary>
    /// <param name="OldBranch"></param>
    /// <param name="ToBranchAry"></param>
    /// <returns></returns>
    [WebMethod]
    public static string DoSaveBatchCopy(string OldBranch, string ToBranchAry)
    {
        // The client treats "0000" as success; any other returned string is a message to show.
        string result = "0000";
        try
        {
            var toBranchAry = new List<string>();
            if (string.IsNullOrWhiteSpace(OldBranch))
            {
                throw new Exception("复制门店不能为空,请从左侧选择");
            }
            if (string.IsNullOrWhiteSpace(ToBranchAry))
            {
                throw new Exception("目标门店不能为空");
            }
            // Split does no trimming. Example: "B01,B02" gives ["B01","B02"], but "B01, B02" gives
            // " B02" with its leading space.
            toBranchAry = ToBranchAry.Split(',').ToList();
            // Contains compares whole strings, so source "B01" with targets "B02,B01" is rejected.
            if (toBranchAry.Contains(OldBranch))
            {
                throw new Exception("目标门店不能包含复制门店本身");
            }
            EVMETOR.Common.Common.BatchCopyPromotionParm copyParm = new BatchCopyPromotionParm();
            copyParm.Old_Branch = OldBranch;
            copyParm.New_Branch = toBranchAry;
            // A static web method has no page instance, so it creates its own BLL instead of using
            // the _planMasterBll field.
            RMPlanMasterBll _planMasterBll = new RMPlanMasterBll();
            string error = string.Empty;
            // The BLL reports failure through the ref error string. A non-empty value is rethrown
            // so it is returned through the same catch as the checks above.
            _planMasterBll.SavaBatchPromotionData(copyParm, ref error);
            if (!string.IsNullOrWhiteSpace(error))
            {
                throw new Exception(error);
            }
        }
        catch (Exception ex)
        {
            // Every exception, whether from a check or from the BLL, becomes the return value. An
            // empty message falls back to a generic save-failure text.
            if (!string.IsNullOrEmpty(ex.Message))
            {
                result = ex.Message;
            }
            else
            {
                result = "数据保存发生异常";
            }
        }
        return result;
    }
}
