public partial class ProCode_Adm_BranchPaySetting
{
    protected global::System.Web.UI.WebControls.TextBox txtShopno;
    protected global::System.Web.UI.WebControls.TextBox txtPayName;
    protected global::System.Web.UI.WebControls.RadioButton rdoZfb1;
    protected global::System.Web.UI.WebControls.RadioButton rdoZfb2;
    protected global::System.Web.UI.WebControls.TextBox txtPartnerID;
    protected global::System.Web.UI.WebControls.TextBox txtMD5KEY;
    protected global::System.Web.UI.WebControls.TextBox txtAppID;
    protected global::System.Web.UI.WebControls.CheckBox UseAliPayAuthorization;
    protected global::System.Web.UI.WebControls.TextBox txtPrivateKey;
    protected global::System.Web.UI.WebControls.TextBox txtPublicKey;
    protected global::System.Web.UI.WebControls.DropDownList ddlDisMode;
    protected global::System.Web.UI.WebControls.TextBox txtWGZH;
    protected global::System.Web.UI.WebControls.TextBox txtWSHH;
    protected global::System.Web.UI.WebControls.TextBox txtWZSHH;
    protected global::System.Web.UI.WebControls.TextBox txtWAPI;
    protected global::System.Web.UI.WebControls.TextBox txtWAddr;
}
