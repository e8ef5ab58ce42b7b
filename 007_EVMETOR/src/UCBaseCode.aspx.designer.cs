public partial class CommonPage_UCBaseCode
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divDetail;
    protected global::System.Web.UI.WebControls.Label lblTitel;
    protected global::System.Web.UI.WebControls.TextBox txtPageName;
    protected global::System.Web.UI.WebControls.TextBox txtUCType;
    protected global::System.Web.UI.WebControls.TextBox txtItemNO;
    protected global::System.Web.UI.WebControls.TextBox hidflg;
    protected global::System.Web.UI.WebControls.TextBox hidCondition;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden HidNO;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden HidName;
    protected global::System.Web.UI.WebControls.TextBox txtNO;
    protected global::System.Web.UI.WebControls.TextBox txtName;
    protected global::System.Web.UI.WebControls.Label lblbranch;
    protected global::Controls_UCBranchNo txtBranchNo;
    protected global::System.Web.UI.WebControls.Label lblQuery;
    protected global::System.Web.UI.WebControls.TextBox txtQuery;
    protected global::System.Web.UI.WebControls.Label lblDate;
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtBeginDate;
    protected global::System.Web.UI.WebControls.Label lblZhi;
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtEndDate;
    protected global::System.Web.UI.WebControls.Button hidQuery;
    protected global::System.Web.UI.WebControls.Button btnInsert;
    protected global::System.Web.UI.WebControls.Button btnOK;
    protected global::System.Web.UI.WebControls.Button btnClear;
    protected global::System.Web.UI.WebControls.Button btnClose;
    protected global::EVMETOR.WebControl.GridViewEx gvBaseCode;
}
