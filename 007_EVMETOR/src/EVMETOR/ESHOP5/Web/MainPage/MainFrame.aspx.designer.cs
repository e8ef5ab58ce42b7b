namespace EVMETOR.ESHOP5.Web.MainPage
{
    public partial class MainFrame
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
