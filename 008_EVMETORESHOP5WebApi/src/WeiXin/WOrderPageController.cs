/*
 * Exposes a POST action that reads a "func" value from a JSON body and asks the order-page service
 * for a token, which it returns in a single-value response. The constructor gives a new
 * WOrderPageAppService to the base report controller, and WPAS casts the stored service back to
 * that type so GetToken can be called. A missing argument, a false service result and any
 * exception all come back as success = false with a message, not as an HTTP error.
 */
using Newtonsoft.Json.Linq;
using EVMETOR.ESHOP5.Application.WeiXin;
using EVMETOR.ESHOP5.Common;
using System;
using System.Web.Http;

namespace EVMETOR.ESHOP5.WebApi.WeiXin
{
    public class WOrderPageController : BaseReportController<WOrderPageDTO>
    {
        public WOrderPageController() : base(new WOrderPageAppService()) { }

        /// <summary>
        /// The cast works because BaseAS holds the WOrderPageAppService passed to the base
        /// constructor above.
        /// </summary>
        protected WOrderPageAppService WPAS { get { return (WOrderPageAppService)this.BaseAS; } }

        [HttpPost]
        public virtual QueryOneResponseDTO<string> GetToken([FromBody]JObject data)
        {
            var responseDto = new QueryOneResponseDTO<string>();
            try
            {
                if (data == null)
                {
                    responseDto.success = false;
                    responseDto.message = string.Format(Message.ArgNull, "data");
                    return responseDto;
                }

                // This only catches a missing key. An explicit JSON null gives a null-typed
                // JValue, not a C# null, so it gets past this check and converts to a null func.
                if (data["func"] == null)
                {
                    responseDto.success = false;
                    responseDto.message = string.Format(Message.ArgNull, "func");
                    return responseDto;
                }

                var func = data["func"].ToObject<string>();

                var errMessage = string.Empty;
                var token = string.Empty;
                // The service reports failure through its return value and errMessage; the token is
                // only sent back when it returns true.
                var success = WPAS.GetToken(func, out token, out errMessage);
                if (!success)
                {
                    responseDto.success = false;
                    responseDto.message = errMessage;
                    return responseDto;
                }

                responseDto.data = token;
                return responseDto;
            }
            catch (Exception exception)
            {
                responseDto.success = false;
                responseDto.message = exception.Message;
                return responseDto;
            }
        }
    }
}
