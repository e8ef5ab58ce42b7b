/*
 * Master page whose async postback error handler replaces the toolkit script manager's error text.
 * The new text is the exception message plus the first stack-trace line that contains both
 * localized location markers.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class MasterPage : System.Web.UI.MasterPage
{
    protected HtmlForm form1;
    protected AjaxControlToolkit.ToolkitScriptManager ToolkitScriptManager1;
    protected ContentPlaceHolder MPContent;

    protected void Page_Load(object sender, EventArgs e)
    {

    }

    protected void ScriptManager_AsyncPostBackError(object sender, AsyncPostBackErrorEventArgs e)
    {
        // Splitting on CRLF with RemoveEmptyEntries yields one entry per stack frame, with no
        // blank lines between them.
        string[] stackLines = e.Exception.StackTrace.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
        string lineInfo = string.Empty;
        foreach (string stackLine in stackLines)
        {
            // Only the first frame containing both markers is kept. If none matches, lineInfo
            // stays empty and the message ends with a bare CRLF.
            if (stackLine.Contains("位置") && stackLine.Contains("行号"))
            {
                lineInfo = stackLine;
                break;
            }
        }
        ToolkitScriptManager1.AsyncPostBackErrorMessage = e.Exception.Message + "\r\n" + lineInfo;
    }
}
