public partial class ProCode_Bas_StockageCopy
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::Controls_UCItemPlace txtBaseItemPlace;
    protected global::Controls_UCItemPlace txtTargetItemPlace;
    protected global::System.Web.UI.WebControls.Button btnSave;
}
