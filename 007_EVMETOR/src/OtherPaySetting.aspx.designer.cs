public partial class ProCode_Adm_OtherPaySetting
{
    protected global::System.Web.UI.WebControls.TextBox txtKEY;
    protected global::System.Web.UI.WebControls.TextBox txtMD5KEY;
    protected global::System.Web.UI.WebControls.TextBox txtYZFSHH;
    protected global::System.Web.UI.WebControls.CheckBox cbxISYZFPrint;
    protected global::System.Web.UI.WebControls.TextBox txtYZFPrintNum;
}
