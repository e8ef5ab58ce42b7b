public partial class ProCode_Adm_InitialSetting
{
    protected global::System.Web.UI.WebControls.DropDownList ddlToolType;
    protected global::System.Web.UI.WebControls.TextBox txtDBIP;
    protected global::System.Web.UI.WebControls.TextBox txtDBPort;
    protected global::System.Web.UI.WebControls.TextBox txtDBName;
    protected global::System.Web.UI.WebControls.TextBox txtDBWWW;
    protected global::System.Web.UI.WebControls.Button btnUpdate;
    protected global::System.Web.UI.WebControls.Button btnSave;
    protected global::System.Web.UI.WebControls.Button btnDefault;
    protected global::System.Web.UI.WebControls.Button btnClose;
}
