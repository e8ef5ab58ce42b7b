public partial class ProCode_Weixin_WOrderBillQuery
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnQuery;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnDelete;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnPrint;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnFilter;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnExport;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnSet;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnReturn;
    protected global::System.Web.UI.WebControls.TextBox txtFiltrateOther;
    protected global::System.Web.UI.WebControls.Button btnfil;
    protected global::Controls_UCOperDate txtOperDate;
    protected global::System.Web.UI.WebControls.TextBox txtOrderNo;
    protected global::Controls_UCBranchNo txtBranchNo;
    protected global::System.Web.UI.WebControls.TextBox txtOrderMan;
    protected global::System.Web.UI.WebControls.TextBox txtTel;
    protected global::Controls_UCBaseCode txtBranchArea;
    protected global::System.Web.UI.WebControls.DropDownList ddlPayType;
    protected global::Controls_UCBaseCode txtItemNo;
    protected global::System.Web.UI.WebControls.RadioButtonList rdoStatus;
    protected global::System.Web.UI.WebControls.HiddenField hidMenuId;
    protected global::EVMETOR.WebControl.GridViewEx gvOrder;
    protected global::System.Web.UI.WebControls.TextBox hidFlowID;
    protected global::System.Web.UI.WebControls.TextBox hidSheetNo;
    protected global::System.Web.UI.WebControls.Panel pnlInsert;
    protected global::System.Web.UI.WebControls.Label lblClsTitle;
    protected global::System.Web.UI.WebControls.TextBox txtMemo;
    protected global::System.Web.UI.WebControls.Button btnConfirm;
}
