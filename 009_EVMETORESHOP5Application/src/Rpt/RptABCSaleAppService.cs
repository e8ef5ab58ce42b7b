/*
 * Builds one SQL statement for ABC classification in three nested layers. First, daily summary
 * rows are filtered and grouped per item, or per branch and item. Next, a window pass adds the
 * group total and a running cumulative measure. Last, an outer select derives the percentages and
 * the A/B/C letter. Subclasses only choose the measure and whether to partition by branch. The
 * WHERE text and the parameters come from one SqlFilter, which also wraps the final query with its
 * default ordering.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// ABC 分类统计的基类：按日汇总 t_da_jxc_daysum 在起止日期内的销售（批发加零售）汇总每个商品（或每个机构的每个商品），
    /// 按销售金额（或毛利）从高到低排列，amt_rate 为该商品占合计的百分比，all_amt_rate 为累计百分比；
    /// 排在它之前的累计不足 a_rate（默认 70）% 的为 A 类，不足 b_rate（默认 90）% 的为 B 类，其余为 C 类。
    /// 条件见 RptSalesReportAppService，另有 a_rate、b_rate。
    /// </summary>
    public abstract class RptABCSaleAppService<TDTO> : RptSalesReportAppService<TDTO> where TDTO : new()
    {
        public const decimal DefaultARate = 70m;
        public const decimal DefaultBRate = 90m;

        /// <param name="byProfit">按毛利（否则按销售金额）分类</param>
        /// <param name="perBranch">每个机构分别分类（行带 branch_no、branch_name）</param>
        protected ReportSql BuildABC(ReportArgs args, bool byProfit, bool perBranch)
        {
            SqlFilter f = DateFilter(args, "d.oper_date");
            AddBranchFilters(f, args, "d.branch_no", "br.branch_clsno");
            AddItemFilters(f, args, "d.item_no");
            // The thresholds are bound as parameters, with DefaultARate and DefaultBRate passed to
            // Number as the fallbacks for a_rate and b_rate.
            f.AddParameter("@a_rate", Number(args.SearchParas, "a_rate", DefaultARate));
            f.AddParameter("@b_rate", Number(args.SearchParas, "b_rate", DefaultBRate));

            string keys = perBranch ? "d.branch_no, d.item_no" : "d.item_no";
            string measure = byProfit ? "profit_amt" : "sale_amt";
            string partition = perBranch ? "PARTITION BY g.branch_no " : "";

            // HAVING drops a group only when both summed quantity and summed amount are zero, so
            // such items take no rank; a group with zero quantity but a nonzero amount stays.
            string grouped = "SELECT " + keys + ", SUM(" + DaysumQty + ") AS sale_qty, SUM(" + DaysumAmt + ") AS sale_amt,"
                + " SUM(" + DaysumProfit + ") AS profit_amt"
                + " FROM t_da_jxc_daysum d"
                + " LEFT JOIN t_bd_item_info i ON i.item_no = d.item_no"
                + " LEFT JOIN t_bd_branch_info br ON br.branch_no = d.branch_no"
                + " WHERE " + f
                + " GROUP BY " + keys
                + " HAVING SUM(" + DaysumQty + ") <> 0 OR SUM(" + DaysumAmt + ") <> 0";
            // abc_total is the measure over the whole partition. abc_cum is a running sum in
            // descending measure order, with item_no as the tie-breaker, so equal values still get
            // distinct and repeatable positions.
            string ranked = "SELECT g.*, SUM(g." + measure + ") OVER (" + partition + ") AS abc_total,"
                + " SUM(g." + measure + ") OVER (" + partition + "ORDER BY g." + measure + " DESC, g.item_no ROWS UNBOUNDED PRECEDING) AS abc_cum"
                + " FROM (" + grouped + ") g";
            // before is the cumulative measure of the items ranked strictly ahead, scaled by 100
            // so it can be compared with percentage thresholds without dividing. Example with
            // amounts 50, 30, 20 (total 100) and the default rates: before is 0, 5000 and 8000. 0
            // < 7000 gives A, 5000 < 7000 gives A, and 8000 < 9000 gives B.
            string before = "(r.abc_cum - r." + measure + ") * 100";
            // Both rates are 0 when the total is 0, which avoids dividing by zero. A total of zero
            // or below puts every row of that partition in class C before any threshold test.
            string sql = "SELECT " + (perBranch ? "r.branch_no, br.branch_name, " : "")
                + "r.item_no, i.item_name, i.unit_no, i.item_size, i.item_clsno, i.item_brand,"
                + " r.sale_qty, r.sale_amt, r.profit_amt,"
                + " CAST(CASE WHEN r.abc_total = 0 THEN 0 ELSE r." + measure + " * 100 / r.abc_total END AS decimal(18, 2)) AS amt_rate,"
                + " CAST(CASE WHEN r.abc_total = 0 THEN 0 ELSE r.abc_cum * 100 / r.abc_total END AS decimal(18, 2)) AS all_amt_rate,"
                + " CASE WHEN r.abc_total <= 0 THEN 'C'"
                + " WHEN " + before + " < @a_rate * r.abc_total THEN 'A'"
                + " WHEN " + before + " < @b_rate * r.abc_total THEN 'B' ELSE 'C' END AS abc_type"
                + " FROM (" + ranked + ") r"
                + " LEFT JOIN t_bd_item_info i ON i.item_no = r.item_no"
                + (perBranch ? " LEFT JOIN t_bd_branch_info br ON br.branch_no = r.branch_no" : "");
            // The default order follows the ranking: by branch when partitioned, then by the
            // measure descending, then by item_no.
            return f.ToReport(sql, (perBranch ? "t.[branch_no], " : "") + "t.[" + measure + "] DESC, t.[item_no]");
        }
    }
}
