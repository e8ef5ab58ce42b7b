public partial class CommonPage_ItemSelect
{
    protected global::System.Web.UI.WebControls.DropDownList ddlTreeSelect;
    protected global::System.Web.UI.WebControls.TextBox txtQuery;
    protected global::System.Web.UI.WebControls.CheckBox cbOutItem;
    protected global::System.Web.UI.WebControls.Button hidQuery;
    protected global::System.Web.UI.WebControls.Button btnInsert;
    protected global::System.Web.UI.WebControls.TreeView TVItemType;
    protected global::EVMETOR.WebControl.GridViewEx gvItemList;
    protected global::System.Web.UI.WebControls.HiddenField hidMutilSelectFlag;
    protected global::System.Web.UI.WebControls.HiddenField hidSelectAllFlag;
    protected global::System.Web.UI.WebControls.HiddenField hidShowColorCol;
    protected global::System.Web.UI.WebControls.HiddenField hidReturnRowData;
    protected global::System.Web.UI.WebControls.HiddenField hidCallback;
    protected global::System.Web.UI.WebControls.HiddenField hidCallbackArgs;
    protected global::System.Web.UI.WebControls.HiddenField hidRowCount;
    protected global::System.Web.UI.WebControls.TextBox hidPreItem;
    protected global::System.Web.UI.WebControls.Button btnSelectAll;
}
