/*
 * Exposes the RptPurchaseItemQuerySupplyDTO report through BaseReportController, backed by a new
 * RptPurchaseItemQuerySupplyAppService built in the constructor.
 */
using EVMETOR.ESHOP5.Application.Pur;
using System.Net.Http;
using System.Web.Http;

namespace EVMETOR.ESHOP5.WebApi.Pur
{
    public class RptPurchaseItemQuerySupplyController : BaseReportController<RptPurchaseItemQuerySupplyDTO>
    {
        public RptPurchaseItemQuerySupplyController() : base(new RptPurchaseItemQuerySupplyAppService())
        {
        }
    }
}
