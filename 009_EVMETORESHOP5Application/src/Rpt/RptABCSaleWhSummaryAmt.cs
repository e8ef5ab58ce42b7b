/*
 * Extends the amount ABC row with branch columns and asks the shared builder for a per-branch
 * ranking, so each branch gets its own total and its own A/B/C split.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 仓库ABC分类统计[金额]的一行
    /// </summary>
    public class RptABCSaleWhSummaryAmtDTO : RptABCSaleSummaryAmtDTO
    {
        /// <summary>
        /// These are filled because perBranch adds r.branch_no and br.branch_name to the select.
        /// </summary>
        public string branch_no { get; set; }
        public string branch_name { get; set; }
    }

    /// <summary>
    /// 仓库ABC分类统计[金额]
    /// </summary>
    public class RptABCSaleWhSummaryAmtAppService : RptABCSaleAppService<RptABCSaleWhSummaryAmtDTO>
    {
        /// <summary>
        /// 仓库ABC分类统计[金额]：每个机构（门店/仓库）内按商品的销售金额分 A、B、C 类（见 RptABCSaleAppService）
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            return BuildABC(args, false, true);
        }
    }
}
