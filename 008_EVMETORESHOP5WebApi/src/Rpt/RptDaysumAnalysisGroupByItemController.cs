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
    /// 每天汇总分析（按商品）控制器
    /// </summary>
    public class RptDaysumAnalysisGroupByItemController : BaseReportController<RptDaysumAnalysisDTO>
    {

        /// <summary>
        /// 每天汇总分析（按商品）控制器构造方法。
        /// </summary>
        public RptDaysumAnalysisGroupByItemController()
            : base(new RptDaysumAnalysisGroupByItemAppService())
        {

        }
    }
}
