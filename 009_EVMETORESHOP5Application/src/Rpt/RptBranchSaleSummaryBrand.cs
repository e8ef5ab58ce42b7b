/*
 * Totals sale-flow quantity and amount per branch and item brand within the date range.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 门店品牌销售汇总分析的一行
    /// </summary>
    public class RptBranchSaleSummaryBrandDTO
    {
        public string branch_no { get; set; }
        public string branch_name { get; set; }
        public string item_brand { get; set; }
        public string item_brandname { get; set; }
        public decimal? sale_qty { get; set; }
        public decimal? sale_amt { get; set; }
    }

    /// <summary>
    /// 门店品牌销售汇总分析
    /// </summary>
    public class RptBranchSaleSummaryBrandAppService : RptSalesReportAppService<RptBranchSaleSummaryBrandDTO>
    {
        /// <summary>
        /// 门店品牌销售汇总分析：销售流水 t_rm_saleflow 在起止日期内按门店与商品品牌汇总数量、金额
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            SqlFilter f = DateFilter(args, "s.oper_date");
            AddBranchFilters(f, args, "s.branch_no", "br.branch_clsno");
            AddItemFilters(f, args, "s.item_no");
            // The brand name prefers the brand table and falls back to the name stored on the item
            // when the brand has no row; MAX picks one when items of the same brand carry
            // different names. Items missing from the item master group under a null brand.
            string sql = "SELECT s.branch_no, MAX(br.branch_name) AS branch_name,"
                + " i.item_brand, MAX(ISNULL(b.item_brandname, i.item_brandname)) AS item_brandname,"
                + " SUM(" + FlowQty + ") AS sale_qty, SUM(" + FlowAmt + ") AS sale_amt"
                + " FROM t_rm_saleflow s"
                + " LEFT JOIN t_bd_item_info i ON i.item_no = s.item_no"
                + " LEFT JOIN t_bd_branch_info br ON br.branch_no = s.branch_no"
                + " LEFT JOIN t_bd_item_brand b ON b.item_brand = i.item_brand"
                + " WHERE " + f
                + " GROUP BY s.branch_no, i.item_brand";
            // Within each branch, brands with a higher amount come first, and the brand code
            // breaks ties.
            return f.ToReport(sql, "t.[branch_no], t.[sale_amt] DESC, t.[item_brand]");
        }
    }
}
