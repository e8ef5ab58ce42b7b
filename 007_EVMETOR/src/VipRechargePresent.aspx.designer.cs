public partial class ProCode_Vip_VipRechargePresent
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnInsert;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnModify;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnDelete;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnSet;
    protected global::System.Web.UI.HtmlControls.HtmlButton btnExit;
    protected global::System.Web.UI.WebControls.Image Image8;
    protected global::System.Web.UI.WebControls.TextBox txtBranchMulList;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl Span1;
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::EVMETOR.WebControl.GridViewEx gvVipRecharge;
    protected global::System.Web.UI.WebControls.Button btnGetData;
    protected global::System.Web.UI.WebControls.HiddenField HFlowID;
    protected global::System.Web.UI.WebControls.TextBox txtStartAmt;
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtSendAcc;
    protected global::System.Web.UI.WebControls.TextBox txtSendAmt;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl flCnt;
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtSendCnt;
    protected global::System.Web.UI.WebControls.TextBox txtBeginDate;
    protected global::System.Web.UI.WebControls.TextBox txtEndDate;
    protected global::Controls_UCBaseCode txtBranchList;
    protected global::System.Web.UI.WebControls.RadioButton rdoSendCert;
    protected global::System.Web.UI.WebControls.RadioButton rdoSendCertbags;
    protected global::Controls_UCBaseCode txtGiftCert;
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtCertAmt;
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtSendGift;
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtSendGiftCnt;
    protected global::Controls_UCBaseCode txtSendCertbagsID;
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtSendCertbagsPrice;
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtSendCertbagsSaleNum;
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtSendCertbagsAmt;
}
