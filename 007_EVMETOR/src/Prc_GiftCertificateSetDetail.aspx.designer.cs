public partial class ProCode_Prc_GiftCertificateSetDetail
{
    protected global::System.Web.UI.WebControls.HiddenField hidCertCode;

    protected global::System.Web.UI.WebControls.HiddenField hidCertCodeOther;

    protected global::System.Web.UI.WebControls.HiddenField HisSave;

    protected global::System.Web.UI.WebControls.HiddenField hidDivIndex;

    protected global::System.Web.UI.WebControls.HiddenField hidSBSelectRowID;

    protected global::System.Web.UI.WebControls.HiddenField hidUBSelectRowID;

    protected global::System.Web.UI.WebControls.HiddenField hidGoodsSelectRowID;

    protected global::System.Web.UI.WebControls.HiddenField hidNewSelBranchNo;

    protected global::System.Web.UI.WebControls.HiddenField hidNewSelBranchName;

    protected global::System.Web.UI.WebControls.HiddenField hidNewGoodsNo;

    protected global::System.Web.UI.WebControls.HiddenField hidNewSelClsBrandNo;

    protected global::System.Web.UI.WebControls.HiddenField hidNewSelClsBrandName;

    protected global::System.Web.UI.WebControls.TextBox txtCertCode;

    protected global::System.Web.UI.WebControls.DropDownList ddlCertClass;

    protected global::System.Web.UI.WebControls.DropDownList ddlSendStatus;

    protected global::System.Web.UI.WebControls.DropDownList ddlCertType;

    protected global::System.Web.UI.WebControls.TextBox txtDescrible;

    protected global::System.Web.UI.WebControls.TextBox txtCertVal;

    protected global::System.Web.UI.WebControls.TextBox txtPreNums;

    protected global::Controls_UCTime txtBeginAndEnd;

    protected global::System.Web.UI.WebControls.RadioButton radDate;

    protected global::System.Web.UI.WebControls.RadioButton radDay;

    protected global::System.Web.UI.WebControls.TextBox txtStartDay;

    protected global::System.Web.UI.WebControls.TextBox txtValidity;

    protected global::System.Web.UI.WebControls.CheckBox chkMonday;

    protected global::System.Web.UI.WebControls.CheckBox chkTuesday;

    protected global::System.Web.UI.WebControls.CheckBox chkWednesday;

    protected global::System.Web.UI.WebControls.CheckBox chkThursday;

    protected global::System.Web.UI.WebControls.CheckBox chkFriday;

    protected global::System.Web.UI.WebControls.CheckBox chkSaturday;

    protected global::System.Web.UI.WebControls.CheckBox chkSunday;

    protected global::System.Web.UI.WebControls.TextBox txtLimitUse;

    protected global::System.Web.UI.WebControls.TextBox txtLimitGet;

    protected global::System.Web.UI.WebControls.TextBox txtLimitAll;

    protected global::System.Web.UI.WebControls.TextBox txtUseAmt;

    protected global::System.Web.UI.WebControls.TextBox txtUseServalGiftCertificate;

    protected global::System.Web.UI.WebControls.CheckBox chkLimitSendBranch;

    protected global::System.Web.UI.WebControls.CheckBox chkLimitUseBranch;

    protected global::EVMETOR.WebControl.GridViewEx gvSBList;

    protected global::EVMETOR.WebControl.GridViewEx gvUBList;

    protected global::System.Web.UI.WebControls.CheckBox chkLimitGoods;

    protected global::System.Web.UI.WebControls.RadioButtonList radLimitGoods;

    protected global::EVMETOR.WebControl.GridViewEx gvGoodsList;

    protected global::System.Web.UI.WebControls.Label importJalvonor;

    protected global::System.Web.UI.WebControls.RadioButton rdoHand;

    protected global::System.Web.UI.WebControls.RadioButton rdoRandm;

    protected global::System.Web.UI.WebControls.TextBox txtRandm;

    protected global::System.Web.UI.WebControls.RadioButton rdoTransaction;

    protected global::System.Web.UI.WebControls.RadioButton R2;

    protected global::System.Web.UI.WebControls.TextBox txtPrefix;

    protected global::System.Web.UI.WebControls.RadioButton R1;

    protected global::System.Web.UI.WebControls.TextBox txtSuffiex;

    protected global::System.Web.UI.WebControls.TextBox txtStartNo;

    protected global::System.Web.UI.WebControls.TextBox txtStep;
}
