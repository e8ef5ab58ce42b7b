public partial class ProCode_Adm_ResourceDownload
{
    protected global::System.Web.UI.WebControls.Label Label3;
    protected global::System.Web.UI.WebControls.Label lbSize2;
    protected global::System.Web.UI.WebControls.Label lbTime2;
    protected global::System.Web.UI.WebControls.Label lblSoftWareName;
    protected global::System.Web.UI.WebControls.Label lbsize;
    protected global::System.Web.UI.WebControls.Label lbtime;
    protected global::System.Web.UI.WebControls.Button btnDownload;
    protected global::System.Web.UI.WebControls.HiddenField HidTradeVersion;
    protected global::System.Web.UI.WebControls.Label lblWWW;
    protected global::System.Web.UI.WebControls.Label Label6;
    protected global::System.Web.UI.WebControls.Label Label7;
}
