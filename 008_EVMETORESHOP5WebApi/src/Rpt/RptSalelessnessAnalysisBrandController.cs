using System.Net.Http;
using System.Web.Http;
using EVMETOR.ESHOP5.WebApi;
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Application.Rpt;

namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    /// <summary>
    /// 滞销分析[品牌]控制器
    /// </summary>
    public class RptSalelessnessAnalysisBrandController : BaseReportController<RptSalelessnessAnalysisBrandDTO>
    {
        /// <summary>
        /// 滞销分析[品牌]控制器构造方法。
        /// </summary>
        public RptSalelessnessAnalysisBrandController()
            : base(new RptSalelessnessAnalysisBrandAppService())
        {

        }
    }
}
