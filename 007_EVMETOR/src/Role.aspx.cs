/*
 * Runs a role-administration page. It shows a tree of roles grouped by branch, lets the user add,
 * modify, copy or delete a role, and copy one role's grants to another. It also renders an
 * editable permission grid for a chosen module. Hidden text boxes carry state between postbacks:
 * hidRolesNo holds the current role, hidTic holds the edit mode ("Modify" or "Copy"), and
 * hidParentRole holds the branch picked in the tree. A role selection flows through InitGrant,
 * which fills ddlMoudle and then calls InitRight, which builds the grid with GetTable. Saved
 * checkbox lists come back either by postback (btnSaves_Click) or by the AjaxPro method
 * SaveRights; GetHasRight folds them into a Hashtable that SetRight stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Text;

using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.Adapters;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EVMETOR.Common;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ESHOP5.Domain.Admin.Implement;
using EVMETOR.ESHOP5.Domain.Admin.Contract;

public partial class ProCode_Adm_Role : BasePage
{
    /// <summary>
    /// Pairs a module id with a DataTable of rows; nothing else in this class reads or writes it.
    /// </summary>
    public class MoudleRows
    {
        public string MoudleID { get; set; }
        public DataTable DT { get; set; }
    }
    #region 控件、变量
    /// <summary>
    /// Role data access used by every handler for role lookup, insert, update, delete and grant
    /// storage.
    /// </summary>
    SYSRoleBll _objRole = new SYSRoleBll();
    /// <summary>
    /// Consulted only through IsWx3, which decides whether the W-prefixed menu rows are hidden from
    /// the module list and the grid.
    /// </summary>
    IOperGrantService _operGrant = new OperGrantService();
    #endregion

    /// <summary>
    /// 页面加载事件
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registers the page type with AjaxPro so that client script can call the
        // [AjaxPro.AjaxMethod] members SaveRights, IsHaveRole and GetChildModules.
        AjaxPro.Utility.RegisterTypeForAjax(typeof(ProCode_Adm_Role), Page);
        if (!IsPostBack)
        {
            // Client checks are attached only on the first request; each script receives
            // hidRolesNo's client id so it can see whether a role is selected before the postback
            // runs.
            btnSave1.Attributes.Add("onclick", "if(!SaveCheck()) return false;"); 
            btnModify.Attributes.Add("onclick", "if(!RunCheck('" + hidRolesNo.ClientID + "')) return false;");
            btnCopy.Attributes.Add("onclick", "if(!RunCheck('" + hidRolesNo.ClientID + "')) return false;");
            btnGrintCoty.Attributes.Add("onclick", "if(!RunCheck('" + hidRolesNo.ClientID + "')) return false;");
            btnDelete.Attributes.Add("onclick", "if(!RunCheckDelect('" + hidRolesNo.ClientID + "')) return false;");
            btnCopySave.Attributes.Add("onclick", "if(!CopySaveCheck('" + hidRolesNo.ClientID + "," + hidSelectRoleId.ClientID + "')) return false;");

            // An empty selNode builds the full tree; cbAll stays disabled until a role node (depth
            // 2) is selected.
            BindTree(""); 
            cbAll.Enabled = false; 
            trRole.Visible = GVar.IsSupermarketMode;
        }
        else if (Request.Params.Get(postEventSourceID) == "ctl00$MPContent$TVRoles")
        {
            //如果下拉列表没有设置过数据源，使用过滤查询之后可能下拉列表发生变化，那么下拉列表数据之前的选择无效，需要重新选择一次
            if (ddlMoudle.DataSource == null && TVRoles.SelectedNode != null && hidRolesNo.Text.Trim() == TVRoles.SelectedValue.ToString())
            {
                // The grid is made of dynamic controls that are not restored on postback, so a
                // postback raised by the role tree rebuilds it for the selected role when that
                // node is still the current role.
                ddlMoudle_SelectedIndexChanged(sender, e);
            }
        }
        // Runs on every request, postbacks included, so the layout script re-sizes the right-hand
        // panels after each round trip.
        RegisterJs("SetDivHegith(2, '', 'divRight1');SetDivHegith(2, '', 'divRight');$('#rightList').height($('#divRight1').height() - 20);SetDivTreeHeightIn5();", Page);
    }
    /// <summary>
    /// 新增角色
    /// </summary>
    protected void btnInsert_Click(object sender, EventArgs e)
    {
        // Clears the form for a new role; an empty hidRolesNo is what makes btnSave_Click take its
        // insert branch.
        lblRolesTitle.Text = "角色新增";
        hidRolesNo.Text = "";
        txtRoleNO.Text = "";
        txtRoleName.Text = "";
        txtMemo.Text = "";
        chkIsProjectRole.Checked = false;
        // hidParentRole is set by TVRoles_SelectedNodeChanged when a branch or role node is
        // clicked, so the new role defaults to that branch.
        if (hidParentRole.Text.Trim() != "")
        {
            radioBranch.SelectedValue = hidParentRole.Text;
        }
        else
        {
            radioBranch.Enabled = true;
        }
        txtRoleNO.Enabled = true;
        // A checked chkInsert makes btnSave_Click reopen an empty form after saving, so several
        // roles can be entered in a row.
        chkInsert.Checked = true;
        txtRoleNO.Focus();
        hidTic.Text = "";
        chkInsert.Enabled = true;
        chkInsert.Checked = true;
        trRole.Visible = GVar.IsSupermarketMode;
        // Removes any leftover overlay before opening the insert panel.
        RegisterJs2("clsInsertopenDiv", "$('#BigDiv').remove();openDiv('" + pnlInsert.ClientID + "');", Page);
    }

    /// <summary>
    /// 修改角色
    /// </summary>
    protected void btnModify_Click(object sender, EventArgs e)
    {
        hidTic.Text = "";
        lblRolesTitle.Text = "角色修改";
        string roleID = hidRolesNo.Text.Trim();
        // The role must exist, because Rows[0] is read without a row-count check.
        DataTable dt = _objRole.SelectRole(roleID);
        txtRoleNO.Text = dt.Rows[0]["role_id"].ToString();
        txtRoleName.Text = dt.Rows[0]["role_name"].ToString();
        radioBranch.SelectedValue = dt.Rows[0]["branch"].ToString();
        txtMemo.Text = dt.Rows[0]["memo"].ToString();
        // A stored project_role of "1" becomes a checked box; any other value leaves it unchecked.
        chkIsProjectRole.Checked = dt.Rows[0]["project_role"].ToString().Trim() == "1" ? true : false;
        radioBranch.Enabled = false;
        txtRoleNO.Enabled = false;
        txtRoleName.Focus();
        chkInsert.Enabled = false;
        chkInsert.Checked = false;
        // "Modify" tells btnSave_Click to update the existing role rather than insert or copy.
        hidTic.Text = "Modify";
        hidRolesNo.Text = txtRoleNO.Text.Trim();
        trRole.Visible = GVar.IsSupermarketMode;
        //重新载入角色权限显示界面，修订改选角色名称后，显示正确
        if (hidRolesNo.Text.Trim() == TVRoles.SelectedValue.ToString())
        {
            // Rebuilds the dynamic permission grid so it stays on screen after this postback.
            ddlMoudle_SelectedIndexChanged(sender, e);
        }
        RegisterJs2("clsModifyopenDiv", "openDiv('" + pnlInsert.ClientID + "');", Page);
    }

    /// <summary>
    /// 删除角色事件
    /// </summary>
    protected void btnDelect_Click(object sender, EventArgs e)
    {
        string roleID = hidRolesNo.Text.Trim();
        string branch = _objRole.SelectBranchByRoleId(roleID);
        if (!string.IsNullOrEmpty(roleID))
        {
            // Deletion runs only when ExistsRoleByRoleId returns false; the alert on the other
            // branch reports that users are assigned to the role.
            if (!_objRole.ExistsRoleByRoleId(roleID))
            {
                int count = _objRole.DelectRightByRole(roleID);
                if (count > 0)
                {
                    Alert("角色删除成功！", Page);
                }
                else
                    Alert("角色删除失败！", Page);
            }
            else
                Alert("该角色已经分配用户，不允许删除！", Page);
            // The branch was read before deletion so that the tree can still be rebuilt around it
            // once the role row is gone.
            BindTree(branch);
        }
    }

    /// <summary>
    /// 复制角色
    /// </summary>
    protected void btnCopy_Click(object sender, EventArgs e)
    {
        hidTic.Text = "";
        lblRolesTitle.Text = "复制新增角色";
        string roleID = hidRolesNo.Text.Trim();
        // Loads the source role into the form; hidRolesNo keeps the source id, which btnSave_Click
        // later passes to InsetCopyGrantRight.
        DataTable dt = _objRole.SelectRole(roleID);
        txtRoleNO.Text = dt.Rows[0]["role_id"].ToString();
        txtRoleName.Text = dt.Rows[0]["role_name"].ToString();
        radioBranch.SelectedValue = dt.Rows[0]["branch"].ToString();
        txtMemo.Text = dt.Rows[0]["memo"].ToString();
        chkIsProjectRole.Checked = dt.Rows[0]["project_role"].ToString().Trim() == "1" ? true : false;
        radioBranch.Enabled = false;
        // Unlike modify, the id box stays editable so the copy can receive a new id; btnSave_Click
        // rejects an id that already exists.
        txtRoleNO.Enabled = true;
        chkInsert.Enabled = false;
        chkInsert.Checked = false;
        txtRoleNO.Focus();
        // "Copy" routes btnSave_Click to InsetCopyGrantRight, which creates the new role from the
        // source role's grants.
        hidTic.Text = "Copy";

        //重新载入角色权限显示界面，修订改选角色名称后，显示正确
        if (hidRolesNo.Text.Trim() == TVRoles.SelectedValue.ToString())
        {
            ddlMoudle_SelectedIndexChanged(sender, e);
        }

        RegisterJs2("clsModifyopenDiv", "openDiv('" + pnlInsert.ClientID + "');", Page);
    }

    /// <summary>
    /// 权限复制角色事件
    /// </summary>
    protected void btnGrintCoty_Click(object sender, EventArgs e)
    {
        if (hidRolesNo.Text.Trim() != "")
        {
            // Fills gvRoleGrant with the roles the current role can copy grants from; the cast
            // below depends on RoleGrantBind having set DataSource earlier in this same request.
            RoleGrantBind();

            //重新载入角色权限显示界面，修订改选角色名称后，显示正确
            if (hidRolesNo.Text.Trim() == TVRoles.SelectedValue.ToString())
            {
                ddlMoudle_SelectedIndexChanged(sender, e);
            }

            // The copy panel opens only when at least one candidate role exists; otherwise the
            // user is told there is none.
            if (((DataTable)gvRoleGrant.DataSource).Rows.Count > 0)
                RegisterJs2("clsModifyopenDiv", "openDiv('" + pnlCopy.ClientID + "');", Page);
            else
                Alert("目前此类型角色下没有其它角色可以进行权限复制.", Page);
        }
    }

    /// <summary>
    /// 保存复制角色事件
    /// </summary>
    protected void btnCopySave_Click(object sender, EventArgs e)
    {
        try
        {
            // hidSelectRoleId is the role picked in the copy grid and acts as the source;
            // hidRolesNo is the target that receives the grants.
            string roleId = this.hidSelectRoleId.Text.Trim();
            if (!string.IsNullOrEmpty(roleId) && !string.IsNullOrEmpty(hidRolesNo.Text.Trim()))
            {
                // A null result means the chosen source role has no grants, so nothing is copied.
                if (_objRole.SelectGrantRightByRoleId(roleId) != null)
                {
                    // Copies the grants from roleId to the current role; the bool result only
                    // selects which alert is shown.
                    bool result = _objRole.CopyGrantRight(roleId, hidRolesNo.Text.Trim());
                    if (result)
                        Alert("复制权限成功", Page);
                    else
                        Alert("复制权限失败", Page);
                }
                else
                {
                    Alert("选择的角色没有权限，请重新选择", Page);
                }
                // Rebuilds the tree around the target role's branch so the client-side
                // SelectLastRole can reselect it.
                string branch = _objRole.SelectBranchByRoleId(hidRolesNo.Text.Trim());

                BindTree(branch);

            }
            // Runs even when either id is empty, so the overlay always closes.
            RegisterJs2("clsModifyopenDiv", "$('#BigDiv').remove();SelectLastRole();", Page);
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// 保存角色
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        // An empty hidRolesNo means insert; a non-empty one means modify or copy, as chosen by
        // hidTic.
        if (hidRolesNo.Text.Trim() == "")
        {
            t_sys_role role = new t_sys_role();
            role.role_id = txtRoleNO.Text.Trim();
            //如果没有选择角色的树节点自动编辑为当前角色分支
            if (TVRoles.SelectedNode == null)
            {
                role.branch = radioBranch.SelectedValue.Trim();
            }
            else
            {
                role.branch = TVRoles.SelectedNode.Value;
                radioBranch.Enabled = false;
            }
            role.branch = radioBranch.SelectedValue.Trim();
            role.role_name = txtRoleName.Text.Trim();
            role.memo = txtMemo.Text.Trim();
            role.project_role = chkIsProjectRole.Checked ? 1 : 0;
            // The uniqueness of the id is checked first, then the name; each failure reopens the
            // panel, clears the offending field and stops the save.
            DataTable dt = _objRole.SelectRole(txtRoleNO.Text.Trim());
            if (dt.Rows.Count > 0)
            {
                Alert("存在相同编码的角色，请重新输入！", Page);
                RegisterJs2("goonInsert", "$('#BigDiv').remove();openDiv('" + pnlInsert.ClientID + "');", Page);
                txtRoleNO.Text = "";
                txtRoleNO.Focus();
                radioBranch.Enabled = true;
                return;
            }
            // Role names must also be unique across all roles, not only within one branch.
            if (_objRole.ExistRoleName(txtRoleName.Text.Trim()))
            {
                Alert("已存在相同角色名称的角色，请重新输入！", Page);
                RegisterJs2("goonInsert", "$('#BigDiv').remove();openDiv('" + pnlInsert.ClientID + "');", Page);
                txtRoleName.Text = "";
                txtRoleName.Focus();
                radioBranch.Enabled = true;
                return;
            }
            // After a successful insert, the tree, module list and grid are all rebuilt for the
            // new role.
            if (_objRole.InsertRole(role) > 0)
            {
                //设置角色树
                string branch = _objRole.SelectBranchByRoleId(txtRoleNO.Text.Trim());
                BindTree(branch);

                //设置角色权限
                InitGrant(txtRoleNO.Text.Trim());
                //在不关闭权限界面的情况下，主ID控件设置该ID，保存权限的角色id。
                hidRolesNo.Text = txtRoleNO.Text.Trim();
                // hidLastRoleId records the role for the client script SelectLastRole, which
                // reselects it in the tree.
                hidLastRoleId.Value = txtRoleNO.Text.Trim();
                Alert("角色新增成功", Page);
            }
        }
        else
        {
            //修改
            t_sys_role role = new t_sys_role();
            role.role_id = txtRoleNO.Text.Trim();
            role.role_name = txtRoleName.Text.Trim();
            role.branch = radioBranch.SelectedValue.ToString();
            role.memo = txtMemo.Text;
            role.project_role = chkIsProjectRole.Checked ? 1 : 0;
            // When hidTic is neither "Modify" nor "Copy", no database write happens, but the tree
            // and grid are still rebuilt below.
            if (hidTic.Text.Trim() == "Modify")
            {
                if (_objRole.Update(role) > 0)
                {
                    Alert("角色修改成功", Page);
                }
            }
            else if (hidTic.Text.Trim() == "Copy")
            {
                // The copy target id must be new; when SelectRole finds a row, the copy is
                // refused.
                DataTable dt = _objRole.SelectRole(txtRoleNO.Text.Trim());
                if (dt.Rows.Count <= 0)
                {
                    // The arguments are the new role's fields, the source id (hidRolesNo) and the
                    // new id.
                    bool result = _objRole.InsetCopyGrantRight(role, hidRolesNo.Text.Trim(), txtRoleNO.Text.Trim());
                    if (result)
                        Alert("复制新增成功！", Page);
                    else
                        Alert("复制新增失败！", Page);
                }
                else
                {
                    Alert("已有新角色，请重新选择", Page);
                }
            }
            //设置角色树
            string branch = _objRole.SelectBranchByRoleId(txtRoleNO.Text.Trim());
            BindTree(branch);
            //设置角色权限
            InitGrant(txtRoleNO.Text.Trim());
        }

        // Set on every path, so SelectLastRole can restore the selection after the overlay closes.
        hidLastRoleId.Value = txtRoleNO.Text.Trim();
        // chkInsert is checked only by btnInsert_Click; modify and copy clear it, so those paths
        // fall through to the else branch and close the panel.
        if (chkInsert.Checked)
        {
            RegisterJs2("goonInsert", "$('#BigDiv').remove();openDiv('" + pnlInsert.ClientID + "');", Page);
            lblRolesTitle.Text = "角色新增";
            hidRolesNo.Text = "";
            txtRoleNO.Text = "";
            txtRoleName.Text = "";
            txtMemo.Text = "";
            chkIsProjectRole.Checked = false;
            radioBranch.Enabled = true;
            txtRoleNO.Enabled = true;
            chkInsert.Checked = true;
            txtRoleNO.Focus();
            hidTic.Text = "";
        }
        else
        {
            // Makes the saved role current, so a later grant save applies to it.
            hidRolesNo.Text = txtRoleNO.Text.Trim(); 
            RegisterJs2("clsModifyopenDiv", "$('#BigDiv').remove();SelectLastRole();", Page);
        }
    }
    protected void btnBack_Click(object sender, EventArgs e)
    {
        RegisterJs2("clsModifyopenDiv", "$('#BigDiv').remove();CloseDiv();", Page);
        // Closing the edit panel rebuilds the module list and grid, because the dynamic grid does
        // not survive the postback.
        InitGrant(hidRolesNo.Text.Trim());
    }
    protected void btnCopyClose_Click(object sender, EventArgs e)
    {
        RegisterJs2("clsModifyopenDiv", "$('#BigDiv').remove();CloseDiv();", Page);
    }

    /// <summary>
    /// 树节点选中事件
    /// </summary>
    protected void TVRoles_SelectedNodeChanged(object sender, EventArgs e)
    {
        hidRolesNo.Text = "";
        // BindTree builds three levels: the root "角色" at depth 0, branch nodes at depth 1 and role
        // nodes at depth 2, so only depth 2 names a real role.
        if (TVRoles.SelectedNode.Depth == 2)//树节点为具体一个角色
        {
            if (TVRoles.SelectedNode.ChildNodes != null)
            {
                hidRolesNo.Text = TVRoles.SelectedNode.Value;
            }
            // The parent of a role node is its branch node, whose value is the branch code used
            // when a new role is inserted.
            hidParentRole.Text = TVRoles.SelectedNode.Parent.Value;
            InitGrant(hidRolesNo.Text.Trim());
        }
        else if (TVRoles.SelectedNode.Parent != null)
        {
            // A branch node clicked directly becomes the default branch for a new role, and
            // hidRolesNo stays empty.
            hidParentRole.Text = TVRoles.SelectedNode.Value;
        }
        else
        {
            hidParentRole.Text = "";
            radioBranch.Enabled = true;
        }
        //如果点击的是树形上面节点则无权限表格第一个全选按钮不可用
        cbAll.Checked = false;
        // Select-all only makes sense when a role's grid is loaded, which happens at depth 2
        // alone.
        if (TVRoles.SelectedNode.Depth < 2)
        {
            cbAll.Enabled = false;
        }
        else
        {
            cbAll.Enabled = true;
        }
        RegisterJs2("getsel", "getSel();", Page);

    }

    /// <summary>
    /// 模块选中改变事件
    /// </summary>
    protected void ddlMoudle_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Rebuilds the grid for the current role filtered to the chosen module; the "%%" value
        // added by InitGrant stands for all modules.
        InitRight(hidRolesNo.Text.Trim(), ddlMoudle.SelectedValue);

        cbAll.Checked = false;		//不选择全选按钮
    }

    /// <summary>
    /// 保存权限事件
    /// </summary>
    protected void btnSaves_Click(object sender, EventArgs e)
    {
        //如果为非法操作则返回
        if (string.IsNullOrEmpty(hidRolesNo.Text.Trim()) || ddlMoudle.SelectedItem == null)
        {
            return;
        }

        //取得新权限
        string rightsStr = IDS.Text;
        // IDS and IDSNO hold comma-separated "key_value" entries for granted and revoked items;
        // GetHasRight tags the revoked entries with a leading minus sign.
        string noRightsStr = IDSNO.Text;
        // An empty string splits to a single empty entry, which GetHasRight skips because it has
        // no underscore.
        string[] rights = rightsStr.Split(',');
        string[] norights = noRightsStr.Split(',');

        // Both lists go into the same table, so one menu key can hold granted and revoked values
        // together.
        Hashtable htable = new Hashtable();
        GetHasRight(htable, rights, true);
        GetHasRight(htable, norights, false);

        //说明没有选中权限，初始本单页面
        if (htable.Count < 1)
        {
            // With nothing to save, the grid is redrawn from stored data and the save is skipped.
            InitRight(hidRolesNo.Text.Trim(), ddlMoudle.SelectedValue);
            Alert("没有权限设置！", Page);
            return;
        }

        //设置存储过程中所需要的所有模块权限表
        int result = _objRole.SetRight(htable, hidRolesNo.Text.Trim());
        try
        {
            if (result > 0)
            {
                Alert("权限保存成功！", Page);
                hidIsSave.Text = "";
            }
            else
                Alert("权限保存失败！", Page);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        // The grid is redrawn from the database so it shows what was actually stored.
        InitRight(hidRolesNo.Text.Trim(), ddlMoudle.SelectedValue);
    }

    /// <summary>
    /// 保存权限方法
    /// </summary>
    [AjaxPro.AjaxMethod]
    public string SaveRights(string strRoleId, string strRights, string strNoRights)
    {
        try
        {
            // Returns an object-literal string with single quotes, not strict JSON; the client
            // reads its success and jalvonor fields.
            if (string.IsNullOrEmpty(strRoleId.Trim()))
                return "{success:false,jalvonor:'角色为空!'}";

            //取得新权限
            string[] rights = strRights.Split(',');
            string[] norights = strNoRights.Split(',');

            // Unlike btnSaves_Click, an empty table is not rejected here and is passed on to
            // SetRight.
            Hashtable htable = new Hashtable();
            GetHasRight(htable, rights, true);
            GetHasRight(htable, norights, false);
            //设置存储过程中所需要的所有模块权限表
            int result = _objRole.SetRight(htable, strRoleId);

            // A non-positive result is echoed in jalvonor as the failure text.
            if (result > 0)
                return "{success:true}"; 
            else
                return string.Format("{{success:false,jalvonor:'{0}'}}", result);
        }
        catch (Exception ex)
        {
            // Any exception, including one from a null argument, comes back as success:false
            // carrying the exception message rather than being thrown to the client.
            return string.Format("{{success:false,jalvonor:'{0}'}}", ex.Message);
        }
    }
    /// <summary>
    /// 验证角色ID是否存在
    /// </summary>
    [AjaxPro.AjaxMethod]
    public string IsHaveRole(string strRole)
    {
        // Returns "1" when a role with this id exists, else "0"; client script can use it to check
        // an id before posting.
        DataTable dt = _objRole.SelectRole(strRole);
        if (dt != null && dt.Rows.Count > 0)
            return "1";
        return "0";
    }
  
    #region 自定义方法
    /// <summary>
    /// 绑定树
    /// </summary>
    /// <param name="selNode">默认选中节点的编码</param>
    private void BindTree(string selNode)
    {
        //清空角色树
        TVRoles.Nodes.Clear();
        string branch = "";
        string role_name = "";
        //绑定树
        DataTable dt = _objRole.SelectBranch();
        DataTable dtRole = null;
        bool hassel = true;
        if (dt != null)
        {
            // The root node has an empty value; its children are one node per row that
            // SelectBranch returns.
            TreeNode result = new TreeNode("角色", "");
            result.Expanded = true;
            TreeNode fNode;
            foreach (DataRow dr in dt.Rows)
            {
                //构造一级节点：分支
                fNode = new TreeNode();
                // A row with a blank branch produces no branch node and no roles.
                if (!dr["branch"].ToString().Trim().Equals(""))
                {
                    role_name = dr["branch"].ToString().Trim();
                    // Maps branch codes "1" to "7" to their display names; the node's value keeps
                    // the raw code, which is what roles store as branch.
                    switch (role_name)
                    {
                        case "1":
                            branch = "总部";
                            break;
                        case "2":
                            branch = "区域";
                            break;
                        case "3":
                            branch = "自营店";
                            break;
                        case "4":
                            branch = "加盟店";
                            break;
                        case "5":
                            branch = "商场专柜";
                            break;
                        case "6":
                            branch = "配送中心";
                            break;
                        case "7":
                            branch = "加盟商总部";
                            break;
                        default:
                            break;
                    }
                    fNode.Text = branch;
                    fNode.Value = dr["branch"].ToString().Trim(); ;
                    result.ChildNodes.Add(fNode);

                    // The roles for each branch are loaded in a separate query, one per branch
                    // row.
                    dtRole = _objRole.SelectRoleByBranch(role_name);
                    AddChilNode(fNode, dtRole, hassel, selNode);
                }
                //节点是否展开
                if (selNode == "")
                {
                    fNode.Expanded = true;
                }
                else
                {
                    fNode.Expanded = true;
                }
            }
            result.Selected = hassel ? false : true;
            TVRoles.Nodes.Add(result);

        }
    }
    /// <summary>
    /// 添加对应的子节点
    /// </summary>
    private void AddChilNode(TreeNode fnode, DataTable dt, bool hasSel, string selNode)
    {
        TreeNode cNode;
        // Each role node shows "[id]name" and carries the id as its value, which
        // TVRoles_SelectedNodeChanged copies into hidRolesNo.
        foreach (DataRow dr in dt.Rows)
        {
            cNode = new TreeNode();
            cNode.Text = "[" + dr["role_id"].ToString().Trim() + "]" + dr["role_name"].ToString().Trim();
            cNode.Value = dr["role_id"].ToString().Trim();
            if (dr["branch"].ToString().Trim().Equals(selNode))
            {
                hasSel = true;
            }
            // Project roles, with project_role "1", appear in the tree only in supermarket mode;
            // all other roles always appear.
            if (dr["project_role"].ToString().Trim() == "1")
            {
                if (GVar.IsSupermarketMode)
                {
                    fnode.ChildNodes.Add(cNode);
                }
            }
            else
            {
                fnode.ChildNodes.Add(cNode);
            }

            fnode.Expanded = true;
        }
    }
    /// <summary>
    /// 初始化权限条
    /// </summary>
    private void InitGrant(string roleId)
    {
        //初始化权限选项
        DataTable dt = _objRole.SelectRoleMouduleByRoleId(roleId);
        //过滤掉3代中的微信
        if (dt != null && _operGrant.IsWx3())
        {
            // Only the first row with menu_id W000 is removed; InitRight later drops every
            // W-prefixed row from the grid.
            DataRow[] wxItems = dt.Select("menu_id = 'W000'");
            if (wxItems != null && wxItems.Count() > 0)
            {

                dt.Rows.Remove(wxItems[0]);
            }
        }
        // dt must be non-null here. The synthetic "%%" row at index 0 becomes the "全部" (all
        // modules) option, and its value works as a match-all pattern for the module filter.
        DataRow dr = dt.NewRow();
        dr["menu_id"] = "%%";
        dr["menu_name"] = "全部";
        dt.Rows.InsertAt(dr, 0);
        // Clone copies only the columns, so newDt starts empty and receives just the rows kept by
        // the filter below.
        DataTable newDt = dt.Clone();

        //判断是否项目角色
        bool isProRole = _objRole.isProjectRole(roleId);
        // In supermarket mode, for a project role, a row is dropped only when its name is in
        // lstRoleName and its id is in lstRoleId. For example, 配送/A000 is dropped, while 配送/B000
        // is kept.
        List<string> lstRoleName = new List<string>() { "配送", "批发" };
        List<string> lstRoleId = new List<string>() { "A000", "5000" };
        if (GVar.IsSupermarketMode == true && isProRole == true)
        {
            foreach (DataRow row in dt.Rows)
            {
                string name = row["menu_name"].ToString().Trim();
                string id = row["menu_id"].ToString().Trim();
                if (!lstRoleName.Contains(name) || !lstRoleId.Contains(id))
                {
                    DataRow r = newDt.NewRow();
                    r["menu_id"] = id;
                    r["menu_name"] = name;
                    newDt.Rows.Add(r);
                }
            }
        }
        else
        {
            // Otherwise the list is bound as loaded, "%%" row included.
            newDt = dt;
        }

        ddlMoudle.DataSource = newDt;
        ddlMoudle.DataValueField = "menu_id";
        ddlMoudle.DataTextField = "menu_name";
        // Binding replaces the old items, then the grid is built for whatever value the list holds
        // after binding.
        ddlMoudle.DataBind();
        //初始化表格
        InitRight(roleId, ddlMoudle.SelectedValue);
    }
    /// <summary>
    /// 初始化权限条
    /// </summary>
    private void InitRight(string roleId, string moudle)
    {
        //清空表格
        divRight.Controls.Clear();
        // Both containers are cleared first, because the grid is rebuilt from scratch on each
        // call.
        divHead.Controls.Clear();

        //头部
        divHead.Controls.Add(GetHeadTable());

        // moudle may be "%%" (all modules) or a single module id.
        DataTable dt = _objRole.GetRightByRoleAndMoudle(roleId, moudle);
        if (dt != null)
        {
            //过滤掉3代中的微信
            if (_operGrant.IsWx3())
            {
                // When IsWx3 is true, every row whose menu_id starts with W is removed, not only
                // the W000 module row.
                DataRow[] wxItems = dt.Select("menu_id like 'W%'");
                if (wxItems != null && wxItems.Count() > 0)
                {
                    foreach (DataRow dr in wxItems)
                    {
                        dt.Rows.Remove(dr);
                    }
                }
            }
            // cbAll is enabled whenever data comes back, even when the resulting table has no
            // rows.
            divRight.Controls.Add(GetTable(dt));
            cbAll.Enabled = true;
        }
        else
        {
            // A null result leaves the grid empty apart from its header and disables select-all.
            cbAll.Enabled = false;
        }
    }

    /// <summary>
    /// 获得头表
    /// </summary>
    /// <returns></returns>
    private HtmlTable GetHeadTable()
    {
        // The header sits in its own table inside divHead, separate from the body table in
        // divRight.
        HtmlTable table = new HtmlTable();
        table.Attributes.Add("width", "100%");
        table.Attributes.Add("cellpadding", "0");
        table.Attributes.Add("cellspacing", "0");
        table.Rows.Add(GetHeaderRow());
        return table;
    }

    /// <summary>
    /// 获得头部表头
    /// </summary>
    /// <returns></returns>
    private HtmlTableRow GetHeaderRow()
    {
        // One name column plus nine grant columns, in the same order GetTable uses for grant0 to
        // grant7 and grant9.
        HtmlTableRow row = GetRow(new HtmlTableCell[]{
            GetFirstHeaderTextCell("　功能模块"),GetHeaderTextCell("打开"),
            GetHeaderTextCell("编辑"),GetHeaderTextCell("删除"),
            GetHeaderTextCell("审核"),GetHeaderTextCell("设置"),
            GetHeaderTextCell("打印输出"),GetHeaderTextCell("导出数据"),
            GetHeaderTextCell("改价"), GetHeaderTextCell("模板设置")},"");
        row.Attributes.Add("style", "font-weight:bold");

        return row;
    }
    /// <summary>
    /// 获得头表的单元格
    /// </summary>
    /// <param name="value">值</param>
    /// <returns></returns>
    private HtmlTableCell GetHeaderTextCell(string value)
    {
        // Every header cell shares GetCell's 70-wide centred layout and adds the roleTb class.
        HtmlTableCell cell = GetCell();
        cell.InnerText = value;
        cell.Attributes.Add("class", "roleTb");
        return cell;
    }
    /// <summary>
    /// 获得需要的单元格
    /// </summary>
    /// <returns></returns>
    private HtmlTableCell GetCell()
    {
        // Base cell for the grid; the first-column builders replace align and width with left and
        // 150.
        HtmlTableCell cell = new HtmlTableCell();
        cell.Attributes.Add("width", "70");
        cell.Attributes.Add("align", "center");
        return cell;
    }
    /// <summary>
    /// 获得表格
    /// </summary>
    /// <param name="dt">数据</param>
    /// <returns>表格</returns>
    private HtmlTable GetTable(DataTable dt)
    {
        // An empty or null table yields a bare table with no rows.
        HtmlTable table = new HtmlTable();
        table.Attributes.Add("border", "0px");
        table.Attributes.Add("width", "100%");
        table.Attributes.Add("cellpadding", "0");
        table.Attributes.Add("cellspacing", "0");
        if (dt == null || dt.Rows.Count < 1)
        {
            return table;
        }

        //菜单表
        Dictionary<string, DataRow[]> menuRows = new Dictionary<string, DataRow[]>();

        //模块行,总部
        DataRow[] topRows = dt.Select(" menu_type = 'MODU' ");

        //权限项集,总部+0
        foreach (DataRow r in topRows)
        {
            // Children are matched to their module by the first character of menu_id only, so two
            // modules sharing a first letter would list each other's rows.
            string mId = r["menu_id"].ToString();
            string frist = mId.Substring(0, 1);
            // Three modules take only specific menu types: Gr01 takes REPT, Gs01 takes EDIT and
            // SHEE, and Gy01 takes SALE. Every other module takes all non-MODU rows.
            if (mId == "Gr01")    //报表
            {
                menuRows.Add(mId, dt.Select(" menu_type in('REPT')  and menu_id like '" + frist + "%' "));
            }
            else if (mId == "Gs01")    //系统设置
            {
                menuRows.Add(mId, dt.Select(" menu_type in('EDIT','SHEE')  and menu_id like '" + frist + "%' "));
            }
            else if(mId == "Gy01")
            {
                menuRows.Add(mId, dt.Select(" menu_type in('SALE')  and menu_id like '" + frist + "%' "));
            }
            else
            {
                // Dictionary.Add throws when two MODU rows share a menu_id.
                menuRows.Add(mId, dt.Select(" menu_type<>'MODU' and menu_id like '" + frist + "%'"));
            }
        }

        #region
        // inx counts the modules already rendered, so only the first module's child rows are
        // visible and its arrow image points up.
        int inx = 0;
        //参数库
        foreach (DataRow r in topRows)
        {
            // A module with an empty id gets neither a bar row nor child rows.
            string moudle = r["menu_id"].ToString();
            if (moudle == string.Empty)
            {
                continue;
            }
            // The bar row has a module checkbox, checked when every grantable item is granted.
            // Each column checkbox is checked when all rows of the module hold that grant.
            table.Rows.Add(GetBarRow(new HtmlTableCell[]{
                GetMenuCell(r["menu_name"].ToString(), r["menu_id"].ToString(), SetModuleDefaultCheck(dt, moudle, true)),
                GetBgCheckBoxCell("0", moudle, SetFunctionDefaultCheck(dt, moudle, "0")),
                GetBgCheckBoxCell("1", moudle, SetFunctionDefaultCheck(dt, moudle, "1")),
                GetBgCheckBoxCell("2", moudle, SetFunctionDefaultCheck(dt, moudle, "2")),
                GetBgCheckBoxCell("3", moudle, SetFunctionDefaultCheck(dt, moudle, "3")),
                GetBgCheckBoxCell("4", moudle, SetFunctionDefaultCheck(dt, moudle, "4")),
                GetBgCheckBoxCell("5", moudle, SetFunctionDefaultCheck(dt, moudle, "5")),
                GetBgCheckBoxCell("6", moudle, SetFunctionDefaultCheck(dt, moudle, "6")),
                GetBgCheckBoxCell("7", moudle, SetFunctionDefaultCheck(dt, moudle, "7")),
                GetBgCheckBoxCell("9", moudle, SetFunctionDefaultCheck(dt, moudle, "9"))
                },r["menu_id"].ToString(),inx==0));

            //查看菜单表中是否有菜单
            if (System.Linq.Enumerable.Contains(menuRows.Keys, moudle))
            {
                // Child rows carry gounp "module,menu" so their checkboxes get both groupM and
                // groupI attributes.
                foreach (DataRow row in menuRows[moudle])
                {
                    // Each grant checkbox's rid is menuId plus "_grantN", the same key_value shape
                    // that GetHasRight splits on the underscore.
                    string gounp = moudle + "," + row["menu_id"].ToString();
                    string menuId = row["menu_id"].ToString();
                    table.Rows.Add(GetRow(new HtmlTableCell[]{
                    GetFristCell(row["menu_name"].ToString(), gounp, SetModuleDefaultCheck(dt, menuId, false)),
                    GetCheckBoxCell(row["grant0"].ToString(), gounp, row["g0"].ToString(), menuId + "_grant0"),
                    GetCheckBoxCell(row["grant1"].ToString(), gounp, row["g1"].ToString(), menuId + "_grant1"),
                    GetCheckBoxCell(row["grant2"].ToString(), gounp, row["g2"].ToString(), menuId + "_grant2"),
                    GetCheckBoxCell(row["grant3"].ToString(), gounp, row["g3"].ToString(), menuId + "_grant3"),
                    GetCheckBoxCell(row["grant4"].ToString(), gounp, row["g4"].ToString(), menuId + "_grant4"),
                    GetCheckBoxCell(row["grant5"].ToString(), gounp, row["g5"].ToString(), menuId + "_grant5"),
                    GetCheckBoxCell(row["grant6"].ToString(), gounp, row["g6"].ToString(), menuId + "_grant6"),
                    GetImgCheckBoxCell(row["grant7"].ToString(), gounp, row["g7"].ToString(), menuId + "_grant7"), 
                    GetImgCheckBoxCell(row["grant9"].ToString(), gounp, row["g9"].ToString(), menuId + "_grant9")},
                    moudle, inx == 0 ? true : false));
                }
                // Increments after the first module, so later modules render with hidden child
                // rows and a down arrow.
                inx++;
            }
        }
        #endregion
        return table;
    }

    /// <summary>
    /// 设置模块行的默认选中状态
    /// </summary>
    /// <param name="dt">菜单权限</param>
    /// <param name="menu_id">模块或菜单ID</param>
    /// <param name="isTopModule">是否为模块</param>
    /// <returns>是否选中</returns>
    private bool SetModuleDefaultCheck(DataTable dt, string menu_id, bool isTopModule)
    {
        DataRow[] rows;
        // A module row gathers every row sharing its first letter; a menu row uses only its exact
        // menu_id.
        if (isTopModule)
        {
            string topMenuId = menu_id.Substring(0, 1);
            rows = dt.Select(string.Format(" menu_id like '{0}%'", topMenuId));
        }
        else //一级菜单，菜单和模块其实合并
        {
            rows = dt.Select(" menu_id = '" + menu_id + "'");
        }

        // Starts true and flips on the first grantable but ungranted column. For example, grant1=1
        // with g1=0 clears the box, while grant1=0 with g1=0 does not.
        bool Is_hasgrant = true;
        //如果没有权限
        if (rows != null && rows.Length <= 0)
        {
            return false;
        }
        // Only columns 0 to 6 and 9 are tested here, and both flags are compared as integers
        // through SIString.TryInt.
        foreach (DataRow r in rows)
        {
            //如果菜单可以授权,但是菜单权限为未勾选，模块单选框设置为非全选状态
            if (((SIString.TryInt(r["grant0"].ToString()) == 1) && (SIString.TryInt(r["g0"].ToString()) != 1)) ||
                ((SIString.TryInt(r["grant1"].ToString()) == 1) && (SIString.TryInt(r["g1"].ToString()) != 1)) ||
                ((SIString.TryInt(r["grant2"].ToString()) == 1) && (SIString.TryInt(r["g2"].ToString()) != 1)) ||
                ((SIString.TryInt(r["grant3"].ToString()) == 1) && (SIString.TryInt(r["g3"].ToString()) != 1)) ||
                ((SIString.TryInt(r["grant4"].ToString()) == 1) && (SIString.TryInt(r["g4"].ToString()) != 1)) ||
                ((SIString.TryInt(r["grant5"].ToString()) == 1) && (SIString.TryInt(r["g5"].ToString()) != 1)) ||
                ((SIString.TryInt(r["grant6"].ToString()) == 1) && (SIString.TryInt(r["g6"].ToString()) != 1)) ||
                ((SIString.TryInt(r["grant9"].ToString()) == 1) && (SIString.TryInt(r["g9"].ToString()) != 1)))
            {
                Is_hasgrant = false;
                break;
            }
        }
        return Is_hasgrant;
    }

    /// <summary>
    /// 设置功能行默认选中状态
    /// </summary>
    /// <param name="dt">菜单权限</param>
    /// <param name="topMenuId">模块ID</param>
    /// <param name="grantNum">权限序号</param>
    /// <returns>是否选中</returns>
    private bool SetFunctionDefaultCheck(DataTable dt, string topMenuId, string grantNum)
    {
        // Unlike SetModuleDefaultCheck, this ignores the grantN flags: a row with gN other than 1
        // clears the column box even when that grant cannot be assigned.
        string topMenuIdFirst = topMenuId.Substring(0, 1);
        DataRow[] rows = dt.Select(string.Format(" menu_id like '{0}%'", topMenuIdFirst));

        bool Is_hasgrant = true;
        //如果没有权限
        if (rows != null && rows.Length <= 0)
        {
            return false;
        }
        foreach (DataRow r in rows)
        {
            // grantNum "3" reads column g3; the MODU row itself matches the first-letter filter
            // and is tested too.
            if (SIString.TryInt(r["g" + grantNum].ToString()) != 1)
            {
                Is_hasgrant = false;
                break;
            }
        }
        return Is_hasgrant;
    }

    /// <summary>
    /// 异步查询角色的子模块权限
    /// </summary>
    [AjaxPro.AjaxMethod]
    public string GetChildModules(string roleId, string moudleId)
    {
        // moudleId must be non-empty after trimming, because its first character selects the child
        // rows.
        moudleId = moudleId.Trim();
        string moudleFirst = moudleId.Substring(0, 1);

        DataTable dt = _objRole.GetRightByRoleAndMoudle(roleId, moudleId);
        StringBuilder sb = new StringBuilder();
        sb.Append("[");
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            DataRow dr = dt.Rows[i];
            // Keeps non-MODU rows whose first letter matches the module, the same grouping
            // GetTable applies to ordinary modules.
            if (dt.Rows[i]["menu_type"].ToString().Trim() != "MODU" && dt.Rows[i]["menu_id"].ToString().Trim().Substring(0, 1) == moudleFirst)
            {
                string menuId = dr["menu_id"].ToString().Trim();
                string menuName = dr["menu_name"].ToString().Trim().Replace("&nbsp;", "");
                // Each item becomes a single-quoted literal with a grants array of nine entries
                // (g0 to g7 and g9); "&nbsp;" is stripped from names.
                sb.AppendFormat("{0}row_name:'{1}',menu_name:'{2}',groupM:'{3}',groupI:'{4}',checked:'{5}',grants:["
                      , "{", moudleId, menuName, moudleId, menuId, SetModuleDefaultCheck(dt, menuId, false)? "1" : "0");
                sb.AppendFormat("{0}id:'g0',grant:'{1}',cbId:'{2}',checked:'{3}'{4},", "{", dr["grant0"].ToString().Trim(), menuId + "_grant0", dr["g0"].ToString().Trim(), "}");
                sb.AppendFormat("{0}id:'g1',grant:'{1}',cbId:'{2}',checked:'{3}'{4},", "{", dr["grant1"].ToString().Trim(), menuId + "_grant1", dr["g1"].ToString().Trim(), "}");
                sb.AppendFormat("{0}id:'g2',grant:'{1}',cbId:'{2}',checked:'{3}'{4},", "{", dr["grant2"].ToString().Trim(), menuId + "_grant2", dr["g2"].ToString().Trim(), "}");
                sb.AppendFormat("{0}id:'g3',grant:'{1}',cbId:'{2}',checked:'{3}'{4},", "{", dr["grant3"].ToString().Trim(), menuId + "_grant3", dr["g3"].ToString().Trim(), "}");
                sb.AppendFormat("{0}id:'g4',grant:'{1}',cbId:'{2}',checked:'{3}'{4},", "{", dr["grant4"].ToString().Trim(), menuId + "_grant4", dr["g4"].ToString().Trim(), "}");
                sb.AppendFormat("{0}id:'g5',grant:'{1}',cbId:'{2}',checked:'{3}'{4},", "{", dr["grant5"].ToString().Trim(), menuId + "_grant5", dr["g5"].ToString().Trim(), "}");
                sb.AppendFormat("{0}id:'g6',grant:'{1}',cbId:'{2}',checked:'{3}'{4},", "{", dr["grant6"].ToString().Trim(), menuId + "_grant6", dr["g6"].ToString().Trim(), "}");
                sb.AppendFormat("{0}id:'g7',grant:'{1}',cbId:'{2}',checked:'{3}'{4},", "{", dr["grant7"].ToString().Trim(), menuId + "_grant7", dr["g7"].ToString().Trim(), "}");
                sb.AppendFormat("{0}id:'g9',grant:'{1}',cbId:'{2}',checked:'{3}'{4}", "{", dr["grant9"].ToString().Trim(), menuId + "_grant9", dr["g9"].ToString().Trim(), "}");
                sb.Append("]},");
            }
        }
        // Removes the trailing comma after the last item; with no matches the result is "[]".
        if (sb[sb.Length - 1].ToString().Equals(","))
        {
            sb.Remove(sb.Length - 1, 1);
        }
        sb.Append("]");
        return sb.ToString();
    }
    /// <summary>
    /// 获得一条表单
    /// </summary>
    /// <param name="cells">单元格集</param>
    /// <returns>一条表单</returns>
    private HtmlTableRow GetBarRow(HtmlTableCell[] cells, string menu, bool IsFirstModuRow = false)
    {
        // Builds a module bar row; the last cell gets the fold arrow image.
        HtmlTableRow ret = new HtmlTableRow();
        for (int i = 0; i < cells.Length; i++)
        {
            // The image id "img"+menu lets client script find the arrow for this module.
            if (i == cells.Length - 1)
            {
                Image img = new Image();
                if (IsFirstModuRow) //为模块中第一个菜单的时候面板向上
                {
                    img.ImageUrl = "~/Images/layout_button_ups.jpg";
                }
                else //默认为向下
                {
                    img.ImageUrl = "~/Images/layout_button_downs.jpg";
                }
                
                img.Attributes.Add("onmouseover", "this.style.cursor='pointer'");
                img.Attributes.Add("title", "折叠/展开");
                img.Attributes.Add("id", "img" + menu);
                img.ImageAlign = ImageAlign.Right;
                cells[i].Controls.Add(img);
            }
            ret.Cells.Add(cells[i]);
            // A click on the row calls ShowMoudle with the module id, the same value GetRow puts
            // in each child row's name attribute.
            ret.Attributes.Add("onclick", "ShowMoudle(this,'" + menu + "');");
            ret.Attributes.Add("title", "双击--折叠/展开");
            ret.Attributes.Add("onmouseover", "this.style.cursor='pointer'");
        }
        return ret;
    }
    /// <summary>
    /// 获得菜单单元格
    /// </summary>
    /// <param name="value">值</param>
    /// <param name="gounp">组</param>
    /// <returns>菜单单元格</returns>
    private HtmlTableCell GetMenuCell(string value, string gounp, bool defaultCheck)
    {
        // Module name cell: a layer-1 checkbox wired to CheckMoudle followed by the name text.
        HtmlTableCell cell = GetBgCell();
        cell.Attributes.Add("align", "left");
        cell.Attributes.Add("width", "150");
        //复选box
        HtmlInputCheckBox checkBox = GetCloCheckBox(gounp, 1);
        // Reflects the state SetModuleDefaultCheck computed for the whole module.
        checkBox.Checked = defaultCheck;
        cell.Controls.Add(checkBox);
        //值
        Literal text = new Literal();
        text.Text = value;
        cell.Controls.Add(text);
        return cell;
    }
    /// <summary>
    /// 获得头表的单元格
    /// </summary>
    /// <returns></returns>
    private HtmlTableCell GetBgCell()
    {
        HtmlTableCell cell = GetCell();
        cell.Attributes.Add("class", "roleTb");
        return cell;
    }

    /// <summary>
    /// 获得图标单元格
    /// </summary>
    /// <returns>图标单元格</returns>
    private HtmlImage GetImgCell()
    {
        // Added hidden after image-column checkboxes; it takes up layout space without being
        // visible.
        HtmlImage img = new HtmlImage();
        img.Src = "~/Images/layout_button_ups.jpg";
        img.Style.Add(HtmlTextWriterStyle.Visibility, "hidden");
        return img;
    }


    /// <summary>
    /// Column-level checkbox in a module bar. grantGroup holds the grant index and groupM the
    /// module id, and the grantGroupClick handler reads both.
    /// </summary>
    private HtmlTableCell GetBgCheckBoxCell(string grantId, string groupM, bool defaultCheck)
    {
        HtmlTableCell cell = GetBgCell();
        cell.Attributes.Add("class", "roleTb");
        HtmlInputCheckBox checkBox = new HtmlInputCheckBox();
        checkBox.Checked = defaultCheck;
        // grantId is the column number "0" to "7" or "9", matching the gN suffixes.
        checkBox.Attributes.Add("grantGroup", grantId);
        checkBox.Attributes.Add("groupM", groupM);
        checkBox.Attributes.Add("onclick", "grantGroupClick(this)");
        cell.Controls.Add(checkBox);
        return cell;
    }

    /// <summary>
    /// 获得第一行头表单元格
    /// </summary>
    /// <param name="value">值</param>
    /// <returns>第一行头表单元格</returns>
    private HtmlTableCell GetFirstHeaderTextCell(string value)
    {
        // Left-aligned, 150-wide header cell for the module/menu name column.
        HtmlTableCell cell = GetCell();
        cell.Attributes.Add("align", "left");
        cell.Attributes.Add("width", "150");
        cell.InnerText = value;
        cell.Attributes.Add("class", "roleTb");
        return cell;
    }
    /// <summary>
    /// 获得行
    /// </summary>
    /// <param name="cells">列集</param>
    /// <returns>行</returns>
    private HtmlTableRow GetRow(HtmlTableCell[] cells, string name, bool isVisible = true)
    {
        // Groups cells into a row and tags it with a name.
        HtmlTableRow ret = new HtmlTableRow();
        foreach (HtmlTableCell cell in cells)
        {
            ret.Cells.Add(cell);
        }
        // Child rows share their module id as the name attribute, which ties them to their bar
        // row.
        ret.Attributes.Add("name", name);
        // Hidden rows are emitted with display:none and are not left out of the table.
        if (!isVisible)
        {
            ret.Attributes.Add("style", "display:none;");
        }
        return ret;
    }
    /// <summary>
    /// 获得第一行单元格
    /// </summary>
    /// <param name="value">值</param>
    /// <returns>第一行单元格</returns>
    private HtmlTableCell GetFristCell(string value, string gounp, bool defaultCheck)
    {
        // Menu name cell for a child row.
        HtmlTableCell cell = GetCell();
        cell.Attributes.Add("align", "left");
        cell.Attributes.Add("width", "150");
        // Eight non-breaking spaces indent the menu row under its module; the controls added below
        // follow them.
        cell.InnerHtml = "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;";
        // Layer 2 wires the checkbox to CheckItems, unlike the module's CheckMoudle.
        HtmlInputCheckBox checkBox = GetCloCheckBox(gounp, 2);
        checkBox.Checked = defaultCheck;
        cell.Controls.Add(checkBox);
        Literal text = new Literal();
        text.Text = value;
        cell.Controls.Add(text);
        return cell;
    }
    /// <summary>
    /// 获得单元格
    /// </summary>
    /// <param name="grant">是否允许分配</param>
    /// <param name="grounp">组</param>
    /// <param name="right">权限</param>
    /// <param name="cbId">每个按钮唯一ID</param>
    /// <returns>单元格</returns>
    private HtmlTableCell GetCheckBoxCell(string grant, string grounp, string right, string cbId)
    {
        // Cell for one grant of one menu.
        HtmlTableCell cell = GetCell();
        // Only grant "1" gets a real checkbox; any other value shows a disabled-checkbox image,
        // which is not an input.
        if (grant == "1")
        {
            cell.Controls.Add(GetCheckBox(grant, grounp, right, cbId));
        }
        else
        {
            cell.Controls.Add(GetDisableCb());
        }
        return cell;
    }
    /// <summary>
    /// 获得带图标的单元格
    /// </summary>
    /// <param name="grant">是否允许分配</param>
    /// <param name="grounp">组</param>
    /// <param name="right">权限</param>
    /// <param name="cbId">每个按钮唯一ID</param>
    /// <returns>带图标的单元格</returns>
    private HtmlTableCell GetImgCheckBoxCell(string grant, string grounp, string right, string cbId)
    {

        // Same as GetCheckBoxCell, plus the hidden image from GetImgCell; used for columns 7 and
        // 9.
        HtmlTableCell cell = GetCell();
        if (grant == "1")
        {
            cell.Controls.Add(GetCheckBox(grant, grounp, right, cbId));
        }
        else
        {
            cell.Controls.Add(GetDisableCb());
        }
        // The hidden image is appended whether or not the grant is assignable.
        cell.Controls.Add(GetImgCell());
        return cell;
    }
    /// <summary>
    /// 获得彩层复选box
    /// </summary>
    /// <param name="grounp">组</param>
    /// <returns>复选box</returns>
    private HtmlInputCheckBox GetCloCheckBox(string grounp, int layer)
    {
        // Adds the layer's click handler on top of the group attributes.
        HtmlInputCheckBox checkBox = GetCheckBox(grounp);
        if (layer == 1)
        {
            checkBox.Attributes.Add("onclick", "CheckMoudle(this)");
        }
        else if (layer == 2)
        {
            checkBox.Attributes.Add("onclick", "CheckItems(this)");
        }
        return checkBox;
    }
    /// <summary>
    /// 获得复选box
    /// </summary>
    /// <param name="grounp">组</param>
    /// <returns>复选box</returns>
    private HtmlInputCheckBox GetCheckBox(string grounp)
    {
        HtmlInputCheckBox checkBox = new HtmlInputCheckBox();
        // "M" sets only groupM; "M,I" sets groupM and groupI; any other number of parts sets
        // neither.
        string[] strs = grounp.Split(',');
        if (strs.Length == 1)
        {
            checkBox.Attributes.Add("groupM", strs[0].ToString());
        }
        else if (strs.Length == 2)
        {
            checkBox.Attributes.Add("groupM", strs[0].ToString());
            checkBox.Attributes.Add("groupI", strs[1].ToString());
        }
        return checkBox;
    }
    /// <summary>
    /// 获得禁用checkbox
    /// </summary>
    /// <returns></returns>
    private Image GetDisableCb()
    {
        // A static image shown where a grant cannot be assigned.
        Image img = new Image();
        img.ImageUrl = "~/Images/sys_discheckbox.bmp";
        return img;
    }
    /// <summary>
    /// 获得复选box
    /// </summary>
    /// <param name="grant">是否允许分配</param>
    /// <param name="grounp">组</param>
    /// <param name="right">权限</param>
    /// <param name="cbId">每个按钮唯一ID</param>
    /// <returns>复选box</returns>
    private HtmlInputCheckBox GetCheckBox(string grant, string grounp, string right, string cbId)
    {
        // Grant checkbox carrying the group attributes from GetCheckBox(grounp).
        HtmlInputCheckBox checkBox = GetCheckBox(grounp);
        //"{99201_grant0}";
        checkBox.Attributes.Add("rid", cbId);
        // rid is the item's key; the checkOpen handler's return value decides whether the click
        // takes effect.
        checkBox.Attributes.Add("onclick", "return checkOpen(this);");
        if (!grant.Trim().Equals("1"))
        {
            checkBox.Attributes.Add("disabled", "true");
        }
        // The checked attribute is added only when the stored right is "1".
        if (right.Trim().Equals("1"))
        {
            checkBox.Attributes.Add("checked", "ture");
        }
        return checkBox;
    }
    /// <summary>
    /// 获得权限集
    /// </summary>
    /// <param name="htable">权限集对象</param>
    /// <param name="rights">权限串</param>
    /// <param name="flag">权限标识</param>
    /// <returns>权限集对象</returns>
    private Hashtable GetHasRight(Hashtable htable, string[] rights, bool flag)
    {
        // Folds "key_value" entries into htable, keyed by the part before the underscore.
        foreach (string s in rights)
        {
            // Entries without exactly one underscore, empty ones included, are skipped.
            string[] strs = s.Split('_');
            if (strs.Length == 2)
            {
                // Revoked entries are prefixed with "-" so that SetRight can tell them apart from
                // granted ones.
                if (!flag)
                {
                    strs[1] = "-" + strs[1];
                }
                // Values for a repeated key are joined with commas. For example, rights
                // "M1_grant0" and "M1_grant2" plus norights "M1_grant1" give M1 =
                // "grant0,grant2,-grant1".
                if (htable[strs[0]] == null)
                {
                    htable.Add(strs[0], strs[1]);
                }
                else
                {
                    htable[strs[0]] = htable[strs[0]].ToString() + "," + strs[1];
                }
            }
        }
        return htable;
    }
    #endregion

    //绑定复制界面权限配置信息
    public void RoleGrantBind()
    {
        // Lists the candidate source roles for a grant copy from the current role's branch, which
        // feeds the gvRoleGrant grid.
        string branch = _objRole.SelectBranchByRoleId(hidRolesNo.Text.Trim());
        DataTable dt = _objRole.SelectRole1(this.hidRolesNo.Text.Trim(), branch);
        gvRoleGrant.DataSource = dt;
        gvRoleGrant.DataBind();
    }
}
