using System.Net.Http;
using System.Web.Http;
using EVMETOR.ESHOP5.WebApi;
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Application.Rpt;

namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    /// <summary>
    /// 滞销分析[小类]控制器
    /// </summary>
    public class RptSalelessnessAnalysisClassController : BaseReportController<RptSalelessnessAnalysisClassDTO>
    {
        /// <summary>
        /// 滞销分析[小类]控制器构造方法。
        /// </summary>
        public RptSalelessnessAnalysisClassController()
            : base(new RptSalelessnessAnalysisClassAppService())
        {

        }
    }
}
