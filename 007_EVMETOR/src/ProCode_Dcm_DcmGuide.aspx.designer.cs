public partial class ProCode_Dcm_DcmGuide
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.WebControls.TextBox txtlevel;
    protected global::System.Web.UI.WebControls.TextBox hidSHEET_NO;
    protected global::System.Web.UI.WebControls.TextBox hidCurrSelectedRowId;
    protected global::System.Web.UI.WebControls.TextBox hidSelectedRowId;
    protected global::System.Web.UI.WebControls.TextBox hidItemBarcode;
    protected global::System.Web.UI.WebControls.Image Image8;
    protected global::System.Web.UI.WebControls.Label lblHead;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivSetup;
    protected global::Controls_UCCalendar txtBranchDate;
    protected global::Controls_UCCalendar txtSaleDate;
    protected global::System.Web.UI.WebControls.TextBox txtBranchList;
    protected global::System.Web.UI.WebControls.TextBox txtClassList;
    protected global::System.Web.UI.WebControls.ImageButton ImgGridMore;
    protected global::System.Web.UI.WebControls.TextBox txtBrandList;
    protected global::System.Web.UI.WebControls.ImageButton ImageButton1;
    protected global::System.Web.UI.WebControls.RadioButtonList rdoCheck;
    protected global::System.Web.UI.WebControls.CheckBox chkCheckSourceInventoryQty;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivSetup1;
    protected global::System.Web.UI.UpdatePanel UpdatePanel2;
    protected global::EVMETOR.WebControl.GridViewEx gvDetail;
    protected global::EVMETOR.WebControl.GridViewEx gvOrderList;
    protected global::System.Web.UI.WebControls.Button btnPre;
    protected global::System.Web.UI.WebControls.Button btnNext;
    protected global::System.Web.UI.WebControls.Button btnNextEnd;
    protected global::System.Web.UI.WebControls.Button btnDelect;
    protected global::System.Web.UI.WebControls.Button btnClose;
}
