public partial class ProCode_Adm_OperatorLog
{
    protected global::Controls_UCBaseCode txtOperId;

    protected global::Controls_UCBaseCode txtBranch;

    protected global::System.Web.UI.WebControls.TextBox txtTranNo;

    protected global::System.Web.UI.WebControls.TextBox txtMemo;

    protected global::Controls_UCTime ucDate;

    protected global::System.Web.UI.WebControls.Button btnQuery;

    protected global::System.Web.UI.WebControls.Button btnDelect;

    protected global::System.Web.UI.WebControls.Button btnPrint;

    protected global::System.Web.UI.WebControls.Button btnSet;

    protected global::System.Web.UI.WebControls.TextBox hidFlowId;

    protected global::EVMETOR.WebControl.GridViewEx gvRpt;
}
