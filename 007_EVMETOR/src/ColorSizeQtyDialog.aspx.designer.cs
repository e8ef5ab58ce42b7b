public partial class CommonPage_ColorSizeQtyDialog
{
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtBatchQty;
    protected global::System.Web.UI.WebControls.TextBox hidTransNo;
    protected global::System.Web.UI.WebControls.TextBox hidTransNo2;
    protected global::System.Web.UI.WebControls.RadioButton radRowColor;
    protected global::System.Web.UI.WebControls.RadioButton radRowSize;
    protected global::System.Web.UI.WebControls.Table tblColorSize;
    protected global::System.Web.UI.WebControls.Table tblItemBarcode;
    protected global::System.Web.UI.WebControls.HiddenField hidTotalQty;
}
