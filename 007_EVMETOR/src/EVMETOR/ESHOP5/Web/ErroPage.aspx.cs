/*
 * On load, shows the pending server error: its message and the request URL are HTML-encoded into
 * literals, and the stack trace is filled in only for requests from the local machine. Nothing is
 * shown when no error is pending.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EVMETOR.ESHOP5.Common;

namespace EVMETOR.ESHOP5.Web
{
    public partial class ErroPage : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Server.GetLastError() != null)
            {
                ltlErrorSummary.Text = HttpUtility.HtmlEncode(Server.GetLastError().Message);
                ltlPage.Text = HttpUtility.HtmlEncode(Request.Url.ToString());
                ltlStack.Text = Request.IsLocal ? Server.GetLastError().StackTrace : string.Empty;
            }
        }
    }
}
