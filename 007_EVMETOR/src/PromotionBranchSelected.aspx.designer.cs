public partial class CommonPage_PromotionBranchSelected
{
    protected global::System.Web.UI.WebControls.TextBox txtQuery;

    protected global::System.Web.UI.WebControls.HiddenField hidOldBranch;

    protected global::System.Web.UI.WebControls.TreeView TVItemType;

    protected global::EVMETOR.WebControl.GridViewEx gvItemList;
}
