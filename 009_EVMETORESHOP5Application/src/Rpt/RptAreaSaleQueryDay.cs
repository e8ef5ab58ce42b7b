/*
 * Sums sale-flow quantity and amount per branch area and calendar day within the date range; the
 * area name comes from t_bd_branch_area through the branch's branch_clsno.
 */
using EVMETOR.ESHOP5.Application.Core;
using System;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 区域销售查询[日]的一行
    /// </summary>
    public class RptAreaSaleQueryDayDTO
    {
        public string branch_clsno { get; set; }
        public string branch_clsname { get; set; }
        public DateTime? oper_date { get; set; }
        public decimal? sale_qty { get; set; }
        public decimal? sale_amt { get; set; }
    }

    /// <summary>
    /// 区域销售查询[日]
    /// </summary>
    public class RptAreaSaleQueryDayAppService : RptSalesReportAppService<RptAreaSaleQueryDayDTO>
    {
        /// <summary>
        /// 区域销售查询[日]：销售流水 t_rm_saleflow 在起止日期内按门店所属区域与销售日汇总数量、金额
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            SqlFilter f = DateFilter(args, "s.oper_date");
            AddBranchFilters(f, args, "s.branch_no", "br.branch_clsno");
            AddItemFilters(f, args, "s.item_no");
            // Casting oper_date to date folds all times of one day into a single row. The select
            // and GROUP BY expressions must stay identical, or SQL Server rejects the select
            // column. Flow lines with no branch row, or branches with no area, group under a null
            // branch_clsno.
            string sql = "SELECT br.branch_clsno, MAX(ba.branch_clsname) AS branch_clsname, CAST(s.oper_date AS date) AS oper_date,"
                + " SUM(" + FlowQty + ") AS sale_qty, SUM(" + FlowAmt + ") AS sale_amt"
                + " FROM t_rm_saleflow s"
                + " LEFT JOIN t_bd_item_info i ON i.item_no = s.item_no"
                + " LEFT JOIN t_bd_branch_info br ON br.branch_no = s.branch_no"
                + " LEFT JOIN t_bd_branch_area ba ON ba.branch_clsno = br.branch_clsno"
                + " WHERE " + f
                + " GROUP BY br.branch_clsno, CAST(s.oper_date AS date)";
            // Sorted by day first, then by area.
            return f.ToReport(sql, "t.[oper_date], t.[branch_clsno]");
        }
    }
}
