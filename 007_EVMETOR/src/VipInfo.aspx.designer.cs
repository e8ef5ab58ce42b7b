public partial class ProCode_Vip_VipInfo
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.WebControls.TreeView TVVipType;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnInsert;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnModify;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnDelete;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnPrint;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnExport;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnSet;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnReturn;
    protected global::System.Web.UI.WebControls.TextBox hidCardID;
    protected global::System.Web.UI.WebControls.TextBox hidVipType;
    protected global::System.Web.UI.WebControls.TextBox hidPageIndex;
    protected global::System.Web.UI.WebControls.Button btnRefresh;
    protected global::System.Web.UI.WebControls.TextBox txtCardID;
    protected global::System.Web.UI.WebControls.CheckBox chkCardType;
    protected global::System.Web.UI.WebControls.CheckBox chkPreciseMatch;
    protected global::System.Web.UI.WebControls.Button btnQuery;
    protected global::EVMETOR.WebControl.GridViewEx gvVipInfoList;
    protected global::System.Web.UI.WebControls.Button hidbtnNext;
    protected global::System.Web.UI.WebControls.Button hidbtnOn;
}
