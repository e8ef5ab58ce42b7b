public partial class ProCode_Visit_AddVip
{
    protected global::Controls_UCBaseCode ucVisitSubject;

    protected global::System.Web.UI.WebControls.TextBox txtVisitDate;

    protected global::System.Web.UI.WebControls.Button btnDelete;

    protected global::System.Web.UI.WebControls.Button btnSave;

    protected global::System.Web.UI.WebControls.Button hidBtn;

    protected global::EVMETOR.WebControl.GridViewEx gvVipInfo3;

    protected global::System.Web.UI.WebControls.TextBox hidCardId;

    protected global::System.Web.UI.WebControls.TextBox hidSelectedRowId;
}
