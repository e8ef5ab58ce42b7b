/*
 * Business layer for roles. Lookups and edits pass to the role DAL, while this class derives
 * values from role rows and assembles the pre-save check for an operator. SelectBranchByRoleId
 * underlies SelectBranchByRoleId1 and SaveOperaterCheck; it maps a missing role to "" and a role
 * with no branch type to "1". SetRight reshapes a Hashtable of menu rights into a dictionary of
 * lists for the DAL. SaveOperaterCheck runs its checks in a fixed order and reports only the first
 * failure, using the operator, branch and area business objects.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 角色
    /// </summary>
    public class SYSRoleBll
    {
        /// <summary>
        /// DAL instance shared by every member of this class.
        /// </summary>
        private readonly SYSRoleDAL _dal = new SYSRoleDAL();

        /// <summary>
        /// 操作员是否拥有项目角色
        /// </summary>
        public bool isProjectRoleByOper(string operId)
        {
            // A null or empty id returns false without a database call.
            return !string.IsNullOrEmpty(operId) && _dal.GetProjectRoleCount(operId) > 0;
        }

        /// <summary>
        /// 角色是否存在
        /// </summary>
        public bool Exists(string roleId)
        {
            // Existence is judged from the same role query that SelectRole(roleId) returns.
            return _dal.GetRole(roleId).Rows.Count > 0;
        }

        /// <summary>
        /// 全部角色：role_id、role_name、branch、memo、project_role
        /// </summary>
        public DataTable SelectRole()
        {
            return _dal.GetList();
        }

        /// <summary>
        /// 一个角色（列同 SelectRole()，没有时无行）
        /// </summary>
        public DataTable SelectRole(string roleId)
        {
            return _dal.GetRole(roleId);
        }

        /// <summary>
        /// 同一机构类型下除 roleId 外的角色（复制权限时选择来源角色）
        /// </summary>
        public DataTable SelectRole1(string roleId, string branch)
        {
            return _dal.GetOthers(roleId, branch);
        }

        /// <summary>
        /// 角色是否为项目角色（project_role = 1）
        /// </summary>
        public bool isProjectRole(string roleId)
        {
            DataTable dt = _dal.GetRole(roleId);
            // A missing role gives false. project_role is compared as trimmed text, so only "1"
            // counts.
            return dt.Rows.Count > 0 && dt.Rows[0]["project_role"].ToString().Trim() == "1";
        }

        /// <summary>
        /// 角色的机构类型（没有机构类型的为总部 "1"），角色不存在时为空串
        /// </summary>
        public string SelectBranchByRoleId(string roleId)
        {
            DataTable dt = _dal.GetRole(roleId);
            if (dt.Rows.Count == 0)
            {
                return "";
            }
            string branch = dt.Rows[0]["branch"].ToString().Trim();
            // Example: branch "" gives "1" and branch "2" gives "2". The empty string is kept to
            // mean a missing role.
            return branch == "" ? "1" : branch;
        }

        /// <summary>
        /// 角色的机构类型，一行一列 branch；角色不存在时为 null
        /// </summary>
        public DataTable SelectBranchByRoleId1(string roleId)
        {
            string branch = SelectBranchByRoleId(roleId);
            // An empty string can only mean a missing role, because SelectBranchByRoleId maps an
            // empty branch to "1".
            if (branch == "")
            {
                return null;
            }
            DataTable dt = new DataTable();
            dt.Columns.Add("branch");
            dt.Rows.Add(branch);
            return dt;
        }

        /// <summary>
        /// 角色所用的机构类型：branch
        /// </summary>
        public DataTable SelectBranch()
        {
            return _dal.GetBranches();
        }

        /// <summary>
        /// 一种机构类型的角色（列同 SelectRole()）
        /// </summary>
        public DataTable SelectRoleByBranch(string branch)
        {
            return _dal.GetListByBranch(branch);
        }

        /// <summary>
        /// 角色是否已分配给操作员
        /// </summary>
        public bool ExistsRoleByRoleId(string roleId)
        {
            return _dal.CountOperators(roleId) > 0;
        }

        /// <summary>
        /// 是否已有该名称的角色
        /// </summary>
        public bool ExistRoleName(string roleName)
        {
            return _dal.CountByName(roleName) > 0;
        }

        /// <summary>
        /// 删除角色及其菜单权限，返回删除的行数
        /// </summary>
        public int DelectRightByRole(string roleId)
        {
            return _dal.Delete(roleId);
        }

        /// <summary>
        /// 新增角色，返回新增的行数
        /// </summary>
        public int InsertRole(t_sys_role role)
        {
            return _dal.Insert(role);
        }

        /// <summary>
        /// 修改角色，返回修改的行数
        /// </summary>
        public int Update(t_sys_role role)
        {
            return _dal.Update(role);
        }

        /// <summary>
        /// 角色的菜单权限行；没有权限时为 null
        /// </summary>
        public DataTable SelectGrantRightByRoleId(string roleId)
        {
            DataTable dt = _dal.GetGrants(roleId);
            // Callers must check for null rather than for an empty table.
            return dt.Rows.Count == 0 ? null : dt;
        }

        /// <summary>
        /// 以角色 srcRoleId 的菜单权限替换角色 roleId 的菜单权限
        /// </summary>
        public bool CopyGrantRight(string srcRoleId, string roleId)
        {
            // Passes null where InsetCopyGrantRight passes the new role model. The DAL's return
            // value is discarded, so this always returns true.
            _dal.CopyGrants(null, srcRoleId, roleId);
            return true;
        }

        /// <summary>
        /// 复制新增：新增角色 role（编码 newRoleId），菜单权限取自角色 srcRoleId
        /// </summary>
        public bool InsetCopyGrantRight(t_sys_role role, string srcRoleId, string newRoleId)
        {
            // True only if the DAL reports at least one affected row.
            return _dal.CopyGrants(role, srcRoleId, newRoleId) > 0;
        }

        /// <summary>
        /// 设置角色的菜单权限：键为菜单号，值为以逗号分隔的权限列（grant0…grant9，前有 "-" 的为取消），返回设置的菜单数
        /// </summary>
        public int SetRight(Hashtable rights, string roleId)
        {
            Dictionary<string, List<string>> menus = new Dictionary<string, List<string>>();
            foreach (DictionaryEntry entry in rights)
            {
                // Example: key " 0101 " with value "grant0,-grant1" becomes 0101 → [grant0,
                // -grant1]. A key that repeats after trimming overwrites the earlier entry. Values
                // are not trimmed, so spaces around commas stay in the names.
                menus[entry.Key.ToString().Trim()] = new List<string>(entry.Value.ToString().Split(','));
            }
            return _dal.SetRight(roleId, menus);
        }

        /// <summary>
        /// 可分配权限的模块：menu_id、menu_name
        /// </summary>
        public DataTable SelectRoleMouduleByRoleId(string roleId)
        {
            // roleId is not used; every role gets the same module list.
            return _dal.GetModules();
        }

        /// <summary>
        /// 角色在模块 moudle（"%%" 为全部）上的菜单权限，列见 SYSRoleDAL.GetRights
        /// </summary>
        public DataTable GetRightByRoleAndMoudle(string roleId, string moudle)
        {
            return _dal.GetRights(roleId, moudle);
        }

        /// <summary>
        /// 保存操作员前的检查，返回一行：错误码（空为通过；0 角色、1 区域、2 机构、3 列设置来源操作员、5 操作员编码）、提示、角色的机构类型
        /// </summary>
        public DataTable SaveOperaterCheck(SaveCheckParams param)
        {
            DataTable result = new DataTable();
            result.Columns.Add("err_code");
            result.Columns.Add("err_message");
            result.Columns.Add("role_branch");
            // The role lookup runs first because its branch type is both checked and returned in
            // the role_branch column.
            string branch = SelectBranchByRoleId(param.role_id);
            // Created once so that checks 3 and 5 can both use it.
            SYSOperatorBll operBll = new SYSOperatorBll();
            // The checks run in order and stop at the first failure, so a missing role hides every
            // later problem.
            if (branch == "")
            {
                result.Rows.Add("0", "角色不存在，请重新选择！", "");
            }
            else if (branch == "2" && !AreaExists(param.branch_clsno))
            {
                result.Rows.Add("1", "区域不存在，请重新选择！", branch);
            }
            else if (!new BDBranchInfoBll().BranchExist(param.branch_no))
            {
                result.Rows.Add("2", "机构不存在，请重新选择！", branch);
            }
            else if (param.srcOperId == "1" && operBll.SelectOperatorById(param.oper_id).Rows.Count == 0)
            {
                result.Rows.Add("3", "列设置来源操作员不存在，请重新选择！", branch);
            }
            else if (param.currOper == "ADD" && operBll.SelectOperatorById(param.new_oper_id).Rows.Count > 0)
            {
                result.Rows.Add("5", "操作员编码已存在，请重新输入！", branch);
            }
            else
            {
                // An empty err_code means every check passed. The table always has exactly one
                // row.
                result.Rows.Add("", "", branch);
            }
            return result;
        }

        /// <summary>
        /// Scans every area row from BDBranchAreaBll and compares trimmed codes; a null areaNo only
        /// matches an empty code.
        /// </summary>
        private static bool AreaExists(string areaNo)
        {
            foreach (DataRow row in new BDBranchAreaBll().Select().Rows)
            {
                if (row["branch_clsno"].ToString().Trim() == (areaNo ?? "").Trim())
                {
                    return true;
                }
            }
            return false;
        }
    }
}
