public partial class ProCode_Bas_ItemOut
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.WebControls.RadioButtonList rdoItemState;
    protected global::System.Web.UI.WebControls.DropDownList ddlTreeSelect;
    protected global::System.Web.UI.WebControls.TreeView TVItemType;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnComeBack;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnStop;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnStopBuy;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnOut;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnRecover;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnImport;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnExport;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnPrint;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnSet;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnReturn;
    protected global::System.Web.UI.WebControls.TextBox hidItemN0;
    protected global::System.Web.UI.WebControls.TextBox hidParentCls;
    protected global::System.Web.UI.WebControls.TextBox hidPageIndex;
    protected global::System.Web.UI.WebControls.TextBox hidText;
    protected global::System.Web.UI.WebControls.TextBox hidChkRow;
    protected global::System.Web.UI.WebControls.TextBox txtBranchList;
    protected global::System.Web.UI.WebControls.Button btnNO;
    protected global::System.Web.UI.WebControls.TextBox txtYear;
    protected global::System.Web.UI.WebControls.TextBox txtItemNo;
    protected global::System.Web.UI.WebControls.Button btnQuery;
    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox chkStockNotNil;
    protected global::System.Web.UI.WebControls.CheckBox chkQueryImport;
    protected global::EVMETOR.WebControl.GridViewEx gvOrderList;
    protected global::System.Web.UI.WebControls.Button hidbtnNext;
    protected global::System.Web.UI.WebControls.Button hidbtnOn;
    protected global::System.Web.UI.WebControls.Button btnRefresh;
    protected global::System.Web.UI.WebControls.HiddenField hidClsPPSup;
}
