// Stand-in for AjaxPro's AjaxPro.Utility (AjaxPro.2.dll): registers on a page the client script
// (ajaxpro/core.ashx) and the proxy script of a type (ajaxpro/<Type>,<Assembly>.ashx), both served by
// AjaxHandlerFactory. A type registered on the first request only stays registered after the page's full
// post-backs: each registered type posts back in a hidden field, and the next registration on that page renders it again.
using System;
using System.Web.UI;

namespace AjaxPro
{
    public static class Utility
    {
        /// <summary>
        /// Makes the [AjaxMethod] methods of type callable from the page's script as
        /// <c>TypeFullName.Method(args..., callback, context)</c>.
        /// </summary>
        public static void RegisterTypeForAjax(Type type, Page page)
        {
            page.ClientScript.RegisterClientScriptInclude(typeof(Utility), "AjaxPro.core", page.ResolveUrl("~/ajaxpro/core.ashx"));
            Register(TypeUrlName(type), page);
            foreach (string key in page.Request.Form.AllKeys)
            {
                if (key != null && key.StartsWith(PostedType))
                    Register(key.Substring(PostedType.Length), page);
            }
        }

        private const string PostedType = "__AjaxProType:";

        private static void Register(string typeUrlName, Page page)
        {
            page.ClientScript.RegisterClientScriptInclude(typeof(Utility), "AjaxPro." + typeUrlName, page.ResolveUrl("~/ajaxpro/" + typeUrlName + ".ashx"));
            page.ClientScript.RegisterHiddenField(PostedType + typeUrlName, "");
        }

        internal static string TypeUrlName(Type type)
        {
            return type.FullName + "," + type.Assembly.GetName().Name;
        }
    }
}
