/*
 * Authorization filter that lets a request through when the action or controller allows anonymous
 * access, or when GlobalContext.Gvar yields a non-empty operator id. Otherwise it answers 401 with
 * a BaseResponseDTO body.
 */
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.PublicComponent;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;

namespace EVMETOR.ESHOP5.WebApi
{
    /// <summary>
    /// 要求已登录：操作员取自 GlobalContext.Gvar（会话，或会话为空时的操作员 cookie）；
    /// 没有操作员时应答 401。标了 AllowAnonymous 的控制器或方法不检查。
    /// </summary>
    public class EvmetorAuthorizeAttribute : AuthorizationFilterAttribute
    {
        public override void OnAuthorization(HttpActionContext actionContext)
        {
            if (actionContext.ActionDescriptor.GetCustomAttributes<AllowAnonymousAttribute>().Any()
                || actionContext.ControllerContext.ControllerDescriptor.GetCustomAttributes<AllowAnonymousAttribute>().Any())
            {
                return;
            }

            GlobalVar gvar = null;
            try
            {
                // Reading Gvar may throw. Such an exception is logged, and gvar stays null.
                gvar = GlobalContext.Gvar;
            }
            catch (Exception ex)
            {
                // 读不到会话或 cookie 设置时按未登录处理
                Logger.Error(ex);
            }

            if (gvar == null || string.IsNullOrEmpty(gvar.OperId))
            {
                // Setting Response in an authorization filter stops Web API before the action
                // runs. The body keeps the success/message shape, so clients read it like any
                // other failure.
                actionContext.Response = actionContext.Request.CreateResponse(HttpStatusCode.Unauthorized,
                    new BaseResponseDTO { success = false, message = "未登录或登录已超时，请重新登录" });
            }
        }
    }
}
