/*
 * Serves POS data downloads from a fixed whitelist of tables. Every public method that takes a
 * table name passes it through Table first, which rejects any name missing from Tables before the
 * name is concatenated into SQL. GetRows and CountRows share Select, which builds a parameterized
 * query that can narrow by branch and, for tables that have a ts column, by a stamp range or a
 * change date; the ts column is detected on each call through GetSchema. GetMaxTs and CountCmData
 * read the highest stamp and the logged deletions that pair with that range. The remaining methods
 * are single-query lookups for counts, a system parameter and ad files.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// POS 档案下载（DownloadService.asmx）的数据访问。下载的表带变动戳 ts（新增、修改时取下一个值）与变动时间 ts_date；
    /// 删除的行记在 t_pos_cm_data
    /// </summary>
    public class DownloadDAL
    {
        /// <summary>
        /// 可下载的表，值为按门店取行的列（空为不按门店）
        /// </summary>
        private static readonly Dictionary<string, string> Tables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "t_bd_item_info", "" }, { "t_bd_item_barcode", "" }, { "t_rm_vip_info", "" }, { "t_pos_cm_data", "" },
            { "t_rm_vip_plus", "" }, { "t_rm_vip_plus_gift_set", "" }, { "t_rm_vip_plusmaster", "" }, { "t_rm_vip_plusdetail", "" },
            { "t_sys_pos_status", "branch_no" }, { "t_sys_operator", "branch_no" }, { "t_bd_branch_info", "" }, { "t_sys_system", "" },
            { "t_bd_base_code", "" }, { "t_bd_item_cls", "" }, { "t_pos_kitchen_print", "branch_no" }, { "t_bd_item_combsplit", "" },
            { "t_pc_branch_price", "branch_no" }, { "t_rm_counter", "" }, { "t_vip_birthday_plan_master", "" }, { "t_vip_birthday_plan_detail", "" },
            { "t_vip_birthday_plan_branch", "branch_no" }, { "t_rm_vip_speprice_master", "" }, { "t_rm_vip_speprice_detail", "" },
            { "t_rm_vip_speprice_branch", "branch_no" }, { "t_im_barcode_stock", "branch_no" }, { "t_bd_payment_info", "" },
            { "t_rm_plan_master", "" }, { "t_rm_plan_rule", "" }, { "t_rm_plan_detail", "" }, { "t_rm_plan_branch", "branch_no" },
            { "t_rm_vip_type", "" }, { "t_sys_mailmsg_info", "" }, { "t_wx_lottery_draw_info", "" }
        };

        /// <summary>
        /// 可下载的表名（原样返回），不可下载时报错
        /// </summary>
        private static string Table(string tableName)
        {
            // Null becomes empty and surrounding spaces are removed. The lookup ignores case
            // through OrdinalIgnoreCase, and the trimmed input is returned rather than the
            // dictionary key's spelling, so " T_BD_ITEM_INFO " comes back as "T_BD_ITEM_INFO".
            string name = (tableName ?? "").Trim();
            if (!Tables.ContainsKey(name))
                throw new Exception("不能下载的表：" + name);
            return name;
        }

        /// <summary>
        /// 表的列（无行）
        /// </summary>
        public DataTable GetSchema(string tableName)
        {
            // "1 = 0" returns no rows but still fills the DataTable's columns. Select and GetMaxTs
            // use those columns to test for ts, and GetTableEntity uses them to validate column
            // names.
            return DbHelperSQL.Query("select * from " + Table(tableName) + " where 1 = 0");
        }

        /// <summary>
        /// 下载表的行：branchNo 不为空且表按门店时取该门店及不限门店的行；all 为 false 且表带变动戳时取变动戳在 (minTs, maxTs] 的行
        /// （maxTs 为 0 不限上限）、或 fromDate 之后变动的行。columns、where 为调用方固定的列与条件
        /// </summary>
        public DataTable GetRows(string tableName, string branchNo, bool all, long minTs, long maxTs, DateTime? fromDate, string columns = "*", string where = null)
        {
            List<SqlParameter> ps = new List<SqlParameter>();
            // Select fills ps and reports through stamped whether the table has a ts column.
            bool stamped;
            string sql = Select(tableName, columns, where, branchNo, all, minTs, maxTs, fromDate, ps, out stamped);
            // "order by ts" is only appended for stamped tables, since ordering by a column the
            // table lacks would make SQL Server reject the query.
            return DbHelperSQL.Query(sql + (stamped ? " order by ts" : ""), ps.ToArray());
        }

        /// <summary>
        /// 下载表按 GetRows 的条件的行数
        /// </summary>
        public int CountRows(string tableName, string branchNo, bool all, long minTs)
        {
            List<SqlParameter> ps = new List<SqlParameter>();
            bool stamped;
            // The count always uses maxTs 0 and no fromDate, so it covers every stamp above minTs
            // with no upper bound. For example, minTs 100 counts every row with ts > 100, even if
            // GetRows is later called with maxTs 150.
            return Convert.ToInt32(DbHelperSQL.GetSingle(Select(tableName, "count(1)", null, branchNo, all, minTs, 0, null, ps, out stamped), ps.ToArray()));
        }

        /// <summary>
        /// Builds the query shared by GetRows and CountRows. Branch, stamps and date go in as
        /// parameters, while columns and where are inserted as raw text.
        /// </summary>
        private string Select(string tableName, string columns, string where, string branchNo, bool all, long minTs, long maxTs, DateTime? fromDate,
            List<SqlParameter> ps, out bool stamped)
        {
            string table = Table(tableName);
            // The schema query runs on every call, adding one extra round trip before the real
            // query.
            stamped = GetSchema(table).Columns.Contains("ts");
            // "1 = 1" lets every later condition start with " and ".
            StringBuilder sb = new StringBuilder("select " + columns + " from " + table + " where 1 = 1");
            if (where != null)
                sb.Append(" and " + where);
            // The dictionary value is the branch column; an empty value means the table is not
            // split by branch. An empty branchNo also skips this filter, so rows for all branches
            // are returned.
            if (Tables[table] != "" && !string.IsNullOrEmpty(branchNo))
            {
                // Rows whose branch column is null or '' count as shared. Branch "0001" therefore
                // gets its own rows plus every shared row.
                sb.Append(" and (" + Tables[table] + " = @branch or isnull(" + Tables[table] + ", '') = '')");
                ps.Add(new SqlParameter("@branch", branchNo.Trim()));
            }
            // When all is true, or the table has no ts column, every row is returned and minTs,
            // maxTs and fromDate are ignored.
            if (!all && stamped)
            {
                // A fromDate takes priority over the stamp range; when one is given, minTs and
                // maxTs are not used.
                if (fromDate.HasValue)
                {
                    sb.Append(" and ts_date > @date");
                    ps.Add(new SqlParameter("@date", fromDate.Value));
                }
                else
                {
                    sb.Append(" and ts > @min");
                    ps.Add(new SqlParameter("@min", minTs));
                    // A maxTs of 0 or below leaves the range open at the top. minTs 100 with maxTs
                    // 200 selects ts in (100, 200].
                    if (maxTs > 0)
                    {
                        sb.Append(" and ts <= @max");
                        ps.Add(new SqlParameter("@max", maxTs));
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 表的最大变动戳（含删除的行在 t_pos_cm_data 的变动戳），无行或表不带变动戳时为 0
        /// </summary>
        public long GetMaxTs(string tableName)
        {
            string table = Table(tableName);
            // A table without ts answers 0 without querying it.
            if (!GetSchema(table).Columns.Contains("ts"))
                return 0;
            // The inner union takes this table's max and the deletion log's max for the same table
            // name, and the outer max skips a null side. For example, 500 in the table and 520 in
            // t_pos_cm_data gives 520.
            object value = DbHelperSQL.GetSingle("select max(ts) from (select max(ts) as ts from " + table +
                " union all select max(ts) from t_pos_cm_data where table_name = @table) m", new SqlParameter("@table", table));
            // When both sides are empty the result is null or DBNull, which maps to 0.
            return value == null || value == DBNull.Value ? 0 : Convert.ToInt64(value);
        }

        /// <summary>
        /// 表在变动戳 minTs 之后删除的行数（t_pos_cm_data）
        /// </summary>
        public int CountCmData(string tableName, long minTs)
        {
            // Only deletion-log rows for this table name with ts > minTs are counted; the table
            // itself is not checked for a ts column.
            return Convert.ToInt32(DbHelperSQL.GetSingle("select count(1) from t_pos_cm_data where table_name = @table and ts > @min",
                new SqlParameter("@table", Table(tableName)), new SqlParameter("@min", minTs)));
        }

        /// <summary>
        /// 按列值等于条件取表的行；条件中的列须是表的列
        /// </summary>
        public DataTable GetTableEntity(string tableName, Dictionary<string, object> where)
        {
            string table = Table(tableName);
            DataColumnCollection schema = GetSchema(table).Columns;
            List<SqlParameter> ps = new List<SqlParameter>();
            StringBuilder sb = new StringBuilder("select * from " + table + " where 1 = 1");
            // An empty dictionary leaves only "1 = 1", so every row of the table is returned.
            foreach (KeyValuePair<string, object> pair in where)
            {
                // Keys are checked against the schema because they go into the SQL text, not into
                // parameters.
                if (!schema.Contains(pair.Key))
                    throw new Exception("表 " + table + " 没有列：" + pair.Key);
                string name = "@p" + ps.Count;
                // The schema's ColumnName puts the table's own spelling into the SQL. Parameters
                // are numbered by position: @p0, @p1 and so on.
                sb.Append(" and " + schema[pair.Key].ColumnName + " = " + name);
                // A null value is sent as DBNull.Value.
                ps.Add(new SqlParameter(name, pair.Value ?? DBNull.Value));
            }
            return DbHelperSQL.Query(sb.ToString(), ps.ToArray());
        }

        /// <summary>
        /// 门店的档案行数：商品、条码、会员
        /// </summary>
        public DataTable GetCheckValue()
        {
            // Returns one row built from three scalar subqueries. Each count covers its whole
            // table, with no branch filter.
            return DbHelperSQL.Query("select (select count(1) from t_bd_item_info) as item_count, (select count(1) from t_bd_item_barcode) as barcode_count, " +
                "(select count(1) from t_rm_vip_info) as vip_count");
        }

        /// <summary>
        /// 所有商品记为已变动（POS 下次增量下载时全部重取）
        /// </summary>
        public bool UpdateItemFlag()
        {
            // Setting modify_date touches every item row. The result is true for any non-negative
            // count, including 0 when the table is empty.
            return DbHelperSQL.ExecuteSql("update t_bd_item_info set modify_date = getdate()") >= 0;
        }

        /// <summary>
        /// 是否开启 POS 自动下载档案：系统参数 pos_auto_down_data（1 开启）
        /// </summary>
        public DataTable AutoDownData()
        {
            // If the parameter row is missing, the table comes back with no rows.
            return DbHelperSQL.Query("select sys_var_value from t_sys_system where sys_var_id = @id", new SqlParameter("@id", "pos_auto_down_data"));
        }

        /// <summary>
        /// 双屏广告：类型的广告文件（adver_content）及编号；branchNo 为空取全部，否则取该门店及不限门店的
        /// </summary>
        public DataTable GetAdver(string adverType, string branchNo)
        {
            // An empty or null branchNo makes "@branch = ''" true, so every ad of the type is
            // returned. A null adverType becomes '', so only ads whose type is '' match.
            return DbHelperSQL.Query("select com_no, adver_type, adver_content, branch_no from t_pos_adver where adver_type = @type " +
                "and (@branch = '' or branch_no = @branch or isnull(branch_no, '') = '') order by com_no",
                new SqlParameter("@type", adverType ?? ""), new SqlParameter("@branch", (branchNo ?? "").Trim()));
        }
    }
}
