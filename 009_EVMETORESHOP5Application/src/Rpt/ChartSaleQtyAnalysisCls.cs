/*
 * Second-level class pie chart of sales quantity.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 中类销售分布[销售数量分析]：每个中类（类别编码前 4 位）一块，value 为销售数量。
    /// 条件：start_date、end_date 必填，branch_no、branch_clsno、item_clsno、item_brand、supcust_no、item_no 可选
    /// </summary>
    public class ChartSaleQtyAnalysisClsAppService : ChartSaleAppService<BaseChartWithNotCategoryDecDTO>
    {
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            // Length 4 keeps two levels, so '010305' counts under '0103'; a two-digit code stays
            // as it is.
            return ClassChart(args, 4);
        }
    }
}
