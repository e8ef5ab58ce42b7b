/*
 * Application lifecycle hooks for the site. Startup configures log4net, the Web API route, an
 * optional patch assembly's virtual path provider, pre-generated Entity Framework mapping views
 * and the WeChat login flag in GlobalContext, then starts the timed tasks. For each request, the
 * session is made read-only unless the URL mentions login or procode, and bare numeric URLs are
 * redirected to DCLogin.aspx. Unhandled errors are logged through Logger as fatal.
 */
using log4net.Config;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using EVMETOR.ESHOP5.PublicComponent;
using EVMETOR.ESHOP5.WebApi;
using EVMETOR.ESHOP5.WebApi.Timingtask;
using System;
using System.Data.Entity.Core.Mapping;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Hosting;
using System.Web.Http;
using System.Web.SessionState;

namespace EVMETOR.ESHOP5.Web
{
    public class Global : HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {
            // ConfigureAndWatch reloads the logging settings whenever l4n.config changes; it runs
            // first so that anything logged later in startup is captured.
            XmlConfigurator.ConfigureAndWatch(new FileInfo(Server.MapPath("~/l4n.config")));

            // Both the controller and the action come from the path, e.g. api/Login/Login, which
            // is the address Do.aspx posts its login to.
            GlobalConfiguration.Configuration.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{action}"
            );

            // The patch assembly is optional; when it is present, its type deriving directly from
            // VirtualPathProvider is registered so it can serve virtual files.
            var filePath = Path.Combine(HttpRuntime.BinDirectory, "EVMETOR.ESHOP5.Patch.dll");
            if (File.Exists(filePath))
            {
                var assembly = Assembly.LoadFrom(filePath);
                // Only direct subclasses count, and SingleOrDefault throws if there are two, which
                // would stop startup; with none, nothing is registered.
                var type = assembly.GetTypes().Where(t => t.BaseType == typeof(VirtualPathProvider))
                    .SingleOrDefault();
                if (type != default(Type))
                {
                    var provider = Activator.CreateInstance(type) as VirtualPathProvider;
                    if (provider != null)
                    {
                        HostingEnvironment.RegisterVirtualPathProvider(provider);
                    }
                }
            }

            // Generating the mapping views here moves that cost off the first query; the error
            // list passed in is not read afterwards.
            using (var db = new EvmetorRepository())
            {
                var eef = ((System.Data.Entity.Infrastructure.IObjectContextAdapter)db).ObjectContext;
                var mcsiXml = eef.MetadataWorkspace.GetItemCollection(System.Data.Entity.Core.Metadata.Edm.DataSpace.CSSpace);
                var msl = (StorageMappingItemCollection)mcsiXml;
                msl.GenerateViews(new System.Collections.Generic.List<System.Data.Entity.Core.Metadata.Edm.EdmSchemaError>());

                // A row with id wx_shopCode switches WeChat login on, and its value becomes the
                // token that Login and DCLogin put in the "wxpt" cookie; without the row, neither
                // flag nor token is set here.
                var wxShopCodeConfig = db.t_sys_system.FirstOrDefault(f => f.sys_var_id == "wx_shopCode");
                if (wxShopCodeConfig != null)
                {
                    GlobalContext.EnableWeiXinLogin = true;
                    GlobalContext.PublicShopCodeToken = wxShopCodeConfig.sys_var_value;
                }
            }

