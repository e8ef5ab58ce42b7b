/*
 * Lottery loss report endpoint. All its behaviour comes from the base report controller, run by a
 * WRptLotteryLossQueryAppService over LotteryLossDTO rows.
 */
using EVMETOR.ESHOP5.Application.WeiXin;
using EVMETOR.ESHOP5.Domain.WeiXin;
using System.Web.Http;

namespace EVMETOR.ESHOP5.WebApi.WeiXin
{
    public class WRptLotteryLossQueryController : BaseReportController<LotteryLossDTO>
    {
        public WRptLotteryLossQueryController()
            : base(new WRptLotteryLossQueryAppService())
        {
        }
    }
}
