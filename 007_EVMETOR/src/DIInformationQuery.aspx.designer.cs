public partial class ProCode_Adm_DIInformationQuery
{
    protected global::System.Web.UI.WebControls.TextBox txtSheetNo;

    protected global::Controls_UCBranchNo txtBranchOut;

    protected global::System.Web.UI.WebControls.DropDownList ddlStatus;

    protected global::EVMETOR.WebControl.GridViewEx gvRpt;
}
