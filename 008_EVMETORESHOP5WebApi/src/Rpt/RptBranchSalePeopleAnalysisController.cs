using EVMETOR.ESHOP5.Application.Rpt;
using System.Net.Http;
using System.Web.Http;

namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    /// <summary>
    /// 门店品牌评价分析控制器。
    /// </summary>
    public class RptBranchSalePeopleAnalysisController : BaseReportController<RptBranchSalePeopleAnalysisDTO>
    {
        /// <summary>
        /// 门店品牌评价分析控制器。
        /// </summary>
        public RptBranchSalePeopleAnalysisController()
            : base(new RptBranchSalePeopleAnalysisAppService())
        {

        }
    }
}
