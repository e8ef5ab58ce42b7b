namespace EVMETOR.ESHOP5.Web.ProCode.Weixin
{
    public partial class WShopSetting
    {
        protected global::System.Web.UI.WebControls.RadioButton rdoWOrderCrossBranchQueryY;

        protected global::System.Web.UI.WebControls.RadioButton rdoWOrderCrossBranchQueryN;

        protected global::System.Web.UI.WebControls.Button btnSave;

        protected global::System.Web.UI.WebControls.Button btnExit;
    }
}
