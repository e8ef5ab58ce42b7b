public partial class CommonPage_ItemClsBatchSelected
{
    protected global::System.Web.UI.WebControls.TextBox txtQuery;
    protected global::System.Web.UI.WebControls.HiddenField HidSelIdStr;
    protected global::EVMETOR.WebControl.GridViewEx gvItemList;
}
