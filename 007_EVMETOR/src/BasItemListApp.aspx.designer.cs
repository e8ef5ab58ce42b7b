public partial class ProCode_Bas_BasItemListApp
{
    protected global::System.Web.UI.WebControls.HiddenField hidMenuId;

    protected global::System.Web.UI.WebControls.HiddenField hideBranch;

    protected global::System.Web.UI.WebControls.HiddenField hidClsPPSup;

    protected global::System.Web.UI.WebControls.HiddenField Hnew_item_app;

    protected global::System.Web.UI.WebControls.TextBox hidItemN0;

    protected global::System.Web.UI.WebControls.TextBox hidParentCls;

    protected global::System.Web.UI.WebControls.DropDownList ddlTreeSelect;

    protected global::System.Web.UI.WebControls.TreeView TVItemType;

    protected global::System.Web.UI.WebControls.TextBox txtItemNo;

    protected global::System.Web.UI.WebControls.CheckBox chkPreciseMatch;

    protected global::System.Web.UI.WebControls.CheckBox chkUnionItemInfo;

    protected global::System.Web.UI.WebControls.Button btnQuery;

    protected global::System.Web.UI.HtmlControls.HtmlButton btnModify;

    protected global::System.Web.UI.HtmlControls.HtmlButton btnApprove;

    protected global::System.Web.UI.HtmlControls.HtmlButton btnDelete;

    protected global::System.Web.UI.HtmlControls.HtmlButton btnPrint;

    protected global::System.Web.UI.HtmlControls.HtmlButton btnImport;

    protected global::System.Web.UI.WebControls.Button btnRefresh;

    protected global::EVMETOR.WebControl.GridViewEx gvOrderList;
}
