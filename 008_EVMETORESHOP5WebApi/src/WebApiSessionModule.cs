/*
 * Registers an HTTP module at application start. After a Web API controller handler has been
 * chosen, the module wraps it in a handler that carries the session marker interfaces, so the
 * session state module loads the session for Web API requests. URLs containing login or procode
 * get a writable session; all others get a read-only one. The wrapper forwards every call to the
 * original handler.
 */
using System;
using System.Web;
using System.Web.Http.WebHost;
using System.Web.SessionState;

[assembly: PreApplicationStartMethod(typeof(EVMETOR.ESHOP5.WebApi.WebApiSessionModule), "Register")]

namespace EVMETOR.ESHOP5.WebApi
{
    /// <summary>
    /// 让 Web API 请求有会话（GlobalContext.Gvar 从会话读操作员）。Mono 的 SessionStateModule 只看处理程序是否实现
    /// IRequiresSessionState，不理会 Global.asax 里的 SetSessionStateBehavior，Web API 的 HttpControllerHandler 因而没有会话。
    /// 本模块在映射处理程序之后给它套一层带会话标记的外壳，规则与 Global.asax 相同：URL 含 login 或 procode 的可写，其余只读。
    /// </summary>
    public class WebApiSessionModule : IHttpModule
    {
        /// <summary>
        /// 应用启动前注册本模块
        /// </summary>
        public static void Register()
        {
            // Called through the assembly-level PreApplicationStartMethod attribute, because
            // modules must be registered before the application starts.
            HttpApplication.RegisterModule(typeof(WebApiSessionModule));
        }

        public void Init(HttpApplication application)
        {
            // PostMapRequestHandler comes after the handler is chosen and before session state is
            // acquired, so the wrapper is in place when the session module checks the handler.
            application.PostMapRequestHandler += OnPostMapRequestHandler;
        }

        public void Dispose()
        {
        }

        private static void OnPostMapRequestHandler(object sender, EventArgs e)
        {
            HttpContext context = ((HttpApplication)sender).Context;
            // Handlers other than HttpControllerHandler are left unchanged.
            var handler = context.Handler as HttpControllerHandler;
            if (handler == null)
            {
                return;
            }
            // The raw URL is lowercased and includes the query string. So /api/Login/Login gets a
            // writable session, and so does /api/x/Query?from=login.
            string url = context.Request.RawUrl.ToLower();
            context.Handler = url.Contains("login") || url.Contains("procode")
                ? new SessionHandler(handler)
                : new ReadOnlySessionHandler(handler);
        }

        /// <summary>
        /// The wrapper adds IRequiresSessionState and forwards the synchronous and asynchronous
        /// calls to the inner handler.
        /// </summary>
        private class SessionHandler : IHttpAsyncHandler, IRequiresSessionState
        {
            private readonly IHttpAsyncHandler _inner;

            public SessionHandler(IHttpAsyncHandler inner)
            {
                _inner = inner;
            }

            public bool IsReusable
            {
                // Each request builds its own wrapper around its own inner handler, so the wrapper
                // is not reused.
                get { return false; }
            }

            public void ProcessRequest(HttpContext context)
            {
                _inner.ProcessRequest(context);
            }

            public IAsyncResult BeginProcessRequest(HttpContext context, AsyncCallback cb, object extraData)
            {
                return _inner.BeginProcessRequest(context, cb, extraData);
            }

            public void EndProcessRequest(IAsyncResult result)
            {
                _inner.EndProcessRequest(result);
            }
        }

        /// <summary>
        /// IReadOnlySessionState requests a read-only session, which does not take the exclusive
        /// session lock that writable requests hold.
        /// </summary>
        private class ReadOnlySessionHandler : SessionHandler, IReadOnlySessionState
        {
            public ReadOnlySessionHandler(IHttpAsyncHandler inner) : base(inner)
            {
            }
        }
    }
}
