/*
 * Builds the member versus non-member sales-quantity chart by giving the inherited sale-flow chart
 * builder a select list that labels rows with the VipOrNot expression and sums FlowQty.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 会员销售分布[销售数量分析]：会员与非会员两块，value 为销售数量（件数，取整）。
    /// 条件：start_date、end_date 必填，branch_no、branch_clsno、item_clsno、item_brand、supcust_no、item_no 可选
    /// </summary>
    public class ChartVipSaleRateAnalysisAppService : ChartSaleAppService<BaseChartWithNotCategoryIntDTO>
    {
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            // VipOrNot is both the name column and the grouping key, so each distinct value it
            // yields becomes one slice; the int cast drops any fractional quantity.
            return SaleFlowChart(args, VipOrNot + " AS name, CAST(SUM(" + FlowQty + ") AS int) AS value", null, VipOrNot, "name");
        }
    }
}
