/*
 * Master page holding the server form form1 and four content placeholders (style, body, query and
 * scripts) that content pages fill. Its Page_Load runs no code.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace EVMETOR.ESHOP5.Web.PhoneWeb2.Area.Rpt
{
    public partial class MRpt : System.Web.UI.MasterPage
    {
        protected HtmlForm form1;
        protected ContentPlaceHolder style;
        protected ContentPlaceHolder body;
        protected ContentPlaceHolder query;
        protected ContentPlaceHolder scripts;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
