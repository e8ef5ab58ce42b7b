public partial class ProCode_Adm_MobileAdm
{
    protected global::System.Web.UI.WebControls.TextBox txtWWW;
    protected global::System.Web.UI.WebControls.Image imgMobile;
    protected global::System.Web.UI.WebControls.Label lbShow;
}
