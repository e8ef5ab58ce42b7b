using EVMETOR.ESHOP5.Application.Rpt;
using System.Net.Http;
using System.Web.Http;

namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    /// <summary>
    /// admin客户端，ABC分类统计利润视图控制器。
    /// </summary>
    public class RptABCSaleSummaryProfitController : BaseReportController<Application.Rpt.RptABCSaleSummaryProfitDTO>
    {
        /// <summary>
        /// admin客户端，ABC分类统计利润视图控制器构造方法。
        /// </summary>
        public RptABCSaleSummaryProfitController()
            : base(new RptABCSaleSummaryProfitAppService())
        {

        }
    }
}
