public partial class ProCode_Prc_GiftCertificateBatch
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.WebControls.TextBox hidGiftType;
    protected global::System.Web.UI.WebControls.TextBox hidSelVip;
    protected global::System.Web.UI.WebControls.TextBox txtCertCodeAll;
    protected global::System.Web.UI.WebControls.DropDownList ddlCertTypeAll;
    protected global::System.Web.UI.WebControls.TextBox txtCertValAll;
    protected global::System.Web.UI.WebControls.TextBox txtDescribleAll;
    protected global::System.Web.UI.WebControls.TextBox txtPreAll;
    protected global::System.Web.UI.WebControls.TextBox txtGiftBeginNoAll;
    protected global::System.Web.UI.WebControls.TextBox txtQtyAll;
    protected global::System.Web.UI.WebControls.TextBox txtStepAll;
    protected global::System.Web.UI.WebControls.TextBox txtVipNums;
    protected global::System.Web.UI.WebControls.TextBox txtRandomAll;
    protected global::System.Web.UI.WebControls.TextBox txtOperIdAll;
    protected global::System.Web.UI.WebControls.TextBox txtBranchAll;
    protected global::Controls_UCBranchNo txtUcBranchNo;
    protected global::System.Web.UI.WebControls.DropDownList ddlStatusAll;
    protected global::System.Web.UI.WebControls.TextBox txtOperDateAll;
    protected global::Controls_UCCalendar txtValidDateAll;
    protected global::System.Web.UI.WebControls.TextBox txtVipSearch;
    protected global::Controls_UCBaseCode txtCardType;
    protected global::System.Web.UI.HtmlControls.HtmlInputText hideFileName;
    protected global::System.Web.UI.WebControls.FileUpload fileUploadItemNo;
    protected global::System.Web.UI.WebControls.Button btnImport;
    protected global::System.Web.UI.WebControls.Button Button1;
    protected global::EVMETOR.WebControl.GridViewEx gvVipInfo;
    protected global::System.Web.UI.WebControls.Button btnSaveCreate;
    protected global::System.Web.UI.WebControls.Button btnBackAll;
}
