namespace EVMETOR.ESHOP5.Web.MainPage
{
    public partial class Home
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divHome;
    }
}
