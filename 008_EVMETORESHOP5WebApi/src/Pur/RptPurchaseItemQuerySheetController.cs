/*
 * Exposes the RptPurchaseItemQuerySheetDTO report through BaseReportController, backed by a new
 * RptPurchaseItemQuerySheetAppService built in the constructor.
 */
using EVMETOR.ESHOP5.Application.Pur;
using System.Net.Http;
using System.Web.Http;

namespace EVMETOR.ESHOP5.WebApi.Pur
{
    public class RptPurchaseItemQuerySheetController : BaseReportController<RptPurchaseItemQuerySheetDTO>
    {
        public RptPurchaseItemQuerySheetController() : base(new RptPurchaseItemQuerySheetAppService())
        {
        }
    }
}
