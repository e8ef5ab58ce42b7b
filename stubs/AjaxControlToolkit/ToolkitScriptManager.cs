// Stand-in for AjaxControlToolkit's AjaxControlToolkit.ToolkitScriptManager: the toolkit's script
// manager (which only combined the toolkit's scripts) is here the plain ASP.NET ScriptManager.
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class ToolkitScriptManager : ScriptManager
    {
    }
}
