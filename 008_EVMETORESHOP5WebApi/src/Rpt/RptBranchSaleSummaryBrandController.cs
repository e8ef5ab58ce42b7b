/*
 * Serves the branch brand sales summary report through BaseReportController, with the app service
 * either built by the default constructor or passed in by the caller.
 */
using EVMETOR.ESHOP5.Application.Rpt;
using System.Net.Http;
using System.Web.Http;
using EVMETOR.ESHOP5.WebApi;

namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    /// <summary>
    /// 门店品牌销售汇总分析控制器。
    /// </summary>
    public class RptBranchSaleSummaryBrandController : BaseReportController<RptBranchSaleSummaryBrandDTO>
    {
        /// <summary>
        /// 门店品牌销售汇总分析控制器构造方法。
        /// </summary>
        public RptBranchSaleSummaryBrandController()
            : base(new RptBranchSaleSummaryBrandAppService())
        {

        }

        /// <summary>
        /// Takes an already built app service instead of constructing a new one.
        /// </summary>
        public RptBranchSaleSummaryBrandController(RptBranchSaleSummaryBrandAppService appService)
            : base(appService)
        {

        }
    }
}
