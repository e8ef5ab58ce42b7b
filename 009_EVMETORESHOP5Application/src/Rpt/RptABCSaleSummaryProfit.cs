using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// ABC分类统计[利润]的一行
    /// </summary>
    public class RptABCSaleSummaryProfitDTO : RptABCSaleSummaryAmtDTO
    {
    }

    /// <summary>
    /// ABC分类统计[利润]
    /// </summary>
    public class RptABCSaleSummaryProfitAppService : RptABCSaleAppService<RptABCSaleSummaryProfitDTO>
    {
        /// <summary>
        /// ABC分类统计[利润]：按商品的毛利分 A、B、C 类（见 RptABCSaleAppService）
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            return BuildABC(args, true, false);
        }
    }
}
