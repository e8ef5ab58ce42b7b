public partial class ProCode_Bas_ItemNoUpdate
{
    protected global::System.Web.UI.WebControls.RadioButtonList rblUpdType;
    protected global::System.Web.UI.WebControls.TextBox txtItemNo;
    protected global::System.Web.UI.HtmlControls.HtmlImage imgBtnItem;
    protected global::System.Web.UI.WebControls.TextBox txtShowItem;
    protected global::System.Web.UI.WebControls.Button btnNO;
    protected global::System.Web.UI.WebControls.TextBox txtItemName;
    protected global::Controls_UCBaseCode txtSupcustNo;
    protected global::System.Web.UI.WebControls.TextBox txtItemBarCode;
    protected global::System.Web.UI.WebControls.TextBox txtItemNew;
    protected global::System.Web.UI.WebControls.TextBox txtMemo;
}
