using System.Net.Http;
using System.Web.Http;
using EVMETOR.ESHOP5.WebApi;
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Application.Rpt;

namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    /// <summary>
    /// 滞销分析[条码]控制器
    /// </summary>
    public class RptSalelessnessAnalysisBarcodeController : BaseReportController<RptSalelessnessAnalysisBarcodeDTO>
    {
        /// <summary>
        /// 滞销分析[条码]控制器构造方法。
        /// </summary>
        public RptSalelessnessAnalysisBarcodeController()
            : base(new RptSalelessnessAnalysisBarcodeAppService())
        {

        }
    }
}
