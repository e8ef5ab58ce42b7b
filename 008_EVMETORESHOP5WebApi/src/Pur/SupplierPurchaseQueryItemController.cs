/*
 * Serves the supplier purchase item report through BaseReportController, with the app service
 * either built here or passed in.
 */
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Application.Pur;
using EVMETOR.ESHOP5.WebApi;
using System.Net.Http;
using System.Web.Http;

namespace EVMETOR.ESHOP5.WebApi.Pur
{
    public class SupplierPurchaseQueryItemController : BaseReportController<SupplierPurchaseQueryItemDTO>
    {

        public SupplierPurchaseQueryItemController() : base(new SupplierPurchaseQueryItemAppService())
        {

        }

        public SupplierPurchaseQueryItemController(SupplierPurchaseQueryItemAppService appService) : base(appService)
        {
        }

        /// <summary>
        /// Gives typed report access by casting the inherited BaseAS. The explicit cast throws
        /// InvalidCastException if BaseAS is some other service type.
        /// </summary>
        protected BaseReportAppService<SupplierPurchaseQueryItemDTO> ReportAS
        {
            get
            {
                return (BaseReportAppService<SupplierPurchaseQueryItemDTO>)BaseAS;
            }
        }

    }
}
