/*
 * Branch pie chart, built on the shared sale-flow chart query.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 门店销售分布[销售数量分析]饼图：每个门店一块，value 为销售数量（退货为负）。
    /// 条件：start_date、end_date 必填，branch_no、branch_clsno、item_clsno、item_brand、supcust_no、item_no 可选
    /// </summary>
    public class ChartBranchSaleAnalysisAppService : ChartSaleAppService<BaseChartWithNotCategoryDecDTO>
    {
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            // Grouping is by branch code, and each slice is labelled with the branch name, or with
            // the code when no branch record matches. The largest slices come first, with ties
            // broken by name.
            return SaleFlowChart(args, "ISNULL(MAX(br.branch_name), s.branch_no) AS name, SUM(" + FlowQty + ") AS value",
                null, "s.branch_no", "value DESC, name");
        }
    }
}
