/*
 * Top-level master page providing the head, body and scripts placeholders inside the server form
 * form1, for content pages to fill. Its Page_Load runs no code.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace EVMETOR.ESHOP5.Web.PhoneWeb2
{
    public partial class MStandard : System.Web.UI.MasterPage
    {
        protected ContentPlaceHolder head;
        protected HtmlForm form1;
        protected ContentPlaceHolder body;
        protected ContentPlaceHolder scripts;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
