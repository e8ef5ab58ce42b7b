public partial class ProCode_DCM_PosPrintSet
{
    protected global::System.Web.UI.WebControls.RadioButton radWindowsPrinter;
    protected global::System.Web.UI.WebControls.RadioButton radComPrinter;
    protected global::System.Web.UI.WebControls.DropDownList ddlCom;
    protected global::System.Web.UI.WebControls.TextBox txtCutOrder;
    protected global::System.Web.UI.WebControls.Button btnSave;
}
