namespace EVMETOR.ESHOP5.Web
{
    public partial class Login
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
