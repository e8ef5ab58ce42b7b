namespace EVMETOR.ESHOP5.Web
{
    public partial class ErroPage
    {
        protected global::System.Web.UI.WebControls.Literal ltlPage;

        protected global::System.Web.UI.WebControls.Literal ltlErrorSummary;

        protected global::System.Web.UI.WebControls.TextBox ltlStack;
    }
}
