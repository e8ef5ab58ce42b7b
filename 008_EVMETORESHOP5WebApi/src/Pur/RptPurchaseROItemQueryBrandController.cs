/*
 * Exposes the RptPurchaseROItemQueryBrandDTO report through BaseReportController, backed by a new
 * RptPurchaseROItemQueryBrandAppService built in the constructor.
 */
using EVMETOR.ESHOP5.Application.Pur;
using EVMETOR.ESHOP5.WebApi;
using System.Net.Http;
using System.Web.Http;

namespace EVMETOR.ESHOP5.WebApi.Pur
{
    public class RptPurchaseROItemQueryBrandController : BaseReportController<RptPurchaseROItemQueryBrandDTO>
    {
        public RptPurchaseROItemQueryBrandController() : base(new RptPurchaseROItemQueryBrandAppService())
        {

        }
    }
}
