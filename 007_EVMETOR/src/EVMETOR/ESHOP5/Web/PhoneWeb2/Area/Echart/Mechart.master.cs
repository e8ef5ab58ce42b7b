/*
 * Master page declaring four content placeholders (style, query, body and scripts) for content
 * pages to fill. Its Page_Load is empty, so it adds no request logic.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EVMETOR.ESHOP5.Web.PhoneWeb2.Area.Echart
{
    public partial class Mechart : System.Web.UI.MasterPage
    {
        protected ContentPlaceHolder style;
        protected ContentPlaceHolder query;
        protected ContentPlaceHolder body;
        protected ContentPlaceHolder scripts;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
