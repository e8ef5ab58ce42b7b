public partial class ProCode_Fim_FimSetting
{
    protected global::System.Web.UI.WebControls.TextBox txtPayDate;
    protected global::System.Web.UI.WebControls.RadioButton rdoAtuoPayY;
    protected global::System.Web.UI.WebControls.RadioButton rdoAtuoPayN;
    protected global::System.Web.UI.WebControls.RadioButton rdozidongSupY;
    protected global::System.Web.UI.WebControls.RadioButton rdozidongSupN;
    protected global::System.Web.UI.WebControls.RadioButton rdoApproveForLowerLevelY;
    protected global::System.Web.UI.WebControls.RadioButton rdoApproveForLowerLevelN;
    protected global::System.Web.UI.WebControls.RadioButton rdoDPY;
    protected global::System.Web.UI.WebControls.RadioButton rdoDPN;
    protected global::System.Web.UI.WebControls.RadioButton rdoEditPayTimeY;
    protected global::System.Web.UI.WebControls.RadioButton rdoEditPayTimeN;
}
