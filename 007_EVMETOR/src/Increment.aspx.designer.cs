public partial class ProCode_Adm_Increment
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnValidate;
    protected global::System.Web.UI.WebControls.TextBox hidClsNo;
    protected global::System.Web.UI.WebControls.TextBox hidParentCls;
    protected global::System.Web.UI.WebControls.Label lblTitle;
    protected global::System.Web.UI.WebControls.DropDownList ddlItem;
    protected global::System.Web.UI.WebControls.TextBox txtValidateCode;
    protected global::System.Web.UI.HtmlControls.HtmlTableRow trSpecial;
    protected global::System.Web.UI.WebControls.TextBox txtSpecialRegInfo;
}
