public partial class ProCode_Vip_VipCumalativeFullGiftSet
{
    protected global::System.Web.UI.WebControls.Label lbInfo;

    protected global::System.Web.UI.WebControls.TextBox txtPlanNo;

    protected global::System.Web.UI.WebControls.TextBox txtMemo;

    protected global::System.Web.UI.WebControls.TextBox txtBranchList;

    protected global::System.Web.UI.WebControls.TextBox txtBuyQty;

    protected global::System.Web.UI.WebControls.TextBox txtGiftQty;

    protected global::Controls_UCTime txtBeginAndEnd;

    protected global::Controls_UCBaseCode txtVipType;

    protected global::System.Web.UI.WebControls.TextBox txtOperName;

    protected global::System.Web.UI.WebControls.TextBox txtOperDate;

    protected global::System.Web.UI.WebControls.TextBox txtConfirmName;

    protected global::System.Web.UI.WebControls.TextBox txtConfirmDate;

    protected global::System.Web.UI.WebControls.TextBox txtStopName;

    protected global::System.Web.UI.WebControls.TextBox txtStopDate;

    protected global::System.Web.UI.WebControls.RadioButton rdoItem;

    protected global::System.Web.UI.WebControls.RadioButton rdoBrand;

    protected global::System.Web.UI.WebControls.RadioButton rdoCls;

    protected global::System.Web.UI.WebControls.Button btnNO;

    protected global::System.Web.UI.WebControls.Button ImgGridMore;

    protected global::System.Web.UI.WebControls.Button ImgGridInsert;

    protected global::System.Web.UI.WebControls.Button ImgGridDelete;

    protected global::System.Web.UI.WebControls.Button ImageButton1;

    protected global::System.Web.UI.WebControls.Button ImgGridInsertSend;

    protected global::System.Web.UI.WebControls.Button btnDeleteSend;

    protected global::EVMETOR.WebControl.GridViewEx gvList;

    protected global::EVMETOR.WebControl.GridViewEx gvListSend;

    protected global::System.Web.UI.WebControls.HiddenField hfEnableEdit;

    protected global::System.Web.UI.WebControls.HiddenField HIsClose;

    protected global::System.Web.UI.WebControls.TextBox hidCurrentPage;

    protected global::System.Web.UI.WebControls.TextBox hidDetailDataChange;

    protected global::System.Web.UI.WebControls.TextBox hidDetailDataExist;

    protected global::System.Web.UI.WebControls.TextBox hidRightToUpdate;

    protected global::System.Web.UI.WebControls.TextBox hidIsDeleteRow;

    protected global::System.Web.UI.WebControls.TextBox hidSelectItemOrSend;

    protected global::System.Web.UI.WebControls.TextBox hidSelectBrandOrCls;

    protected global::System.Web.UI.WebControls.TextBox hidtxtRangeFlag;

    protected global::System.Web.UI.WebControls.TextBox hidtxtSelects;

    protected global::System.Web.UI.WebControls.TextBox hidIsSave;
}
