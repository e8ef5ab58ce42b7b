using System.Net.Http;
using System.Web.Http;
using EVMETOR.ESHOP5.WebApi;
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Application.Rpt;
using Newtonsoft.Json.Linq;
using EVMETOR.ESHOP5.Common;

namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    /// <summary>
    /// 滞销分析[消费单位]控制器
    /// </summary>
    public class RptSalelessnessAnalysisController : BaseReportController<RptSalelessnessAnalysisDTO>
    {
        /// <summary>
        /// 滞销分析控制器构造方法。
        /// </summary>
        public RptSalelessnessAnalysisController()
            : base(new RptSalelessnessAnalysisAppService())
        {

        }
    }
}
