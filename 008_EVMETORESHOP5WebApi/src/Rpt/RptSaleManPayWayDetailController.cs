/*
 * Serves the RptSaleManPayWayDetailDTO report through BaseReportController, backed by a new
 * RptItemSaleManWayDetailAppService.
 */
using EVMETOR.ESHOP5.Application.Rpt;
using System.Net.Http;
using System.Web.Http;

namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    public class RptSaleManPayWayDetailController : BaseReportController<RptSaleManPayWayDetailDTO>
    {
        public RptSaleManPayWayDetailController()
            : base(new RptItemSaleManWayDetailAppService())
        {

        }
    }
}
