// Stand-in for AjaxPro's AjaxPro.AjaxMethodAttribute (AjaxPro.2.dll): marks a public method that the
// client proxy of its type may call through ajaxpro/<Type>,<Assembly>.ashx.
using System;

namespace AjaxPro
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class AjaxMethodAttribute : Attribute
    {
    }
}
