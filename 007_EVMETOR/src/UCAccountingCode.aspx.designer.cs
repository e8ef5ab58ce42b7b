public partial class CommonPage_UCAccountingCode
{
    protected global::System.Web.UI.WebControls.TextBox hidPreItem;
    protected global::System.Web.UI.WebControls.HiddenField hidCallback;
    protected global::System.Web.UI.WebControls.HiddenField hidCallbackArgs;
    protected global::System.Web.UI.WebControls.HiddenField hidMutilSelectFlag;
    protected global::System.Web.UI.WebControls.HiddenField hidShowColorCol;
    protected global::EVMETOR.WebControl.GridViewEx gvItemList;
}
