/*
 * Runs read-only lookups over menus in t_sys_menu and menu groups in t_sys_menu_sub. Groups and
 * menus are linked by code prefix: a group's sub_id starts with a module character, and its menus'
 * menu_id values start with the sub_id. Each prefix query builds its LIKE pattern from the trimmed
 * prefix plus "%".
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 菜单（t_sys_menu）与模块下的菜单分组（t_sys_menu_sub：分组的菜单是菜单号以 sub_id 开头的菜单）
    /// </summary>
    public class SYSMenuDAL
    {
        /// <summary>
        /// 分组号以 moduleChar 开头的分组：sub_id、sub_name
        /// </summary>
        public DataTable GetSubMenu(string moduleChar)
        {
            // Example: moduleChar " B " becomes "B%" and returns every group whose id starts with
            // B; a null or empty value matches every group.
            return DbHelperSQL.Query("select sub_id, sub_name from t_sys_menu_sub where sub_id like @module order by sub_id",
                new SqlParameter("@module", (moduleChar ?? "").Trim() + "%"));
        }

        /// <summary>
        /// 分组下操作员能打开的菜单（不含模块行）：menu_id、menu_name；操作员 1001 为全部
        /// </summary>
        public DataTable GetModuMenu(string operId, string subId)
        {
            // Rows of type MODU are excluded. Operator '1001' sees every menu of the group; any
            // other operator needs at least one role with grant0 = '1' on that menu.
            return DbHelperSQL.Query("select m.menu_id, m.menu_name from t_sys_menu m where m.menu_id like @sub_id and isnull(m.menu_type, '') <> 'MODU' " +
                "and (@oper_id = '1001' or exists (select 1 from t_sys_role_grant g inner join t_sys_oper_roles r on r.role_id = g.role_id " +
                "where r.oper_id = @oper_id and g.menu_id = m.menu_id and g.grant0 = '1')) order by m.menu_id",
                new SqlParameter("@sub_id", (subId ?? "").Trim() + "%"), new SqlParameter("@oper_id", (operId ?? "").Trim()));
        }

        /// <summary>
        /// 列表中的菜单（报表菜单号，逗号分隔，可带引号）：menu_id、menu_name
        /// </summary>
        public DataTable GetMenus(string menuIds)
        {
            List<string> codes = DALCodeList.Parse(menuIds);
            if (codes == null)
            {
                // When Parse returns null, the query still returns a table with menu_id and
                // menu_name columns but no rows, so callers can bind it like a normal result.
                return DbHelperSQL.Query("select menu_id, menu_name from t_sys_menu where 1 = 0");
            }
            List<SqlParameter> parameters = new List<SqlParameter>();
            string names = DALCodeList.InList(codes, "menu", parameters);
            return DbHelperSQL.Query("select menu_id, menu_name from t_sys_menu where menu_id in (" + names + ") order by menu_id", parameters.ToArray());
        }

        /// <summary>
        /// 菜单行数（0 或 1）
        /// </summary>
        public int GetCount(string menuId)
        {
            object obj = DbHelperSQL.GetSingle("select count(1) from t_sys_menu where menu_id = @menu_id", new SqlParameter("@menu_id", menuId ?? ""));
            // When GetSingle returns null, the result is 0.
            return obj == null ? 0 : System.Convert.ToInt32(obj);
        }

        /// <summary>
        /// 菜单号为 menuId 的菜单：menu_id、menu_name、menu_code
        /// </summary>
        public DataTable GetMenu(string menuId)
        {
            return DbHelperSQL.Query("select menu_id, menu_name, menu_code from t_sys_menu where menu_id = @menu_id",
                new SqlParameter("@menu_id", (menuId ?? "").Trim()));
        }
    }
}
