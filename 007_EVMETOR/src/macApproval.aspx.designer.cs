public partial class ProCode_Adm_macApproval
{
    protected global::System.Web.UI.WebControls.TextBox txtKeyword;

    protected global::System.Web.UI.WebControls.HiddenField hidSelectedMac;

    protected global::System.Web.UI.WebControls.HiddenField hidUsers;

    protected global::EVMETOR.WebControl.GridViewEx gvMac;

    protected global::EVMETOR.WebControl.GridViewEx gvUsers;
}
