/*
 * Brand pie chart of sales quantity, the only chart here that joins the brand table.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 品牌销售分布[销售数量分析]：每个品牌一块，value 为销售数量。
    /// 条件：start_date、end_date 必填，branch_no、branch_clsno、item_clsno、item_brand、supcust_no、item_no 可选
    /// </summary>
    public class ChartSaleQtyAnalysisBrandAppService : ChartSaleAppService<BaseChartWithNotCategoryDecDTO>
    {
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            // Grouping is on i.item_brand, so items with no brand, and lines whose item record is
            // missing, form a single NULL group labelled '无品牌'. The largest slices come first.
            return SaleFlowChart(args, "ISNULL(MAX(b.item_brandname), ISNULL(i.item_brand, '无品牌')) AS name, SUM(" + FlowQty + ") AS value",
                " LEFT JOIN t_bd_item_brand b ON b.item_brand = i.item_brand", "i.item_brand", "value DESC, name");
        }
    }
}
