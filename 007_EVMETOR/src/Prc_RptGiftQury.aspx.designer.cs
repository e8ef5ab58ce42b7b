public partial class ProCode_Prc_RptGiftQury
{
    protected global::Controls_UCTime txtOperDate;

    protected global::System.Web.UI.WebControls.RadioButtonList rblStatus;

    protected global::Controls_UCBaseCode txtOperMan;

    protected global::System.Web.UI.WebControls.TextBox txtGiftNo;

    protected global::EVMETOR.WebControl.GridViewEx gvRpt;
}
