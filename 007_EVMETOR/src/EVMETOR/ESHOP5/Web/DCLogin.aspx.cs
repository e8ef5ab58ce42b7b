/*
 * On first GET, when startup has enabled WeChat login, puts the shop code token in the "wxpt"
 * cookie and records "DC" as the session login source, which Global keeps writable for URLs
 * containing "login".
 */
using EVMETOR.ESHOP5.PublicComponent;
using System;
using System.Web;
using System.Web.UI;

namespace EVMETOR.ESHOP5.Web
{
    public partial class DCLogin : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (GlobalContext.EnableWeiXinLogin)
                {
                    Response.Cookies.Add(new HttpCookie("wxpt", GlobalContext.PublicShopCodeToken));
                    var cur = HttpContext.Current;
                    cur.Session["wxpt_login_address"] = "DC";
                }
            }
        }
    }
}
