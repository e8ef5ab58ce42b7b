public partial class ProCode_Amd_SystemJalvonorInput
{
    protected global::System.Web.UI.WebControls.Label lblTitle;

    protected global::System.Web.UI.WebControls.TextBox oper_name;

    protected global::System.Web.UI.WebControls.TextBox oper_date;

    protected global::Controls_UCBaseCode txtTo;

    protected global::System.Web.UI.WebControls.TextBox jalvonor_subject;

    protected global::System.Web.UI.WebControls.TextBox jalvonor_detail;

    protected global::System.Web.UI.WebControls.Button btnInsert;

    protected global::System.Web.UI.WebControls.Button btnSave;

    protected global::System.Web.UI.WebControls.TextBox hidItem;
}
