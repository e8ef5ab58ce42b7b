public partial class ProCode_Adm_PrivacySetting
{
    protected global::System.Web.UI.WebControls.RadioButton rdoHiddenY;
    protected global::System.Web.UI.WebControls.RadioButton rdoHiddenN;
    protected global::System.Web.UI.WebControls.RadioButton rdoShow;
    protected global::System.Web.UI.WebControls.RadioButton rdotelsixHiddenY;
    protected global::System.Web.UI.WebControls.RadioButton rdotelsixHiddenN;
}
