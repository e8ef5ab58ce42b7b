/*
 * Holds the User-Agent string for outbound delivery-platform requests and a helper that passes
 * error messages to Logger.Fatal with a fixed prefix.
 */
using EVMETOR.ESHOP5.Common;

namespace EVMETOR.ISHOP4.WEBSERVICE
{
    /// <summary>
    /// PosService 的其余部分：外送平台请求的 User-Agent 与错误日志
    /// </summary>
    public partial class PosService
    {
        private static readonly string DefaultUserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; SV1; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";

        /// <summary>
        /// 记错误日志
        /// </summary>
        private void SaveErrorLog(string message)
        {
            Logger.Fatal("PosService: " + message);
        }
    }
}
