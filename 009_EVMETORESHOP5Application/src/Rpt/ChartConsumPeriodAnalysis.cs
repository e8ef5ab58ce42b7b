/*
 * Hourly sales-quantity chart per branch; it differs from the amount version only in summing
 * FlowQty.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 消费时段分析[销售数量分析]：每个门店一组（category），每个小时一个点（name），value 为销售数量。
    /// 条件：start_date、end_date 必填，branch_no、branch_clsno、item_clsno、item_brand、supcust_no、item_no 可选
    /// </summary>
    public class ChartConsumPeriodAnalysisAppService : ChartSaleAppService<BaseChartWithCategoryDTO>
    {
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            // PeriodChart supplies the grouping, labels and order; only the summed figure is
            // chosen here.
            return PeriodChart(args, FlowQty);
        }
    }
}
