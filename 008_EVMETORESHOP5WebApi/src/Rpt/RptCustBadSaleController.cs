using EVMETOR.ESHOP5.Application.Rpt;
using System.Net.Http;
using System.Web.Http;
using EVMETOR.ESHOP5.WebApi;
namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    /// <summary>
    /// 会员滞销控制器。
    /// </summary>
    public class RptCustBadSaleController : BaseReportController<RptCustBadSaleDTO>
    {
        /// <summary>
        /// 会员滞销控制器构造方法。
        /// </summary>
        public RptCustBadSaleController()
            : base(new RptCustBadSaleAppService())
        {

        }
    }
}
