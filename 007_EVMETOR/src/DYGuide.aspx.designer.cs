public partial class ProCode_Dcm_DYGuide
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.WebControls.TextBox txtlevel;
    protected global::System.Web.UI.WebControls.TextBox hidSHEET_NO;
    protected global::System.Web.UI.WebControls.TextBox hidSelectedRowId;
    protected global::System.Web.UI.WebControls.TextBox hidItemBarcode;
    protected global::System.Web.UI.WebControls.TextBox hidSelectIndexStr;
    protected global::System.Web.UI.WebControls.TextBox hidSelectItemNOStr;
    protected global::System.Web.UI.WebControls.Label lblHead;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivSetup;
    protected global::Controls_UCCalendar txtSaleDate;
    protected global::Controls_UCBaseCode txtBranchNO;
    protected global::Controls_UCBaseCode txtSupNo;
    protected global::System.Web.UI.WebControls.TextBox txtClassList;
    protected global::System.Web.UI.WebControls.TextBox txtBrandList;
    protected global::System.Web.UI.WebControls.RadioButtonList rdoCheck;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivSetup1;
    protected global::EVMETOR.WebControlNew.GridViewEx gvDetail;
    protected global::EVMETOR.WebControlNew.GridViewEx gvOrderList;
    protected global::System.Web.UI.WebControls.Button btnPre;
    protected global::System.Web.UI.WebControls.Button btnNext;
    protected global::System.Web.UI.WebControls.Button btnNextEnd;
    protected global::System.Web.UI.WebControls.Button btnDelect;
    protected global::System.Web.UI.WebControls.Button btnClose;
}
