/*
 * Lottery winning-record report controller that adds two POST actions to the base report
 * behaviour. CashPrize sends a list of winning records from the body to the service and turns a
 * Failed state code into an error response. GetLotteryActivities returns the service's activity
 * list. Both cast ReportAS to WRptLotteryQueryAppService, which matches the type given to the
 * constructor.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Application.WeiXin;
using EVMETOR.ESHOP5.Common;
using System.Collections.Generic;
using System.Web.Http;

namespace EVMETOR.ESHOP5.WebApi.WeiXin
{
    /// <summary>
    /// 活动信息
    /// </summary>
    public class WRptLotteryQueryController : BaseReportController<LWinningRecordDTO>
    {
        public WRptLotteryQueryController() : base(new WRptLotteryQueryAppService()) { }

        [HttpPost]
        public BaseResponseDTO CashPrize([FromBody]JObject data)
        {
            var responseDto = new BaseResponseDTO();

            if (data == null)
            {
                responseDto.success = false;
                responseDto.message = string.Format(Message.ArgNull, "data");
                return responseDto;
            }

            if (data["cashList"] == null)
            {
                responseDto.success = false;
                responseDto.message = string.Format(Message.ArgNull, "cashList");
                return responseDto;
            }
            // This action has no try/catch, so an exception from converting a cashList that is not
            // an array of record objects reaches Web API. An empty array is passed on to the
            // service unchanged.
            var cashList = data["cashList"].ToObject<List<LWinningRecordDTO>>();

            var result = ((WRptLotteryQueryAppService)ReportAS).CashPrize(cashList);

            // Only a Failed state code marks the response as failed. Any other code returns this
            // new DTO as created.
            var dto = new BaseResponseDTO();
            if (result.StateCode == StateCode.Failed)
            {
                dto.success = false;
                dto.message =result.Message;
            }

            return dto;
        }


        [HttpPost]
        public QueryOneResponseDTO<List<LotteryActivityDTO>> GetLotteryActivities([FromBody]JObject data) 
        {
            // The request body is not used. The activity list depends only on the service.
            var activities = ((WRptLotteryQueryAppService)ReportAS).GetLotteryActivities();
            return new QueryOneResponseDTO<List<LotteryActivityDTO>> { data = activities };
        }
    }
}
