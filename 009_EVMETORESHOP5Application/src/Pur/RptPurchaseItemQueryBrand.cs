/*
 * Brand report for purchase receipts. The service supplies Build with the select list, grouping
 * and order, and the SELECT aliases are exactly the property names of
 * RptPurchaseItemQueryBrandDTO.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Pur
{
    /// <summary>
    /// 采购进货查询[品牌]的一行
    /// </summary>
    public class RptPurchaseItemQueryBrandDTO
    {
        public string item_brand { get; set; }
        public string item_brandname { get; set; }
        public decimal? in_qty { get; set; }
        public decimal? in_amt { get; set; }
    }

    /// <summary>
    /// 采购进货查询[品牌]
    /// </summary>
    public class RptPurchaseItemQueryBrandAppService : PurSheetReportAppService<RptPurchaseItemQueryBrandDTO>
    {
        /// <summary>
        /// 已审核的采购收货单（PI）按品牌（商品的 item_brand）合计数量（real_qty）与金额（sub_amt）；条件见 PurSheetReportAppService
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            // Grouping is on i.item_brand from a LEFT JOIN, so lines whose item has no brand or no
            // item record fall into a single NULL-brand row. The name comes from the brand table,
            // falling back to the name stored on the item; MAX is needed only because the name is
            // not in the GROUP BY.
            return Build(args, new[] { Receipt },
                "i.item_brand AS item_brand, MAX(ISNULL(b.item_brandname, i.item_brandname)) AS item_brandname,"
                + " SUM(d.real_qty) AS in_qty, SUM(d.sub_amt) AS in_amt",
                "i.item_brand", "t.[item_brand]");
        }
    }
}
