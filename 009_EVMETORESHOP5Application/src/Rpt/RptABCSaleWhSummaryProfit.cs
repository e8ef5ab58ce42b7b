/*
 * Builds the per-branch profit ABC report: rows keep the amount report's columns unchanged, and
 * the whole query comes from the shared BuildABC of the base service.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 仓库ABC分类统计[利润]的一行
    /// </summary>
    public class RptABCSaleWhSummaryProfitDTO : RptABCSaleWhSummaryAmtDTO
    {
    }

    /// <summary>
    /// 仓库ABC分类统计[利润]
    /// </summary>
    public class RptABCSaleWhSummaryProfitAppService : RptABCSaleAppService<RptABCSaleWhSummaryProfitDTO>
    {
        /// <summary>
        /// 仓库ABC分类统计[利润]：每个机构（门店/仓库）内按商品的毛利分 A、B、C 类（见 RptABCSaleAppService）
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            // Differs from the company-wide profit report's call only in its last argument, true
            // here and false there.
            return BuildABC(args, true, true);
        }
    }
}
