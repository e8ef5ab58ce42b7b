// Stand-in for AjaxPro's AjaxPro.Utility (AjaxPro.2.dll): registers on a page the client script
// (ajaxpro/core.ashx) and the proxy script of a type (ajaxpro/<Type>,<Assembly>.ashx), both served by
// AjaxHandlerFactory.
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
            page.ClientScript.RegisterClientScriptInclude(typeof(Utility), "AjaxPro." + type.FullName, page.ResolveUrl("~/ajaxpro/" + TypeUrlName(type) + ".ashx"));
        }

        internal static string TypeUrlName(Type type)
        {
            return type.FullName + "," + type.Assembly.GetName().Name;
        }
    }
}
