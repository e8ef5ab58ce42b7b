public partial class ProCode_Vip_VipCardSetting
{
    protected global::System.Web.UI.WebControls.DropDownList ddlCardType;
    protected global::System.Web.UI.WebControls.DropDownList ddlIcType;
    protected global::System.Web.UI.WebControls.DropDownList ddlIcwType;
    protected global::System.Web.UI.WebControls.DropDownList ddlConc;
    protected global::System.Web.UI.WebControls.TextBox txtL;
    protected global::System.Web.UI.WebControls.TextBox txtCardNoPreText;
    protected global::System.Web.UI.WebControls.TextBox txtCardNoAfterText;
    protected global::System.Web.UI.WebControls.TextBox txtM1CardPwd;
}
