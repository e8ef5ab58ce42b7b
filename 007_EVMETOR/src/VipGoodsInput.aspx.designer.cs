public partial class ProCode_Vip_VipGoodsInput
{
    protected global::Controls_UCBaseCode txtVg;

    protected global::Controls_UCBaseCode txtBranch;

    protected global::System.Web.UI.WebControls.TextBox txtAcc;

    protected global::System.Web.UI.WebControls.TextBox txtCount;

    protected global::Controls_UCTime txtDate;
}
