using System.Net.Http;
using System.Web.Http;
using EVMETOR.ESHOP5.WebApi;
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Application.Rpt;

namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    /// <summary>
    /// 门店进销存分析[月份款号]控制器。
    /// </summary>
    public class RptMonthJXCBranchSumAnalysisController : BaseReportController<RptMonthJXCBranchSumAnalysisDTO>
    {
        /// <summary>
        /// 门店进销存分析[月份款号]控制器构造方法。
        /// </summary>
        public RptMonthJXCBranchSumAnalysisController()
            : base(new RptMonthJXCBranchSumAnalysisAppService())
        {

        }
    }
}
