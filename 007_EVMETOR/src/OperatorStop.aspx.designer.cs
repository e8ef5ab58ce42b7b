public partial class ProCode_Adm_OperatorStop
{
    protected global::Controls_UCBaseCode txtOperId;

    protected global::System.Web.UI.WebControls.TextBox txtComputer;

    protected global::System.Web.UI.WebControls.Button btnDelect;

    protected global::System.Web.UI.WebControls.TextBox hidFlowId;

    protected global::EVMETOR.WebControlNew.GridViewEx gvRpt;
}
