public partial class ProCode_Bas_Itemlocation
{
    protected global::System.Web.UI.WebControls.Label lblTitle;
    protected global::System.Web.UI.WebControls.RadioButtonList rblLocation;
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtBegin_DATE;
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtEnd_DATE;
    protected global::System.Web.UI.WebControls.TextBox txttotal;
    protected global::System.Web.UI.WebControls.TextBox txtDay;
}
