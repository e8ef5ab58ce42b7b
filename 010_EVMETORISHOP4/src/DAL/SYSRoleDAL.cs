/*
 * Reads and maintains roles, the menu grant rows of each role, and role assignment counts. Reads
 * return DataTables or counts from DbHelperSQL. Single statements run directly. Delete, CopyGrants
 * and SetRight instead build lists of SQL-and-parameter pairs with the private Command helper and
 * pass them to ExecuteSqlTran, so all of their steps commit or roll back together. Insert,
 * CopyGrants and Update share InsertSql and RoleParameters, which keeps the five role columns in
 * one place. The grant columns named in the statements here are grant0 to grant7 and grant9.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 角色（t_sys_role、t_sys_oper_roles）
    /// </summary>
    public class SYSRoleDAL
    {
        /// <summary>
        /// 操作员拥有的项目角色（t_sys_role.project_role = 1）个数
        /// </summary>
        public int GetProjectRoleCount(string operId)
        {
            // Counts joined assignment rows, not distinct roles.
            object obj = DbHelperSQL.GetSingle("select count(1) from t_sys_oper_roles r inner join t_sys_role s on s.role_id = r.role_id " +
                "where r.oper_id = @oper_id and s.project_role = 1", new SqlParameter("@oper_id", operId));
            // A null scalar from GetSingle becomes 0; any other value is converted to int.
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// Ends in a space so that the where or order by clause each query appends follows it
        /// directly.
        /// </summary>
        private const string RoleColumns = "select role_id, role_name, branch, memo, project_role from t_sys_role ";

        /// <summary>
        /// 全部角色：role_id、role_name、branch、memo、project_role，按编码
        /// </summary>
        public DataTable GetList()
        {
            return DbHelperSQL.Query(RoleColumns + "order by role_id");
        }

        /// <summary>
        /// 一个角色（列同 GetList）
        /// </summary>
        public DataTable GetRole(string roleId)
        {
            return DbHelperSQL.Query(RoleColumns + "where role_id = @role_id", new SqlParameter("@role_id", roleId ?? ""));
        }

        /// <summary>
        /// 一种机构类型的角色（列同 GetList）
        /// </summary>
        public DataTable GetListByBranch(string branch)
        {
            // A role with a null branch is treated as branch type '1', so passing "1" also returns
            // roles that have no branch set. GetBranches reports such roles as '1' in the same
            // way.
            return DbHelperSQL.Query(RoleColumns + "where isnull(branch, '1') = @branch order by role_id", new SqlParameter("@branch", branch ?? ""));
        }

        /// <summary>
        /// 同一机构类型下除 roleId 外的角色（列同 GetList）
        /// </summary>
        public DataTable GetOthers(string roleId, string branch)
        {
            return DbHelperSQL.Query(RoleColumns + "where isnull(branch, '1') = @branch and role_id <> @role_id order by role_id",
                new SqlParameter("@branch", branch ?? ""), new SqlParameter("@role_id", roleId ?? ""));
        }

        /// <summary>
        /// 角色所用的机构类型：branch，按类型排序
        /// </summary>
        public DataTable GetBranches()
        {
            // isnull runs before distinct, so null branches and '1' merge into a single entry.
            return DbHelperSQL.Query("select distinct isnull(branch, '1') as branch from t_sys_role order by branch");
        }

        /// <summary>
        /// 名称为 roleName 的角色个数
        /// </summary>
        public int CountByName(string roleName)
        {
            object obj = DbHelperSQL.GetSingle("select count(1) from t_sys_role where role_name = @role_name", new SqlParameter("@role_name", roleName ?? ""));
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 分配了该角色的操作员个数
        /// </summary>
        public int CountOperators(string roleId)
        {
            object obj = DbHelperSQL.GetSingle("select count(1) from t_sys_oper_roles where role_id = @role_id", new SqlParameter("@role_id", roleId ?? ""));
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 新增角色
        /// </summary>
        public int Insert(MODEL.t_sys_role role)
        {
            // Null text fields of the model are sent as empty strings (see RoleParameters).
            return DbHelperSQL.ExecuteSql(InsertSql, RoleParameters(role));
        }

        /// <summary>
        /// 修改角色的名称、机构类型、备注、项目角色
        /// </summary>
        public int Update(MODEL.t_sys_role role)
        {
            // role_id is used only in the where clause, so this cannot change a role's key. A
            // role_id that matches no row updates nothing and returns 0.
            return DbHelperSQL.ExecuteSql("update t_sys_role set role_name = @role_name, branch = @branch, memo = @memo, project_role = @project_role where role_id = @role_id",
                RoleParameters(role));
        }

        /// <summary>
        /// 删除角色及其菜单权限，返回删除的行数
        /// </summary>
        public int Delete(string roleId)
        {
            // Grants are deleted before the role, and both deletes run in one transaction. If the
            // second delete fails, the grants are restored as well.
            return DbHelperSQL.ExecuteSqlTran(new List<KeyValuePair<string, SqlParameter[]>> {
                Command("delete from t_sys_role_grant where role_id = @role_id", new SqlParameter("@role_id", roleId)),
                Command("delete from t_sys_role where role_id = @role_id", new SqlParameter("@role_id", roleId)) });
        }

        /// <summary>
        /// 角色的菜单权限行（t_sys_role_grant）
        /// </summary>
        public DataTable GetGrants(string roleId)
        {
            return DbHelperSQL.Query("select role_id, menu_id, grant0, grant1, grant2, grant3, grant4, grant5, grant6, grant7, grant9 from t_sys_role_grant " +
                "where role_id = @role_id order by menu_id", new SqlParameter("@role_id", roleId ?? ""));
        }

        /// <summary>
        /// 以角色 srcRoleId 的菜单权限替换角色 roleId 的菜单权限；newRole 不为 null 时先新增该角色（一个事务）
        /// </summary>
        public int CopyGrants(MODEL.t_sys_role newRole, string srcRoleId, string roleId)
        {
            List<KeyValuePair<string, SqlParameter[]>> commands = new List<KeyValuePair<string, SqlParameter[]>>();
            // The new role is inserted first, inside the same transaction. A failure while copying
            // grants therefore also undoes the new role.
            if (newRole != null)
            {
                commands.Add(Command(InsertSql, RoleParameters(newRole)));
            }
            // The target's existing grants are cleared first, so the copy replaces them rather
            // than merging. If srcRoleId equals roleId, this delete runs first and the
            // insert-select that follows finds no source rows.
            commands.Add(Command("delete from t_sys_role_grant where role_id = @role_id", new SqlParameter("@role_id", roleId)));
            // New flow_id values continue from the table's current maximum. With max 120 and three
            // source menus, ordered by menu_id, the copies get 121, 122 and 123. On an empty
            // table, isnull gives 0 and numbering starts at 1.
            commands.Add(Command("insert into t_sys_role_grant (flow_id, role_id, menu_id, grant0, grant1, grant2, grant3, grant4, grant5, grant6, grant7, grant9) " +
                "select (select isnull(max(flow_id), 0) from t_sys_role_grant) + row_number() over (order by menu_id), @role_id, menu_id, " +
                "grant0, grant1, grant2, grant3, grant4, grant5, grant6, grant7, grant9 from t_sys_role_grant where role_id = @src_role_id",
                new SqlParameter("@role_id", roleId), new SqlParameter("@src_role_id", srcRoleId)));
            return DbHelperSQL.ExecuteSqlTran(commands);
        }

        /// <summary>
        /// 设置角色的菜单权限：每个菜单号对应要设置的权限列（grant0…grant9），列名前有 "-" 的置 0，其余置 1；
        /// 角色在该菜单上还没有权限行时先新增一行（全为 0）。一个事务，返回设置的菜单数
        /// </summary>
        public int SetRight(string roleId, IDictionary<string, List<string>> rights)
        {
            List<KeyValuePair<string, SqlParameter[]>> commands = new List<KeyValuePair<string, SqlParameter[]>>();
            foreach (KeyValuePair<string, List<string>> menu in rights)
            {
                List<string> sets = new List<string>();
                foreach (string grant in menu.Value)
                {
                    // A leading "-" means "clear this right". TrimStart removes every leading
                    // dash, so "--grant3" also names grant3.
                    string column = grant.TrimStart('-');
                    // Only "grant" followed by a single digit is accepted as a column name. Any
                    // other text is skipped and never reaches the concatenated update.
                    if (System.Text.RegularExpressions.Regex.IsMatch(column, "^grant[0-9]$"))
                    {
                        // Example: the list ["grant0", "-grant2"] yields the assignments "grant0 =
                        // '1'" and "grant2 = '0'". Values are written as quoted characters.
                        sets.Add(column + " = '" + (grant.StartsWith("-") ? "0" : "1") + "'");
                    }
                }
                // A menu with no accepted names adds no commands, so it is neither created nor
                // counted.
                if (sets.Count == 0)
                {
                    continue;
                }
                // This insert creates an all-'0' row only when the role has none for this menu, so
                // the update that follows always has a row to change. flow_id is max+1, read when
                // the statement runs.
                commands.Add(Command("insert into t_sys_role_grant (flow_id, role_id, menu_id, grant0, grant1, grant2, grant3, grant4, grant5, grant6, grant7, grant9) " +
                    "select (select isnull(max(flow_id), 0) + 1 from t_sys_role_grant), @role_id, @menu_id, '0', '0', '0', '0', '0', '0', '0', '0', '0' " +
                    "where not exists (select 1 from t_sys_role_grant where role_id = @role_id and menu_id = @menu_id)",
                    new SqlParameter("@role_id", roleId), new SqlParameter("@menu_id", menu.Key)));
                commands.Add(Command("update t_sys_role_grant set " + string.Join(", ", sets) + " where role_id = @role_id and menu_id = @menu_id",
                    new SqlParameter("@role_id", roleId), new SqlParameter("@menu_id", menu.Key)));
            }
            // Empty input, or input with no accepted names, returns 0 without opening a
            // transaction.
            if (commands.Count == 0)
            {
                return 0;
            }
            DbHelperSQL.ExecuteSqlTran(commands);
            // Each menu that was set added exactly two commands (insert-if-missing and update).
            // Half the count is therefore the number of menus: 6 commands mean 3 menus. The result
            // of ExecuteSqlTran is not used.
            return commands.Count / 2;
        }

        /// <summary>
        /// 模块（menu_type 为 MODU 的菜单）：menu_id、menu_name
        /// </summary>
        public DataTable GetModules()
        {
            return DbHelperSQL.Query("select menu_id, menu_name from t_sys_menu where menu_type = 'MODU' order by menu_id");
        }

        /// <summary>
        /// 角色在一个模块（或 "%%" 全部模块）上的菜单权限：menu_id、menu_name、menu_type；grant0…grant9 该项权限能否分配
        /// （菜单为 1，模块行为 0）；g0…g9 角色是否已有该项权限（没有权限行为 0）。模块由菜单号的第一个字符区分，按菜单号排序
        /// </summary>
        public DataTable GetRights(string roleId, string moudle)
        {
            string grants = "", granted = "";
            // Builds two column lists over grant numbers 0–7 and 9. grantN says whether the right
            // can be assigned: '0' on MODU rows, '1' otherwise. gN is the role's current value, or
            // '0' where the left join finds no grant row.
            foreach (string n in new string[] { "0", "1", "2", "3", "4", "5", "6", "7", "9" })
            {
                grants += ", case when m.menu_type = 'MODU' then '0' else '1' end as grant" + n;
                granted += ", isnull(g.grant" + n + ", '0') as g" + n;
            }
            // "%%", blank or null selects every menu. Otherwise only the first character is kept,
            // so "2301" becomes the pattern "2%".
            string pattern = (moudle ?? "").Trim() == "%%" || (moudle ?? "").Trim() == "" ? "%" : moudle.Trim().Substring(0, 1) + "%";
            // The left join keeps menus for which the role has no grant row, so every menu
            // matching the pattern is listed.
            return DbHelperSQL.Query("select m.menu_id, m.menu_name, m.menu_type" + grants + granted + " from t_sys_menu m " +
                "left join t_sys_role_grant g on g.role_id = @role_id and g.menu_id = m.menu_id where m.menu_id like @pattern order by m.menu_id",
                new SqlParameter("@role_id", roleId ?? ""), new SqlParameter("@pattern", pattern));
        }

        /// <summary>
        /// Shared by Insert and CopyGrants, so both write the same five columns with the same
        /// parameter names.
        /// </summary>
        private const string InsertSql = "insert into t_sys_role (role_id, role_name, branch, memo, project_role) values (@role_id, @role_name, @branch, @memo, @project_role)";

        /// <summary>
        /// Null strings become empty strings, and project_role is passed as the model holds it.
        /// Update reuses these parameters, matching them by name.
        /// </summary>
        private static SqlParameter[] RoleParameters(MODEL.t_sys_role role)
        {
            return new SqlParameter[] { new SqlParameter("@role_id", role.role_id ?? ""), new SqlParameter("@role_name", role.role_name ?? ""),
                new SqlParameter("@branch", role.branch ?? ""), new SqlParameter("@memo", role.memo ?? ""), new SqlParameter("@project_role", role.project_role) };
        }

        /// <summary>
        /// Pairs a statement with its parameters in the form ExecuteSqlTran takes.
        /// </summary>
        private static KeyValuePair<string, SqlParameter[]> Command(string sql, params SqlParameter[] parameters)
        {
            return new KeyValuePair<string, SqlParameter[]>(sql, parameters);
        }
    }
}
