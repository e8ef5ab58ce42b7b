public partial class ProCode_Prc_PromotionProject
{
    protected global::Controls_UCTime txtOperDate;

    protected global::System.Web.UI.WebControls.CheckBox chkEndDate;

    protected global::System.Web.UI.WebControls.TextBox txtSheetNo;

    protected global::System.Web.UI.WebControls.TextBox txtPlanName;

    protected global::Controls_UCBaseCode txtOperID;

    protected global::Controls_UCBaseCode txtBranch;

    protected global::Controls_UCBaseCode txtVipType;

    protected global::System.Web.UI.WebControls.RadioButtonList rblApproveFlag;

    protected global::System.Web.UI.WebControls.CheckBox IsValidPeriod;

    protected global::System.Web.UI.WebControls.Button btnQuery;

    protected global::System.Web.UI.WebControls.Button btnInsert;

    protected global::System.Web.UI.WebControls.Button btnCopy;

    protected global::System.Web.UI.WebControls.Button btnDelete;

    protected global::System.Web.UI.WebControls.Button btnApprove;

    protected global::System.Web.UI.WebControls.Button btnStop;

    protected global::System.Web.UI.WebControls.Button btnSet;

    protected global::System.Web.UI.WebControls.Button btnPrint;

    protected global::System.Web.UI.WebControls.TextBox ctl00_hidSheet_No;

    protected global::EVMETOR.WebControl.GridViewEx gvSheetQuery;
}
