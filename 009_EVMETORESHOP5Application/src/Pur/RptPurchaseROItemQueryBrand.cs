/*
 * Brand report for purchase returns. It has the same shape as the receipt version, but passes
 * Return and writes its sums to ret_qty and ret_amt.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Pur
{
    /// <summary>
    /// 采购退货查询[品牌]的一行
    /// </summary>
    public class RptPurchaseROItemQueryBrandDTO
    {
        public string item_brand { get; set; }
        public string item_brandname { get; set; }
        public decimal? ret_qty { get; set; }
        public decimal? ret_amt { get; set; }
    }

    /// <summary>
    /// 采购退货查询[品牌]
    /// </summary>
    public class RptPurchaseROItemQueryBrandAppService : PurSheetReportAppService<RptPurchaseROItemQueryBrandDTO>
    {
        /// <summary>
        /// 已审核的采购退货单（RO）按品牌（商品的 item_brand）合计数量（real_qty）与金额（sub_amt）；条件见 PurSheetReportAppService
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            // Grouping is on i.item_brand from a LEFT JOIN, so lines with no brand or no item
            // record fall into a single NULL-brand row. The name comes from the brand table,
            // falling back to the item's own brand name; MAX only satisfies the GROUP BY.
            return Build(args, new[] { Return },
                "i.item_brand AS item_brand, MAX(ISNULL(b.item_brandname, i.item_brandname)) AS item_brandname,"
                + " SUM(d.real_qty) AS ret_qty, SUM(d.sub_amt) AS ret_amt",
                "i.item_brand", "t.[item_brand]");
        }
    }
}
