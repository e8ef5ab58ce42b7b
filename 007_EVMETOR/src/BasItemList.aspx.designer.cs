public partial class ProCode_Bas_BasItemList
{
    protected global::System.Web.UI.WebControls.TextBox txtItemNo;

    protected global::System.Web.UI.WebControls.TextBox txtKeys;

    protected global::System.Web.UI.WebControls.TextBox hidItemN0;

    protected global::System.Web.UI.WebControls.TextBox hidParentCls;

    protected global::System.Web.UI.WebControls.TextBox txtFiltrateOther;

    protected global::System.Web.UI.WebControls.HiddenField hidMenuId;

    protected global::System.Web.UI.WebControls.HiddenField hidClsPPSup;

    protected global::System.Web.UI.WebControls.DropDownList ddlTreeSelect;

    protected global::System.Web.UI.WebControls.CheckBox chkItemOut;

    protected global::System.Web.UI.WebControls.CheckBox chkPreciseMatch;

    protected global::System.Web.UI.WebControls.TreeView TVItemType;

    protected global::System.Web.UI.WebControls.Button btnQuery;

    protected global::System.Web.UI.WebControls.Button btnSrch;

    protected global::System.Web.UI.WebControls.Button btnModify;

    protected global::System.Web.UI.WebControls.Button btnCopy;

    protected global::System.Web.UI.WebControls.Button btnDelete;

    protected global::System.Web.UI.WebControls.Button btnFilter;

    protected global::System.Web.UI.WebControls.Button btnfil;

    protected global::System.Web.UI.WebControls.Button btnRefresh;

    protected global::System.Web.UI.HtmlControls.HtmlInputButton btnExport;

    protected global::System.Web.UI.HtmlControls.HtmlInputButton btnExportBarcode;

    protected global::EVMETOR.WebControl.GridViewEx gvOrderList;
}
