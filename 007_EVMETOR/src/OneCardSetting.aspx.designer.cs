public partial class ProCode_Adm_OneCardSetting
{
    protected global::System.Web.UI.WebControls.TextBox txtICId;
    protected global::System.Web.UI.WebControls.TextBox txtICUser;
    protected global::System.Web.UI.WebControls.TextBox txtICPwd;
    protected global::System.Web.UI.WebControls.DropDownList txtICStatus;
}
