public partial class ProCode_Vip_VipUpgrade
{
    protected global::System.Web.UI.WebControls.RadioButtonList rdoUpgrade;

    protected global::System.Web.UI.WebControls.Label lbShowTip;

    protected global::System.Web.UI.WebControls.TextBox txtTypeID;

    protected global::System.Web.UI.WebControls.TextBox hidBranchClsNo;

    protected global::System.Web.UI.WebControls.TextBox txtjifen;

    protected global::System.Web.UI.WebControls.TextBox txtxiaofei;

    protected global::System.Web.UI.WebControls.TextBox txtNowacc;

    protected global::System.Web.UI.WebControls.TextBox txtRemainAmt;

    protected global::System.Web.UI.WebControls.TextBox txtCharge;

    protected global::System.Web.UI.WebControls.TextBox txtChargeAll;

    protected global::System.Web.UI.WebControls.TextBox OPState;

    protected global::System.Web.UI.WebControls.CheckBox chkUpdate;

    protected global::EVMETOR.WebControl.GridViewEx gvList;
}
