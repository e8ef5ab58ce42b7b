public partial class ProCode_Adm_AutoPosSetting
{
    protected global::System.Web.UI.WebControls.TextBox txtpos_prn_title;
    protected global::System.Web.UI.WebControls.TextBox txtpos_prn_title1;
    protected global::System.Web.UI.WebControls.TextBox txtpos_prn_footer;
    protected global::System.Web.UI.WebControls.TextBox txtpos_prn_footer2;
    protected global::System.Web.UI.WebControls.TextBox txtpos_prn_footer3;
    protected global::System.Web.UI.WebControls.TextBox txtpos_prn_footer4;
    protected global::System.Web.UI.WebControls.TextBox txtpos_prn_footer5;
    protected global::System.Web.UI.WebControls.TextBox txtpos_prn_footer6;
}
