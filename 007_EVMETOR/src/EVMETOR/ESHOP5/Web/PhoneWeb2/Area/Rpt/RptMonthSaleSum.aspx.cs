/*
 * Page code-behind whose Page_Load handler is empty, so it runs no request code.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EVMETOR.ESHOP5.Web.PhoneWeb2.Area.Rpt
{
    public partial class RptMonthSaleSum : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
