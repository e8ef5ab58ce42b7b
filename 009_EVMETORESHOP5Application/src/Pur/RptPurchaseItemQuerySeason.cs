/*
 * Year-and-season report for purchase receipts. Build receives the select list, grouping and
 * order, and the SELECT aliases match the properties of RptPurchaseItemQuerySeasonDTO.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Pur
{
    /// <summary>
    /// 采购进货查询[季节]的一行
    /// </summary>
    public class RptPurchaseItemQuerySeasonDTO
    {
        public string year_no { get; set; }
        public string season_no { get; set; }
        public string season_name { get; set; }
        public decimal? in_qty { get; set; }
        public decimal? in_amt { get; set; }
    }

    /// <summary>
    /// 采购进货查询[季节]
    /// </summary>
    public class RptPurchaseItemQuerySeasonAppService : PurSheetReportAppService<RptPurchaseItemQuerySeasonDTO>
    {
        /// <summary>
        /// 已审核的采购收货单（PI）按商品的年份与季节（year_no、season_no）合计数量（real_qty）与金额（sub_amt）；条件见 PurSheetReportAppService
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            // Grouping is on the pair (year_no, season_no), so the same season code under two
            // different years gives two rows. The season name is looked up by season code alone,
            // through sc.season_id. Default order is year, then season.
            return Build(args, new[] { Receipt },
                "i.year_no AS year_no, i.season_no AS season_no, MAX(sc.season_name) AS season_name,"
                + " SUM(d.real_qty) AS in_qty, SUM(d.sub_amt) AS in_amt",
                "i.year_no, i.season_no", "t.[year_no], t.[season_no]");
        }
    }
}
