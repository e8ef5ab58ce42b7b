/*
 * Daily sales report endpoint. The base report controller, run by a WRptSaleDailyAppService over
 * WRptSaleDailyDTO rows, does all the work.
 */
using EVMETOR.ESHOP5.Application.WeiXin;
using EVMETOR.ESHOP5.Domain.WeiXin;
using System.Web.Http;

namespace EVMETOR.ESHOP5.WebApi.WeiXin
{
    public class WRptSaleDailyController : BaseReportController<WRptSaleDailyDTO>
    {
        public WRptSaleDailyController()
            : base(new WRptSaleDailyAppService())
        {
        }
    }
}
