using EVMETOR.ESHOP5.Application.Rpt;
using System.Net.Http;
using System.Web.Http;
using Newtonsoft.Json.Linq;
using EVMETOR.ESHOP5.WebApi;
namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    /// <summary>
    /// 门店日销售汇总分析(天)控制器。
    /// </summary>
    public class RptBranchSaleReportController : BaseReportController<RptBranchSaleReportDTO>
    {
        /// <summary>
        /// 门店日销售汇总分析(天)控制器。
        /// </summary>
        public RptBranchSaleReportController()
            : base(new RptBranchSaleReportAppService())
        {

        }
    }
}
