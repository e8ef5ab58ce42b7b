/*
 * Lottery records report endpoint. The base report controller, run by a
 * WRptLotteryRecordsAppService over LRecordDTO rows, does all the work.
 */
using EVMETOR.ESHOP5.Application.WeiXin;
using EVMETOR.ESHOP5.Domain.WeiXin;
using System.Web.Http;

namespace EVMETOR.ESHOP5.WebApi.WeiXin
{
    public class WRptLotteryRecordsController : BaseReportController<LRecordDTO>
    {
        public WRptLotteryRecordsController()
            : base(new WRptLotteryRecordsAppService())
        {
        }
    }
}
