public partial class ProCode_Amd_PublicNotice
{
    protected global::System.Web.UI.WebControls.Button btnQuery;

    protected global::System.Web.UI.WebControls.Button btnModify;

    protected global::System.Web.UI.WebControls.Button btnDelete;

    protected global::System.Web.UI.WebControls.HiddenField HFlowID;

    protected global::System.Web.UI.WebControls.HiddenField HFlowID2;

    protected global::System.Web.UI.WebControls.TextBox hidTypeId;

    protected global::EVMETOR.WebControl.GridViewEx gvJalvonor;
}
