/*
 * Exposes the RptPurchaseROItemQuerySupplyDTO report through BaseReportController, backed by a new
 * RptPurchaseROItemQuerySupplyAppService built in the constructor.
 */
using EVMETOR.ESHOP5.Application.Pur;
using EVMETOR.ESHOP5.WebApi;
using System.Net.Http;
using System.Web.Http;

namespace EVMETOR.ESHOP5.WebApi.Pur
{
    public class RptPurchaseROItemQuerySupplyController : BaseReportController<RptPurchaseROItemQuerySupplyDTO>
    {
        public RptPurchaseROItemQuerySupplyController() : base(new RptPurchaseROItemQuerySupplyAppService())
        {

        }
    }
}
