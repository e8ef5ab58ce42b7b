public partial class ProCode_Weixin_WVipInfo
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;

    protected global::System.Web.UI.HtmlControls.HtmlTable mainTB;

    protected global::System.Web.UI.HtmlControls.HtmlButton btnQuery;

    protected global::System.Web.UI.HtmlControls.HtmlButton btnDelete;

    protected global::System.Web.UI.HtmlControls.HtmlButton btnApprove;

    protected global::System.Web.UI.HtmlControls.HtmlButton btnPrint;

    protected global::System.Web.UI.HtmlControls.HtmlButton btnSet;

    protected global::System.Web.UI.HtmlControls.HtmlButton btnReturn;

    protected global::System.Web.UI.WebControls.TextBox txtCardNo;

    protected global::System.Web.UI.WebControls.TextBox txtMobileNo;

    protected global::System.Web.UI.WebControls.TextBox txtVipName;

    protected global::System.Web.UI.WebControls.RadioButtonList rblApprove;

    protected global::EVMETOR.WebControl.GridViewEx gvOrder;

    protected global::System.Web.UI.WebControls.HiddenField hidMenuId;

    protected global::System.Web.UI.WebControls.TextBox hidFlowID;

    protected global::System.Web.UI.WebControls.TextBox hidSheetNo;

    protected global::System.Web.UI.WebControls.TextBox hidVipeName;

    protected global::System.Web.UI.WebControls.TextBox txtCardType;
}
