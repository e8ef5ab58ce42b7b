using EVMETOR.ESHOP5.Application.Rpt;
using System.Net.Http;
using System.Web.Http;

namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    /// <summary>
    /// admin客户端，ABC分类统计金额视图控制器。
    /// </summary>
    public class RptABCSaleSummaryAmtController : BaseReportController<Application.Rpt.RptABCSaleSummaryAmtDTO>
    {
        /// <summary>
        /// admin客户端，ABC分类统计金额视图控制器构造方法。
        /// </summary>
        public RptABCSaleSummaryAmtController()
            : base(new RptABCSaleSummaryAmtAppService())
        {

        }
    }
}
