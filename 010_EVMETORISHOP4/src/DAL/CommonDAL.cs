/*
 * Reads and writes single values kept in several parameter tables (system, member rebate and
 * per-branch payment settings) by trying an update first and inserting when it touches nothing. It
 * also answers lookups for menu grants, menu buttons, operator columns, code names, item prices
 * and fabric or lining codes. Every method is static and goes through DbHelperSQL, which uses a
 * fresh connection per call, except ExistsRows, which can run on a caller's open transaction.
 * Table names, column names and extra where-clauses come from the caller and are placed into the
 * SQL text, while the values being matched are passed as SqlParameters. Only SetSystemValue
 * reaches beyond the database: after writing, it clears the cached system parameters.
 */
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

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
            // Query returns a DataTable, so a missing parameter shows as zero rows and a NULL
            // value as DBNull; both cases are checked next.
            DataTable dt = DbHelperSQL.Query("select sys_var_value from t_sys_system where sys_var_id = @sys_var_id",
                new SqlParameter("@sys_var_id", varId));
            // Rows[0] is read only after Count is known to be non-zero. An empty-string value is
            // returned as is and does not fall back to defaultValue.
            if (dt.Rows.Count == 0 || dt.Rows[0][0] == System.DBNull.Value)
            {
                return defaultValue;
            }
            return dt.Rows[0][0].ToString();
        }

        /// <summary>
        /// 保存系统参数：有则修改，无则新增；之后重新载入业务层缓存的系统参数（ConfigManager），其读取即取新值
        /// </summary>
        public static bool SetSystemValue(string varId, string value)
        {
            // When the update affects zero rows, the parameter does not exist yet, so the insert
            // below creates it.
            int rows = DbHelperSQL.ExecuteSql("update t_sys_system set sys_var_value = @sys_var_value where sys_var_id = @sys_var_id",
                new SqlParameter("@sys_var_value", value), new SqlParameter("@sys_var_id", varId));
            if (rows == 0)
            {
                rows = DbHelperSQL.ExecuteSql("insert into t_sys_system (sys_var_id, sys_var_value) values (@sys_var_id, @sys_var_value)",
                    new SqlParameter("@sys_var_id", varId), new SqlParameter("@sys_var_value", value));
            }
            // The cache is cleared after the write on both the update and the insert path, so the
            // next cached read reloads the stored value.
            EVMETOR.ESHOP5.Domain.Core.ConfigManager.ClearDBConfigCache();
            // The result is true if either statement wrote a row.
            return rows > 0;
        }

        /// <summary>
        /// 操作员在菜单上的权限：其所有角色（t_sys_oper_roles）授权的并集，列 grant0（打开）…grant7、grant9；
        /// 无任何授权时返回 null
        /// </summary>
        public static DataRow GetUserGrant(string menuId, string operId)
        {
            // max() over each grant column across all of the operator's roles gives the union:
            // role A with grant3 '0' and role B with grant3 '1' yields '1'. The join keeps only
            // roles assigned to operId, and grouping by the single menu_id yields at most one row.
            DataTable dt = DbHelperSQL.Query(
                "select g.menu_id, max(g.grant0) as grant0, max(g.grant1) as grant1, max(g.grant2) as grant2, max(g.grant3) as grant3, " +
                "max(g.grant4) as grant4, max(g.grant5) as grant5, max(g.grant6) as grant6, max(g.grant7) as grant7, max(g.grant9) as grant9 " +
                "from t_sys_role_grant g inner join t_sys_oper_roles r on r.role_id = g.role_id " +
                "where r.oper_id = @oper_id and g.menu_id = @menu_id group by g.menu_id",
                new SqlParameter("@oper_id", operId), new SqlParameter("@menu_id", menuId));
            // No row means none of the operator's roles has a grant row for this menu, or the
            // operator has no roles; callers must test for null before reading columns.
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
            // column is placed into the SQL text, so it must name a real column of t_sys_operator;
            // only oper_id is a parameter.
            object obj = DbHelperSQL.GetSingle("select " + column + " from t_sys_operator where oper_id = @oper_id",
                new SqlParameter("@oper_id", operId));
            // GetSingle turns both a missing operator and a NULL value into null, which becomes
            // "".
            return obj == null ? "" : obj.ToString();
        }

        /// <summary>
        /// 菜单名称（t_sys_menu.menu_name），菜单不存在时为空串
        /// </summary>
        public static string GetMenuName(string menuId)
        {
            // A null menuId is sent as "", because a parameter whose value is null is not sent and
            // the query would fail.
            object obj = DbHelperSQL.GetSingle("select menu_name from t_sys_menu where menu_id = @menu_id", new SqlParameter("@menu_id", menuId ?? ""));
            return obj == null ? "" : obj.ToString();
        }

        /// <summary>
        /// 删除系统参数，删到行返回 true
        /// </summary>
        public static bool DeleteSystemValue(string varId)
        {
            return DbHelperSQL.ExecuteSql("delete from t_sys_system where sys_var_id = @sys_var_id",
                new SqlParameter("@sys_var_id", varId)) > 0;
        }

        /// <summary>
        /// 表中是否有满足条件的行：select count(1) from 表 where 1=1 + strWhere（strWhere 由调用方给出，以 and 开头）；
        /// trans 不为 null 时在该事务中执行
        /// </summary>
        public static bool ExistsRows(SqlTransaction trans, string tableName, string strWhere)
        {
            // where 1=1 lets strWhere be appended unchanged whether it is empty or starts with
            // "and", e.g. " and sheet_no = @no" gives "... where 1=1  and sheet_no = @no".
            string sql = "select count(1) from " + tableName + " where 1=1 " + strWhere;
            object obj;
            if (trans == null)
            {
                obj = DbHelperSQL.GetSingle(sql);
            }
            else
            {
                // The command uses the transaction's already open connection and is enlisted in
                // the transaction, so it sees rows written earlier in that transaction.
                using (SqlCommand cmd = new SqlCommand(sql, trans.Connection, trans))
                {
                    obj = cmd.ExecuteScalar();
                }
            }
            // count(1) returns one integer row, so the result is true when at least one row
            // matches; the null checks guard the conversion.
            return obj != null && obj != System.DBNull.Value && System.Convert.ToInt32(obj) > 0;
        }

        /// <summary>
        /// 基础资料的名称：select 名称列 from 表 where 编码列 = @code（表、列与附加条件由调用方的常量给出）；
        /// 没有时返回空串
        /// </summary>
        public static string GetCodeName(string tableName, string codeColumn, string nameColumn, string extraWhere, string code)
        {
            // The table name, both column names and extraWhere are placed into the text.
            // extraWhere follows the code condition directly, so it must be empty or start with
            // "and". The result is trimmed, so padded char columns come back without trailing
            // spaces.
            object obj = DbHelperSQL.GetSingle("select " + nameColumn + " from " + tableName + " where " + codeColumn + " = @code " + extraWhere,
                new SqlParameter("@code", code));
            return obj == null ? "" : obj.ToString().Trim();
        }

        /// <summary>
        /// 商品在分店的某一价格列（price 进价、sale_price 售价、vip_price 会员价等，列名由调用方核对）：
        /// 分店价格表 t_pc_branch_price 有该分店的值时取之，否则取商品档案 t_bd_item_info 的值；商品不存在为 null
        /// </summary>
        public static object GetItemPrice(string itemNo, string priceColumn, string branchNo)
        {
            // The correlated subquery reads the branch's value from the same column. coalesce
            // falls back to the item's own value when there is no branch row or that value is
            // NULL. No matching item means no row, and GetSingle returns null; a NULL price in
            // both places also comes back as null.
            return DbHelperSQL.GetSingle("select coalesce((select b." + priceColumn + " from t_pc_branch_price b " +
                "where b.item_no = i.item_no and b.branch_no = @branch_no), i." + priceColumn + ") " +
                "from t_bd_item_info i where i.item_no = @item_no",
                new SqlParameter("@branch_no", branchNo ?? ""), new SqlParameter("@item_no", itemNo));
        }

        /// <summary>
        /// 面料（t_bd_fabric_code）与里料（t_bd_lining_code）代码合为 data_type（1 面料、2 里料）、feature_no、feature_name、memo，
        /// 按类别（1、2 之外不限）与编码/名称分页查询，缺省按编码排序
        /// </summary>
        public static MODEL.PagingBase SelectClothFeature(string dataType, MODEL.PagingBase page, string query)
        {
            // union all stacks both code tables into one column shape and tags the rows '1' or '2'
            // in data_type. One outer where clause, the paging wrapper and the feature_no sort
            // then apply to both kinds.
            string sql = "select * from (select '1' as data_type, fabric_id as feature_no, fabric_name as feature_name, memo from t_bd_fabric_code " +
                "union all select '2' as data_type, lining_id as feature_no, lining_name as feature_name, memo from t_bd_lining_code) f " +
                "where (feature_no like @query or feature_name like @query)";
            // Any other dataType, including null or "", adds no type filter. The @data_type
            // parameter is still passed below and is simply unused in that case.
            if (dataType == "1" || dataType == "2")
            {
                sql += " and data_type = @data_type";
            }
            // query is trimmed and wrapped in % on both sides, so "ab" matches any code or name
            // containing ab. An empty or null query matches every row whose code or name is
            // non-null.
            return DbHelperSQL.QueryPaging(sql, "feature_no", page,
                new SqlParameter("@query", "%" + (query ?? "").Trim() + "%"), new SqlParameter("@data_type", dataType ?? ""));
        }

        /// <summary>
        /// 机构能否看到供应商（t_bd_branch_info.is_sup_visible）：1 能，0 不能；机构不存在时为空串
        /// </summary>
        public static string GetIsSupVisible(string branchNo)
        {
            object obj = DbHelperSQL.GetSingle("select is_sup_visible from t_bd_branch_info where branch_no = @branch_no",
                new SqlParameter("@branch_no", branchNo ?? ""));
            return obj == null ? "" : obj.ToString().Trim();
        }

        /// <summary>
        /// 会员返利参数值（t_vip_rebate_system_set）；参数不存在或值为 NULL 时返回 defaultValue
        /// </summary>
        public static string GetRebateSystemValue(string varId, string defaultValue)
        {
            object obj = DbHelperSQL.GetSingle("select sys_var_value from t_vip_rebate_system_set where sys_var_id = @sys_var_id",
                new SqlParameter("@sys_var_id", varId));
            // GetSingle already maps NULL to null, so a missing parameter and a NULL value both
            // return defaultValue; an empty string is returned as is.
            return obj == null ? defaultValue : obj.ToString();
        }

        /// <summary>
        /// 保存会员返利参数：有则修改，无则新增（记录时间为当前时间）
        /// </summary>
        public static bool SetRebateSystemValue(string varId, string value)
        {
            // Works like SetSystemValue, but oper_date is stamped with the server's getdate() on
            // both paths and no cache is cleared.
            int rows = DbHelperSQL.ExecuteSql("update t_vip_rebate_system_set set sys_var_value = @sys_var_value, oper_date = getdate() where sys_var_id = @sys_var_id",
                new SqlParameter("@sys_var_value", value), new SqlParameter("@sys_var_id", varId));
            if (rows == 0)
            {
                rows = DbHelperSQL.ExecuteSql("insert into t_vip_rebate_system_set (sys_var_id, sys_var_value, oper_date) values (@sys_var_id, @sys_var_value, getdate())",
                    new SqlParameter("@sys_var_id", varId), new SqlParameter("@sys_var_value", value));
            }
            return rows > 0;
        }

        /// <summary>
        /// 编码在 codes 中的面料（dataType "1"）或里料（"2"）代码：feature_no、feature_name
        /// </summary>
        public static DataTable GetClothFeature(string dataType, List<string> codes)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // Each code becomes its own parameter (@code0, @code1, …), and the returned names fill
            // the in (...) list, so code values never enter the SQL text.
            string list = DALCodeList.InList(codes, "code", parameters);
            // Only "2" selects linings; every other dataType, null included, reads fabrics.
            string sql = dataType == "2"
                ? "select lining_id as feature_no, lining_name as feature_name from t_bd_lining_code where lining_id in (" + list + ") order by lining_id"
                : "select fabric_id as feature_no, fabric_name as feature_name from t_bd_fabric_code where fabric_id in (" + list + ") order by fabric_id";
            return DbHelperSQL.Query(sql, parameters.ToArray());
        }

        /// <summary>
        /// 门店独立支付参数值（t_wx_alipay_set）；不存在或为空时返回 defaultValue
        /// </summary>
        public static string GetBranchPaySystemValue(string branchNo, string varId, string defaultValue)
        {
            // branchNo is trimmed, with null sent as "", the same way here as in both writes, so
            // reads and writes use the same key.
            object obj = DbHelperSQL.GetSingle("select sys_var_value from t_wx_alipay_set where branch_no = @branch_no and sys_var_id = @sys_var_id",
                new SqlParameter("@branch_no", (branchNo ?? "").Trim()), new SqlParameter("@sys_var_id", varId));
            // Unlike GetRebateSystemValue, an empty-string value also counts as unset here.
            return obj == null || obj.ToString() == "" ? defaultValue : obj.ToString();
        }

        /// <summary>
        /// 保存门店独立支付参数（t_wx_alipay_set）：有则修改，无则新增
        /// </summary>
        public static bool SetBranchPaySystemValue(string branchNo, string varId, string value)
        {
            // The update matches on branch_no and sys_var_id. If nothing matched, the insert below
            // uses the same trimmed key the update searched for.
            int rows = DbHelperSQL.ExecuteSql("update t_wx_alipay_set set sys_var_value = @sys_var_value where branch_no = @branch_no and sys_var_id = @sys_var_id",
                new SqlParameter("@sys_var_value", value), new SqlParameter("@branch_no", (branchNo ?? "").Trim()), new SqlParameter("@sys_var_id", varId));
            if (rows == 0)
            {
                rows = DbHelperSQL.ExecuteSql("insert into t_wx_alipay_set (branch_no, sys_var_id, sys_var_value) values (@branch_no, @sys_var_id, @sys_var_value)",
                    new SqlParameter("@branch_no", (branchNo ?? "").Trim()), new SqlParameter("@sys_var_id", varId), new SqlParameter("@sys_var_value", value));
            }
            return rows > 0;
        }

        /// <summary>
        /// 新增一条移动支付设置的变更消息（当前时间）
        /// </summary>
        public static void InsertMobilePayMess(string message)
        {
            // The affected row count is ignored, and a null message is stored as "".
            DbHelperSQL.ExecuteSql("insert into t_sys_mobile_pay_mess (mess_memo, oper_date) values (@mess_memo, getdate())",
                new SqlParameter("@mess_memo", message ?? ""));
        }
    }
}
