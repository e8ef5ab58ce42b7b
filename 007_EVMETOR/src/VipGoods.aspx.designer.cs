public partial class ProCode_Vip_VipGoods
{
    protected global::System.Web.UI.WebControls.Button btnModify;

    protected global::System.Web.UI.WebControls.Button btnDelete;

    protected global::System.Web.UI.WebControls.Button btnRefresh;

    protected global::System.Web.UI.WebControls.TextBox hidVgNo;

    protected global::System.Web.UI.WebControls.TextBox hidBranchNo;

    protected global::System.Web.UI.WebControls.TextBox hidbdate;

    protected global::System.Web.UI.WebControls.TextBox hidedate;

    protected global::EVMETOR.WebControl.GridViewEx gvItemGift;
}
