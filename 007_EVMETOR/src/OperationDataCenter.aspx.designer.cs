public partial class ProCode_Adm_OperationDataCenter
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel2;
    protected global::System.Web.UI.WebControls.Button Button2;
    protected global::System.Web.UI.WebControls.TextBox hidDescription;
    protected global::System.Web.UI.WebControls.TextBox hidModifyValue;
}
