/*
 * Totals sale-flow quantity, amount and profit per branch and calendar day over the date range.
 */
using EVMETOR.ESHOP5.Application.Core;
using System;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 门店日销售汇总分析(天)的一行
    /// </summary>
    public class RptBranchSaleReportDTO
    {
        public string branch_no { get; set; }
        public string branch_name { get; set; }
        public DateTime? oper_date { get; set; }
        public decimal? sale_qty { get; set; }
        public decimal? sale_amt { get; set; }
        public decimal? profit_amt { get; set; }
    }

    /// <summary>
    /// 门店日销售汇总分析(天)
    /// </summary>
    public class RptBranchSaleReportAppService : RptSalesReportAppService<RptBranchSaleReportDTO>
    {
        /// <summary>
        /// 门店日销售汇总分析(天)：销售流水 t_rm_saleflow 在起止日期内按门店与销售日汇总数量、金额与毛利（金额减数量乘成本价）
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            SqlFilter f = DateFilter(args, "s.oper_date");
            AddBranchFilters(f, args, "s.branch_no", "br.branch_clsno");
            AddItemFilters(f, args, "s.item_no");
            // The date cast in the select must match the one in GROUP BY. The profit sum is cast
            // to two decimals. branch_no comes from the flow line, so lines without a branch row
            // still appear, with a null name.
            string sql = "SELECT s.branch_no, MAX(br.branch_name) AS branch_name, CAST(s.oper_date AS date) AS oper_date,"
                + " SUM(" + FlowQty + ") AS sale_qty, SUM(" + FlowAmt + ") AS sale_amt,"
                + " CAST(SUM(" + FlowProfit + ") AS decimal(18, 2)) AS profit_amt"
                + " FROM t_rm_saleflow s"
                + " LEFT JOIN t_bd_item_info i ON i.item_no = s.item_no"
                + " LEFT JOIN t_bd_branch_info br ON br.branch_no = s.branch_no"
                + " WHERE " + f
                + " GROUP BY s.branch_no, CAST(s.oper_date AS date)";
            // Sorted by day first, then by branch.
            return f.ToReport(sql, "t.[oper_date], t.[branch_no]");
        }
    }
}
