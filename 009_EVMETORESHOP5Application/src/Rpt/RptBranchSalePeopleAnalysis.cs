/*
 * Computes, per branch in the date range, the number of sale tickets, the sales amount and the
 * amount per ticket from sale flow lines.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 门店客流分析的一行
    /// </summary>
    public class RptBranchSalePeopleAnalysisDTO
    {
        public string branch_no { get; set; }
        public string branch_name { get; set; }
        public decimal? sale_count { get; set; }
        public decimal? sale_amt { get; set; }
        public decimal? avg_amt { get; set; }
    }

    /// <summary>
    /// 门店客流分析
    /// </summary>
    public class RptBranchSalePeopleAnalysisAppService : RptSalesReportAppService<RptBranchSalePeopleAnalysisDTO>
    {
        /// <summary>
        /// 门店客流分析：销售流水 t_rm_saleflow 在起止日期内每个门店的客流（销售小票数，不含纯退货小票）、销售金额与客单价
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            SqlFilter f = DateFilter(args, "s.oper_date");
            AddBranchFilters(f, args, "s.branch_no", "br.branch_clsno");
            AddItemFilters(f, args, "s.item_no");
            // Counts distinct flow_no over lines whose sell_way is not 'B', with a null sell_way
            // treated as 'A'. A ticket made only of 'B' lines is not counted; a ticket with any
            // other line counts once.
            string count = "COUNT(DISTINCT CASE WHEN ISNULL(s.sell_way, 'A') <> 'B' THEN s.flow_no END)";
            // NULLIF turns a zero count into null, so a branch with no counted tickets gets a null
            // average instead of a divide-by-zero error. Example: an amount of 300 over 4 tickets
            // gives 75.00. The amount sums FlowAmt over every filtered line, including lines the
            // count skips.
            string sql = "SELECT s.branch_no, MAX(br.branch_name) AS branch_name,"
                + " " + count + " AS sale_count, SUM(" + FlowAmt + ") AS sale_amt,"
                + " CAST(SUM(" + FlowAmt + ") / NULLIF(" + count + ", 0) AS decimal(18, 2)) AS avg_amt"
                + " FROM t_rm_saleflow s"
                + " LEFT JOIN t_bd_item_info i ON i.item_no = s.item_no"
                + " LEFT JOIN t_bd_branch_info br ON br.branch_no = s.branch_no"
                + " WHERE " + f
                + " GROUP BY s.branch_no";
            return f.ToReport(sql, "t.[branch_no]");
        }
    }
}
