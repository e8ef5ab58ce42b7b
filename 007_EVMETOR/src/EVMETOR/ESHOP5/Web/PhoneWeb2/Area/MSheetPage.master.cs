/*
 * Master page declaring search, detail and scripts content placeholders for content pages to fill,
 * with an empty Page_Load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EVMETOR.ESHOP5.Web.PhoneWeb2.Area
{
    public partial class MSheetPage : System.Web.UI.MasterPage
    {
        protected ContentPlaceHolder search;
        protected ContentPlaceHolder detail;
        protected ContentPlaceHolder scripts;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
