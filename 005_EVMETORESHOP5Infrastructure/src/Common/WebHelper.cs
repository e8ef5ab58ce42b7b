using System.Web;

namespace EVMETOR.Common
{
    /// <summary>
    /// 数据库连接类型：Default 为配置的连接，AB 为 EvmetorRepository.SetAbStr 设置的连接
    /// </summary>
    public enum EnumConType
    {
        Default = 0,
        AB = 1,
        /// <summary>演示连接（GetConType 不会给出）</summary>
        Demo = 2,
        /// <summary>经由 Web 服务的连接（GetConType 不会给出）</summary>
        WebService = 3
    }

    public static class WebHelper
    {
        /// <summary>
        /// 当前操作员的连接类型，取自登录时写入的 SessionVar cookie 的 ConType 值；无请求或无 cookie 时为 Default
        /// </summary>
        public static EnumConType GetConType()
        {
            var context = HttpContext.Current;
            var cookie = context == null ? null : context.Request.Cookies["SessionVar"];
            if (cookie != null && HttpUtility.UrlDecode(cookie.Values["ConType"]) == EnumConType.AB.ToString())
            {
                return EnumConType.AB;
            }
            return EnumConType.Default;
        }
    }
}
