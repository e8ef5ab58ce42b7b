/*
 * Serves the RptSaleManPayWaySumDTO report through BaseReportController, backed by a new
 * RptSaleManPayWaySumAppService.
 */
using EVMETOR.ESHOP5.Application.Rpt;
using System.Net.Http;
using System.Web.Http;

namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    public class RptSaleManPayWaySumController : BaseReportController<RptSaleManPayWaySumDTO>
    {
        public RptSaleManPayWaySumController()
            : base(new RptSaleManPayWaySumAppService())
        {

        }
    }
}
