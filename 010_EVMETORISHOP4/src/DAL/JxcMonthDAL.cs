/*
 * Builds one branch's monthly stock summary from its daily summaries and supplies the branch and
 * period lists a month-end screen needs. MonthBalance reads two sets of daily rows: the last one
 * before the period gives the opening figures, and those inside the period give the sums and
 * closing figures. It merges them per item in memory, then replaces the month's rows in one
 * transaction. Item, Copy and Dec are small helpers for that merge.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 月结：把机构在月结期间内的进销存日汇总（t_da_jxc_daysum）汇总为该月的进销存月汇总（t_da_jxc_month）
    /// </summary>
    public class JxcMonthDAL
    {
        /// <summary>
        /// This text is prepended with union all so the list starts with a pseudo-branch ALL. Its
        /// sort_no of 0 puts it ahead of the real branches, which the second select tags with 1.
        /// </summary>
        private const string AllBranch = "select 'ALL' as branch_no, '所有机构' as branch_name, 0 as sort_no union all ";
        /// <summary>
        /// Order matters: MonthBalance splits this on ", " into parameter names and array slots 5
        /// onward, and uses it unchanged as the column list of both its select and its insert.
        /// </summary>
        private const string SumColumns = "purchase_qty, purchase_amt, dist_in_qty, dist_in_amt, dist_out_qty, dist_out_amt, move_in_qty, move_in_amt, " +
            "move_out_qty, move_out_amt, other_in_qty, other_in_amt, other_out_qty, other_out_amt, wholesale_qty, wholesale_amt, retail_qty, retail_amt, " +
            "sale_cost_amt, avg_profit_amt";

        /// <summary>
        /// 可月结的机构（列 branch_no、branch_name）：总部（0000）登录时为“所有机构”（ALL）与全部机构，否则为登录机构
        /// </summary>
        public DataTable GetBranchList(string loginBranchNo)
        {
            string login = (loginBranchNo ?? "").Trim();
            // Only the exact code 0000, after trimming, gets the ALL row and every branch. Any
            // other login, including null, sees just its own branch.
            if (login == "0000")
            {
                return DbHelperSQL.Query("select branch_no, branch_name from (" + AllBranch +
                    "select branch_no, branch_name, 1 from t_bd_branch_info) b order by sort_no, branch_no");
            }
            return DbHelperSQL.Query("select branch_no, branch_name from t_bd_branch_info where branch_no = @branch_no", new SqlParameter("@branch_no", login));
        }

        /// <summary>
        /// 加盟总部可月结的机构（列 branch_no、branch_name）：“所有机构”（ALL）、本店与以它为总部的连锁机构
        /// </summary>
        public DataTable GetChainMainBranchList(string loginBranchNo)
        {
            return DbHelperSQL.Query("select branch_no, branch_name from (" + AllBranch +
                "select branch_no, branch_name, 1 from t_bd_branch_info where branch_no = @branch_no or branch_header = @branch_no) b order by sort_no, branch_no",
                new SqlParameter("@branch_no", (loginBranchNo ?? "").Trim()));
        }

        /// <summary>
        /// 区域的机构（列 branch_no、branch_name）：区域编码为机构类别 branch_clsno 的前缀；branchNo 为登录机构，总部（0000）登录时不另限
        /// </summary>
        public DataTable GetBranchListByAreaNo(string areaNo, string branchNo)
        {
            // The area filter is a prefix match, so area 01 returns branches classed 01, 0101,
            // 0102 and so on.
            return DbHelperSQL.Query("select branch_no, branch_name from t_bd_branch_info where branch_clsno like @area_no order by branch_no",
                new SqlParameter("@area_no", (areaNo ?? "").Trim() + "%"));
        }

        /// <summary>
        /// 全部机构（第一列 branch_no）
        /// </summary>
        public DataTable GetBranchInfo()
        {
            return DbHelperSQL.Query("select branch_no, branch_name from t_bd_branch_info order by branch_no");
        }

        /// <summary>
        /// 期间 monthly（yyyyMM）已月结的机构（列 branch_no、item_count）：branchNo 为 ALL 时为任一机构
        /// </summary>
        public DataTable GetMonthInfo(DateTime month, string branchNo)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            string sql = "select branch_no, count(1) as item_count from t_da_jxc_month where oper_date = @month";
            parameters.Add(new SqlParameter("@month", month));
            // The ALL test is case-sensitive after trimming, and null is matched as an empty code.
            if ((branchNo ?? "").Trim() != "ALL")
            {
                sql += " and branch_no = @branch_no";
                parameters.Add(new SqlParameter("@branch_no", (branchNo ?? "").Trim()));
            }
            return DbHelperSQL.Query(sql + " group by branch_no order by branch_no", parameters.ToArray());
        }

        /// <summary>
        /// 月结一个机构：删去该月（month 为当月 1 日）原有的月汇总，再为每个商品写一行：期初为 beginDate 以前最后一天的期末，
        /// 各项进出为 beginDate 至 endDate（含）的日汇总之和，期末与成本价取期间内最后一天（期间内无日汇总时同期初）；
        /// 期间内无日汇总且期初为零的商品不写。在一个事务中，返回写入的行数
        /// </summary>
        public int MonthBalance(string branchNo, DateTime beginDate, DateTime endDate, DateTime month)
        {
            // end_date is the day after endDate and is compared with <, so all of endDate is
            // included whatever its time of day. An endDate at 18:00 becomes midnight of the
            // following day.
            SqlParameter[] range = {
                new SqlParameter("@branch_no", branchNo),
                new SqlParameter("@begin_date", beginDate.Date),
                new SqlParameter("@end_date", endDate.Date.AddDays(1))
            };
            // For each item, the daily row on its latest date before beginDate supplies the
            // opening quantity, amount and cost price.
            DataTable opening = DbHelperSQL.Query("select d.item_no, d.cost_price, d.end_qty, d.end_amt from t_da_jxc_daysum d " +
                "inner join (select item_no, max(oper_date) as last_date from t_da_jxc_daysum where branch_no = @branch_no and oper_date < @begin_date " +
                "group by item_no) x on x.item_no = d.item_no and x.last_date = d.oper_date where d.branch_no = @branch_no", Copy(range));
            DataTable days = DbHelperSQL.Query("select item_no, oper_date, cost_price, end_qty, end_amt, " + SumColumns + " from t_da_jxc_daysum " +
                "where branch_no = @branch_no and oper_date >= @begin_date and oper_date < @end_date order by item_no, oper_date", Copy(range));

            // The split names line up with slots v[5 + i], so purchase_qty, the first name, goes
            // to slot 5.
            string[] sumColumns = SumColumns.Split(new[] { ", " }, StringSplitOptions.None);
            // Ordinal sorting fixes the order of the insert commands by item_no.
            SortedDictionary<string, decimal[]> items = new SortedDictionary<string, decimal[]>(StringComparer.Ordinal);
            // 每个商品：0 成本价、1 期初数量、2 期初金额、3 期末数量、4 期末金额，其后为各项之和
            foreach (DataRow dr in opening.Rows)
            {
                decimal[] v = Item(items, dr["item_no"].ToString(), sumColumns.Length);
                v[0] = Dec(dr["cost_price"]);
                v[1] = v[3] = Dec(dr["end_qty"]);
                v[2] = v[4] = Dec(dr["end_amt"]);
            }
            // moved records the items that had any daily row in the period, as opposed to items
            // known only from the opening query.
            HashSet<string> moved = new HashSet<string>();
            // Rows arrive ordered by item and date, so cost price and closing figures end as those
            // of the item's last day while the movement columns add up. For example, opening
            // end_qty 8 and days with purchase_qty 5 and 3 give init_qty 8 and purchase_qty 8, and
            // end_qty is the last day's value.
            foreach (DataRow dr in days.Rows)
            {
                string itemNo = dr["item_no"].ToString();
                decimal[] v = Item(items, itemNo, sumColumns.Length);
                moved.Add(itemNo);
                v[0] = Dec(dr["cost_price"]);
                v[3] = Dec(dr["end_qty"]);
                v[4] = Dec(dr["end_amt"]);
                for (int i = 0; i < sumColumns.Length; i++)
                {
                    v[5 + i] += Dec(dr[sumColumns[i]]);
                }
            }

            List<KeyValuePair<string, SqlParameter[]>> commands = new List<KeyValuePair<string, SqlParameter[]>>();
            // Deleting the month's rows first, in the same batch as the inserts, lets a branch be
            // closed again without duplicate rows.
            commands.Add(new KeyValuePair<string, SqlParameter[]>("delete from t_da_jxc_month where branch_no = @branch_no and oper_date = @month",
                new[] { new SqlParameter("@branch_no", branchNo), new SqlParameter("@month", month) }));
            string insert = "insert into t_da_jxc_month (oper_date, item_no, branch_no, cost_price, init_qty, init_amt, end_qty, end_amt, " + SumColumns +
                ") values (@oper_date, @item_no, @branch_no, @cost_price, @init_qty, @init_amt, @end_qty, @end_amt, @" + SumColumns.Replace(", ", ", @") + ")";
            foreach (KeyValuePair<string, decimal[]> item in items)
            {
                decimal[] v = item.Value;
                // Items with no daily rows in the period and zero opening quantity and amount are
                // skipped. An item with no rows but a nonzero opening still gets a row whose
                // closing equals its opening.
                if (!moved.Contains(item.Key) && v[1] == 0m && v[2] == 0m)
                {
                    continue;
                }
                List<SqlParameter> parameters = new List<SqlParameter> {
                    new SqlParameter("@oper_date", month),
                    new SqlParameter("@item_no", item.Key),
                    new SqlParameter("@branch_no", branchNo),
                    new SqlParameter("@cost_price", v[0]),
                    new SqlParameter("@init_qty", v[1]),
                    new SqlParameter("@init_amt", v[2]),
                    new SqlParameter("@end_qty", v[3]),
                    new SqlParameter("@end_amt", v[4])
                };
                for (int i = 0; i < sumColumns.Length; i++)
                {
                    parameters.Add(new SqlParameter("@" + sumColumns[i], v[5 + i]));
                }
                commands.Add(new KeyValuePair<string, SqlParameter[]>(insert, parameters.ToArray()));
            }
            DbHelperSQL.ExecuteSqlTran(commands);
            // The delete is the first command, so subtracting one gives the number of inserted
            // rows; a month with nothing to write returns 0.
            return commands.Count - 1;
        }

        /// <summary>
        /// Returns the item's accumulator, creating a zeroed array of 5 fixed slots plus one per
        /// summed column on first use.
        /// </summary>
        private static decimal[] Item(SortedDictionary<string, decimal[]> items, string itemNo, int sums)
        {
            decimal[] v;
            if (!items.TryGetValue(itemNo, out v))
            {
                v = new decimal[5 + sums];
                items.Add(itemNo, v);
            }
            return v;
        }

        /// <summary>
        /// Each query gets fresh SqlParameter objects with the same names and values, since ADO.NET
        /// does not let one SqlParameter belong to two commands' parameter collections at once.
        /// </summary>
        private static SqlParameter[] Copy(SqlParameter[] parameters)
        {
            SqlParameter[] copy = new SqlParameter[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                copy[i] = new SqlParameter(parameters[i].ParameterName, parameters[i].Value);
            }
            return copy;
        }

        private static decimal Dec(object value)
        {
            // Null and DBNull count as zero, so missing figures in a daily row add nothing to the
            // sums.
            return value == null || value == DBNull.Value ? 0m : Convert.ToDecimal(value);
        }
    }
}
