/*
 * Pie chart of sales amount, split into member and non-member sales.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 会员销售分布[销售金额分析]：会员与非会员两块，value 为销售金额。
    /// 条件：start_date、end_date 必填，branch_no、branch_clsno、item_clsno、item_brand、supcust_no、item_no 可选
    /// </summary>
    public class ChartVipSaleRateAmtAnalysisAppService : ChartSaleAppService<BaseChartWithNotCategoryDecDTO>
    {
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            // The same CASE text serves as both the label and the GROUP BY key, so there are at
            // most two rows. A NULL or empty card_id counts as non-member.
            return SaleFlowChart(args, VipOrNot + " AS name, SUM(" + FlowAmt + ") AS value", null, VipOrNot, "name");
        }
    }
}
