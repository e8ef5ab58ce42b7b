/*
 * Totals sale-flow quantity and amount per branch area over the date range, one row per area.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 区域销售查询[汇总]的一行
    /// </summary>
    public class RptAreaSaleQuerySumDTO
    {
        public string branch_clsno { get; set; }
        public string branch_clsname { get; set; }
        public decimal? sale_qty { get; set; }
        public decimal? sale_amt { get; set; }
    }

    /// <summary>
    /// 区域销售查询[汇总]
    /// </summary>
    public class RptAreaSaleQuerySumAppService : RptSalesReportAppService<RptAreaSaleQuerySumDTO>
    {
        /// <summary>
        /// 区域销售查询[汇总]：销售流水 t_rm_saleflow 在起止日期内按门店所属区域（t_bd_branch_info.branch_clsno）汇总数量、金额，金额大的在前
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            SqlFilter f = DateFilter(args, "s.oper_date");
            AddBranchFilters(f, args, "s.branch_no", "br.branch_clsno");
            AddItemFilters(f, args, "s.item_no");
            // All joins are left joins, so lines whose branch is missing or has no area fall into
            // one group with a null branch_clsno. MAX picks the area name, which is the same for
            // every row in a group.
            string sql = "SELECT br.branch_clsno, MAX(ba.branch_clsname) AS branch_clsname,"
                + " SUM(" + FlowQty + ") AS sale_qty, SUM(" + FlowAmt + ") AS sale_amt"
                + " FROM t_rm_saleflow s"
                + " LEFT JOIN t_bd_item_info i ON i.item_no = s.item_no"
                + " LEFT JOIN t_bd_branch_info br ON br.branch_no = s.branch_no"
                + " LEFT JOIN t_bd_branch_area ba ON ba.branch_clsno = br.branch_clsno"
                + " WHERE " + f
                + " GROUP BY br.branch_clsno";
            // The largest amount comes first, and branch_clsno breaks ties so the order is
            // repeatable.
            return f.ToReport(sql, "t.[sale_amt] DESC, t.[branch_clsno]");
        }
    }
}
