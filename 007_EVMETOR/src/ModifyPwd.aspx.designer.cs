public partial class ProCode_Adm_ModifyPwd
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divFlow;

    protected global::System.Web.UI.WebControls.TextBox txtOperatorName;

    protected global::System.Web.UI.WebControls.TextBox txtOperatorPwd;

    protected global::System.Web.UI.WebControls.TextBox txtNewPwd;

    protected global::System.Web.UI.WebControls.TextBox txtNewPwd2;

    protected global::System.Web.UI.WebControls.Button btnSave;
}
