namespace EVMETOR.ESHOP5.Web.WebPages
{
    public partial class Do
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
