public partial class ProCode_Visit_VisitDetail
{
    protected global::System.Web.UI.WebControls.Button btnVisitReg;

    protected global::System.Web.UI.WebControls.Button btnVipSale;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl txtShow;

    protected global::System.Web.UI.WebControls.RadioButtonList rdoStatus;

    protected global::System.Web.UI.HtmlControls.HtmlTableCell tddetail1;

    protected global::System.Web.UI.HtmlControls.HtmlTableCell tddetail2;

    protected global::System.Web.UI.HtmlControls.HtmlTableCell tddetail3;

    protected global::System.Web.UI.HtmlControls.HtmlTableCell tddetail4;

    protected global::System.Web.UI.HtmlControls.HtmlTableCell tddetail5;

    protected global::System.Web.UI.HtmlControls.HtmlTableCell tddetail6;

    protected global::System.Web.UI.WebControls.Label lblDeatil1;

    protected global::System.Web.UI.WebControls.RadioButtonList rdoAdvice1;

    protected global::System.Web.UI.WebControls.Label lblDeatil2;

    protected global::System.Web.UI.WebControls.RadioButtonList rdoAdvice2;

    protected global::System.Web.UI.WebControls.Label lblDeatil3;

    protected global::System.Web.UI.WebControls.RadioButtonList rdoAdvice3;

    protected global::System.Web.UI.WebControls.Label lblDeatil4;

    protected global::System.Web.UI.WebControls.RadioButtonList rdoAdvice4;

    protected global::System.Web.UI.WebControls.Label lblDeatil5;

    protected global::System.Web.UI.WebControls.RadioButtonList rdoAdvice5;

    protected global::System.Web.UI.WebControls.Label lblDeatil6;

    protected global::System.Web.UI.WebControls.RadioButtonList rdoAdvice6;

    protected global::System.Web.UI.WebControls.Label lblDeatil7;

    protected global::System.Web.UI.WebControls.RadioButtonList rdoAdvice7;

    protected global::System.Web.UI.WebControls.TextBox txtConent;

    protected global::EVMETOR.WebControl.GridViewEx gvVisitSale;

    protected global::System.Web.UI.WebControls.HiddenField hidRefreshid;

    protected global::System.Web.UI.WebControls.TextBox hidSelectID;

    protected global::System.Web.UI.WebControls.TextBox hidSubNo;
}
