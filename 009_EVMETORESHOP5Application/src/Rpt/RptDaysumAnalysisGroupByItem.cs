/*
 * Reports, per day and per item, the quantity, amount and profit from the daily summary table,
 * summed over all selected branches.
 */
using EVMETOR.ESHOP5.Application.Core;
using System;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 每天汇总分析（按商品）的一行
    /// </summary>
    public class RptDaysumAnalysisDTO
    {
        public DateTime? oper_date { get; set; }
        public string item_no { get; set; }
        public string item_name { get; set; }
        public string item_subno { get; set; }
        public string unit_no { get; set; }
        public string item_size { get; set; }
        public decimal? sale_qty { get; set; }
        public decimal? sale_amt { get; set; }
        public decimal? profit_amt { get; set; }
    }

    /// <summary>
    /// 每天汇总分析（按商品）
    /// </summary>
    public class RptDaysumAnalysisGroupByItemAppService : RptSalesReportAppService<RptDaysumAnalysisDTO>
    {
        /// <summary>
        /// 每天汇总分析（按商品）：日汇总 t_da_jxc_daysum 在起止日期内每天每个商品的销售数量、金额（批发加零售）与毛利，只列有销售的行
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            SqlFilter f = DateFilter(args, "d.oper_date");
            AddBranchFilters(f, args, "d.branch_no", "br.branch_clsno");
            AddItemFilters(f, args, "d.item_no");
            // The item attributes are listed in GROUP BY so they can be selected without
            // aggregation; they follow item_no, so they do not split groups. Branches are summed
            // away. HAVING drops day-item pairs whose quantity and amount both net to zero.
            string sql = "SELECT d.oper_date, d.item_no, i.item_name, i.item_subno, i.unit_no, i.item_size,"
                + " SUM(" + DaysumQty + ") AS sale_qty, SUM(" + DaysumAmt + ") AS sale_amt, SUM(" + DaysumProfit + ") AS profit_amt"
                + " FROM t_da_jxc_daysum d"
                + " LEFT JOIN t_bd_item_info i ON i.item_no = d.item_no"
                + " LEFT JOIN t_bd_branch_info br ON br.branch_no = d.branch_no"
                + " WHERE " + f
                + " GROUP BY d.oper_date, d.item_no, i.item_name, i.item_subno, i.unit_no, i.item_size"
                + " HAVING SUM(" + DaysumQty + ") <> 0 OR SUM(" + DaysumAmt + ") <> 0";
            // Sorted by day, then by item.
            return f.ToReport(sql, "t.[oper_date], t.[item_no]");
        }
    }
}
