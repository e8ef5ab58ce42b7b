public partial class ProCode_Adm_MobileAdm2
{
    protected global::System.Web.UI.WebControls.TextBox txtWWW;
    protected global::System.Web.UI.WebControls.Image imgMobile;
    protected global::System.Web.UI.WebControls.Label lbShow;
    protected global::System.Web.UI.WebControls.Label lblAppMessage;
    protected global::System.Web.UI.WebControls.Image imgApp;
    protected global::System.Web.UI.WebControls.Label lbShow2;
}
