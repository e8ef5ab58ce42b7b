/*
 * Reuses the slow-selling item query with byBranch true, so rows are split per branch and item
 * instead of being merged per item.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 商品滞销分析（厂商）：每个仓库一行一商品，列出仓库中当前库存大于 0、start_date..end_date 的销量不超过
    /// max_sale_qty（缺省 0）的商品及其主供应商（厂商）、最后销售时间；supcust_no 条件只取该厂商的商品。
    /// 其余条件同商品滞销分析。
    /// </summary>
    public class RptBadSaleItemWhAppService : RptStockReportAppService<RptBadsaleItemDTO>
    {
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            return RptBadsaleItemAppService.BadSaleSql(args, true);
        }
    }
}