            // Timed tasks start only after logging, routing and the database metadata are ready.
            TimingtaskControl.Start();
            TimingtaskControl.StartOne();
        }


        #region 应用程序级事件
        /// <summary>
        /// Joins the error message with up to two levels of inner messages, e.g. "A--&gt;B--&gt;C";
        /// deeper causes are dropped. Application["exError"] keeps only the first error since
        /// start, and any failure while logging is swallowed so the handler cannot raise a second
        /// error.
        /// </summary>
        protected void Application_Error(object sender, EventArgs e)
        {
            try
            {
                string strError = Server.GetLastError().Message;
                if (Server.GetLastError().InnerException != null)
                {
                    strError = strError + "-->" + Server.GetLastError().InnerException.Message;
                    if (Server.GetLastError().InnerException.InnerException != null)
                    {
                        strError = strError + "-->" + Server.GetLastError().InnerException.InnerException.Message;
                    }
                }
                if (Application["exError"] == null) Application["exError"] = Server.GetLastError().Message;

                //记录日志
                string path = Request.UserHostAddress + "|" + Request.Url; //出错的路径

                StringBuilder sbBuild = new StringBuilder();
                sbBuild.Append(" ================================================================================---- ");
                sbBuild.AppendFormat(" 时间---- {0}", DateTime.Now.ToString());
                sbBuild.AppendFormat(" IP---- {0} machine---- {1}", Request.ServerVariables["Remote_Addr"], Request.ServerVariables["Remote_Host"]);
                sbBuild.AppendFormat(" 路径---- {0}", path);
                sbBuild.AppendFormat(" 错误---- {0}", strError);
                sbBuild.Append(" ================================================================================---- ");

                Logger.Fatal(sbBuild.ToString());
            }
            catch
            {

            }
        }

        /// <summary>
        /// Subscribes before base.Init so the session-behavior handler runs for every request this
        /// application instance serves.
        /// </summary>
        public override void Init()
        {
            this.PostAuthenticateRequest += Global_PostAuthenticateRequest;
            base.Init();

        }

        /// <summary>
        /// Runs after authentication and before session state is acquired, which is when
        /// SetSessionStateBehavior takes effect. A read-only session avoids the exclusive
        /// per-session lock; a raw URL containing "login" or "procode" in any case, e.g.
        /// /DCLogin.aspx, gets a writable session instead.
        /// </summary>
        void Global_PostAuthenticateRequest(object sender, EventArgs e)
        {
            HttpApplication app = sender as HttpApplication;
            string path = app.Request.RawUrl;
            int state = (int)SessionStateBehavior.ReadOnly;
            if (path.ToLower().Contains("login") || path.ToLower().Contains("procode"))
                state = (int)SessionStateBehavior.Required;
            HttpContext.Current.SetSessionStateBehavior((SessionStateBehavior)state);
        }

        /// <summary>
        /// Any exception from the redirect is ignored so shutdown continues.
        /// </summary>
        protected void Application_End(object sender, EventArgs e)
        {
            try
            {
                Response.Redirect("Login.aspx");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Resolves only assemblies whose name contains "WebLibrary", from bin\x64 or bin\x86 by
        /// process bitness; e.g. "WebLibrary, Version=..." maps to bin\x64\WebLibrary.dll in a
        /// 64-bit process. Returning null leaves the name to other resolution.
        /// </summary>
        private System.Reflection.Assembly Resovle(object sender, ResolveEventArgs args)
        {
            if (!args.Name.Contains("WebLibrary"))
                return null;

            string assemblyFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin\\", (Environment.Is64BitProcess ? "x64" : "x86") + "\\");

            assemblyFile = Path.Combine(assemblyFile, args.Name.Split(',')[0]);
            assemblyFile = String.Format("{0}.dll", assemblyFile);

            return System.Reflection.Assembly.LoadFrom(assemblyFile);
        }

        /// <summary>
        /// A raw URL is checked only if none of .aspx, .html, .js or .css appears after its first
        /// character. If it ends in a slash plus 4 to 6 digits, it is redirected to DCLogin.aspx
        /// with those digits as tsid. E.g. /123456 at the site root goes to
        /// /DCLogin.aspx?tsid=123456, and /shop/123456 under /shop goes to
        /// /shop/DCLogin.aspx?tsid=123456, while /1234567 and /12345?x=1 do not match.
        /// </summary>
        protected void Application_BeginRequest(object sender, EventArgs e)
        {
            string url = HttpContext.Current.Request.RawUrl;
            if (url.IndexOf(".aspx") <= 0 && url.IndexOf(".html") <= 0 && url.IndexOf(".js") <= 0 && url.IndexOf(".css") <= 0)
            {
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"\/(\d{4,6})$");
                System.Text.RegularExpressions.MatchCollection matches = regex.Matches(url);
                if (matches.Count == 1)
                {
                    // ApplicationPath is "/" at the site root, so it is dropped there to avoid a
                    // double slash; Substring(1) strips the matched leading slash.
                    Response.Redirect((Request.ApplicationPath.EndsWith("/") ? "" : Request.ApplicationPath) + "/DCLogin.aspx?tsid=" + matches[0].ToString().Substring(1, matches[0].ToString().Length - 1));
                }
            }
        }
        #endregion
    }
}
