using EVMETOR.ESHOP5.Application.Rpt;
using System.Net.Http;
using System.Web.Http;


namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    /// <summary>
    /// 企业客户端，仓库ABC分类金额视图控制器。
    /// </summary>
    public class RptABCSaleWhSummaryAmtController : BaseReportController<Application.Rpt.RptABCSaleWhSummaryAmtDTO>
    {
        /// <summary>
        /// 企业客户端，仓库ABC分类金额视图控制器构造方法。
        /// </summary>
        public RptABCSaleWhSummaryAmtController()
            : base(new RptABCSaleWhSummaryAmtAppService())
        {

        }
    }
}
