public partial class ProCode_Adm_CompanyInfo
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;

    protected global::System.Web.UI.WebControls.TextBox txtBranchNO;

    protected global::System.Web.UI.WebControls.TextBox txtName;

    protected global::System.Web.UI.WebControls.TextBox txtContactName;

    protected global::System.Web.UI.WebControls.TextBox txtTel;

    protected global::System.Web.UI.WebControls.TextBox txtFax;

    protected global::System.Web.UI.WebControls.TextBox txtMail;

    protected global::System.Web.UI.WebControls.TextBox txtPostcode;

    protected global::System.Web.UI.WebControls.TextBox txtAddress;

    protected global::System.Web.UI.WebControls.TextBox txtBank;

    protected global::System.Web.UI.WebControls.TextBox txtAcctName;

    protected global::System.Web.UI.WebControls.TextBox txtAccountNO;

    protected global::System.Web.UI.WebControls.TextBox txtTaxID;

    protected global::System.Web.UI.HtmlControls.HtmlInputButton btnUpload1;

    protected global::System.Web.UI.WebControls.Button btnLoginLogoDel;

    protected global::System.Web.UI.HtmlControls.HtmlInputButton btnUpload2;

    protected global::System.Web.UI.WebControls.Button btnMainLogoDel;

    protected global::System.Web.UI.WebControls.Button btnSave;

    protected global::System.Web.UI.WebControls.Button btnDefault;

    protected global::System.Web.UI.WebControls.Button Button2;
}
