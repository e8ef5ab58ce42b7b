using System.Data;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 系统参数（t_sys_system）与菜单权限（t_sys_role_grant、t_sys_menu_btns）
    /// </summary>
    public class CommonDAL
    {
        /// <summary>
        /// 系统参数值；参数不存在或值为 NULL 时返回 defaultValue
        /// </summary>
        public static string GetSystemValue(string varId, string defaultValue)
        {
            DataTable dt = DbHelperSQL.Query("select sys_var_value from t_sys_system where sys_var_id = @sys_var_id",
                new SqlParameter("@sys_var_id", varId));
            if (dt.Rows.Count == 0 || dt.Rows[0][0] == System.DBNull.Value)
            {
                return defaultValue;
            }
            return dt.Rows[0][0].ToString();
        }

        /// <summary>
        /// 保存系统参数：有则修改，无则新增
        /// </summary>
        public static bool SetSystemValue(string varId, string value)
        {
            int rows = DbHelperSQL.ExecuteSql("update t_sys_system set sys_var_value = @sys_var_value where sys_var_id = @sys_var_id",
                new SqlParameter("@sys_var_value", value), new SqlParameter("@sys_var_id", varId));
            if (rows == 0)
            {
                rows = DbHelperSQL.ExecuteSql("insert into t_sys_system (sys_var_id, sys_var_value) values (@sys_var_id, @sys_var_value)",
                    new SqlParameter("@sys_var_id", varId), new SqlParameter("@sys_var_value", value));
            }
            return rows > 0;
        }

        /// <summary>
        /// 操作员在菜单上的权限：其所有角色（t_sys_oper_roles）授权的并集，列 grant0（打开）…grant7、grant9；
        /// 无任何授权时返回 null
        /// </summary>
        public static DataRow GetUserGrant(string menuId, string operId)
        {
            DataTable dt = DbHelperSQL.Query(
                "select g.menu_id, max(g.grant0) as grant0, max(g.grant1) as grant1, max(g.grant2) as grant2, max(g.grant3) as grant3, " +
                "max(g.grant4) as grant4, max(g.grant5) as grant5, max(g.grant6) as grant6, max(g.grant7) as grant7, max(g.grant9) as grant9 " +
                "from t_sys_role_grant g inner join t_sys_oper_roles r on r.role_id = g.role_id " +
                "where r.oper_id = @oper_id and g.menu_id = @menu_id group by g.menu_id",
                new SqlParameter("@oper_id", operId), new SqlParameter("@menu_id", menuId));
            return dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        /// <summary>
        /// 菜单按权限分组的按钮：GRANT_ID（1 增加 2 修改 3 删除 4 查询 5 导出 6 审批）、BUTTONS（按钮 ID，逗号分隔）
        /// </summary>
        public static DataTable GetRightButtons(string menuId)
        {
            return DbHelperSQL.Query("select grant_id as GRANT_ID, buttons as BUTTONS from t_sys_menu_btns where menu_id = @menu_id order by grant_id",
                new SqlParameter("@menu_id", menuId));
        }

        /// <summary>
        /// 操作员表 t_sys_operator 的一列（列名由调用方给定的常量）
        /// </summary>
        public static string GetOperatorValue(string operId, string column)
        {
            object obj = DbHelperSQL.GetSingle("select " + column + " from t_sys_operator where oper_id = @oper_id",
                new SqlParameter("@oper_id", operId));
            return obj == null ? "" : obj.ToString();
        }

        /// <summary>
        /// 菜单名称（t_sys_menu.menu_name），菜单不存在时为空串
        /// </summary>
        public static string GetMenuName(string menuId)
        {
            object obj = DbHelperSQL.GetSingle("select menu_name from t_sys_menu where menu_id = @menu_id", new SqlParameter("@menu_id", menuId ?? ""));
            return obj == null ? "" : obj.ToString();
        }

        /// <summary>
        /// 会员返利参数值（t_vip_rebate_system_set）；参数不存在或值为 NULL 时返回 defaultValue
        /// </summary>
        public static string GetRebateSystemValue(string varId, string defaultValue)
        {
            object obj = DbHelperSQL.GetSingle("select sys_var_value from t_vip_rebate_system_set where sys_var_id = @sys_var_id",
                new SqlParameter("@sys_var_id", varId));
            return obj == null || obj == System.DBNull.Value ? defaultValue : obj.ToString();
        }

        /// <summary>
        /// 保存会员返利参数：有则修改，无则新增（记录时间为当前时间）
        /// </summary>
        public static bool SetRebateSystemValue(string varId, string value)
        {
            int rows = DbHelperSQL.ExecuteSql("update t_vip_rebate_system_set set sys_var_value = @sys_var_value, oper_date = getdate() where sys_var_id = @sys_var_id",
                new SqlParameter("@sys_var_value", value), new SqlParameter("@sys_var_id", varId));
            if (rows == 0)
            {
                rows = DbHelperSQL.ExecuteSql("insert into t_vip_rebate_system_set (sys_var_id, sys_var_value, oper_date) values (@sys_var_id, @sys_var_value, getdate())",
                    new SqlParameter("@sys_var_id", varId), new SqlParameter("@sys_var_value", value));
            }
            return rows > 0;
        }
    }
}
