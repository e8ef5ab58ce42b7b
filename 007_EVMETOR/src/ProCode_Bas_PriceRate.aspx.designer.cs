public partial class ProCode_Bas_PriceRate
{
    protected global::System.Web.UI.WebControls.RadioButtonList rdoPriceRateType;
    protected global::System.Web.UI.HtmlControls.HtmlTableCell tdWsmPrice;
    protected global::System.Web.UI.WebControls.TextBox txtWsmPrice1;
    protected global::System.Web.UI.WebControls.TextBox txtWsmPrice2;
    protected global::System.Web.UI.HtmlControls.HtmlTableCell tdVipPrice;
    protected global::System.Web.UI.WebControls.TextBox txtVipPrice1;
    protected global::System.Web.UI.WebControls.TextBox txtVipPrice2;
    protected global::System.Web.UI.HtmlControls.HtmlTableCell tdPriceRateType;
    protected global::System.Web.UI.HtmlControls.HtmlTableCell tdSalePrice;
    protected global::System.Web.UI.WebControls.TextBox txtSalePrice1;
    protected global::System.Web.UI.WebControls.TextBox txtSalePrice2;
    protected global::System.Web.UI.HtmlControls.HtmlTableCell tdDcmPrice;
    protected global::System.Web.UI.WebControls.TextBox txtDcmPrice1;
    protected global::System.Web.UI.WebControls.TextBox txtDcmPrice2;
    protected global::System.Web.UI.HtmlControls.HtmlTableCell tdMinSalePrice;
    protected global::System.Web.UI.WebControls.TextBox txtMinSalePrice1;
    protected global::System.Web.UI.WebControls.TextBox txtMinSalePrice2;
    protected global::System.Web.UI.WebControls.RadioButton rdoResultRoundY;
    protected global::System.Web.UI.WebControls.RadioButton rdoResultRoundN;
    protected global::System.Web.UI.WebControls.Button btnSave;
    protected global::System.Web.UI.WebControls.Button Button2;
}
