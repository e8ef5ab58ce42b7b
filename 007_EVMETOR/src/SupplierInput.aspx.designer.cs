public partial class ProCode_Pur_SupplierInput
{
    protected global::Controls_UCBaseCode ucOther1;

    protected global::Controls_UCBaseCode ucvip;

    protected global::Controls_UCBaseCode txtOperID;

    protected global::System.Web.UI.WebControls.DropDownList ddlSaleWay;

    protected global::System.Web.UI.WebControls.DropDownList ddlAccLevel;

    protected global::System.Web.UI.WebControls.DropDownList ddlAccLevelS;

    protected global::System.Web.UI.WebControls.DropDownList ddlRegionNo;

    protected global::System.Web.UI.WebControls.DropDownList ddlSupType;

    protected global::System.Web.UI.WebControls.DropDownList ddlCheckOutFlag;

    protected global::System.Web.UI.WebControls.DropDownList ddlOrderFlag;

    protected global::System.Web.UI.WebControls.DropDownList ddlPayFlag;

    protected global::System.Web.UI.WebControls.TextBox txtSupcustNo;

    protected global::System.Web.UI.WebControls.TextBox txtSupName;

    protected global::System.Web.UI.WebControls.TextBox txtSubNo;

    protected global::System.Web.UI.WebControls.TextBox txtSupMan;

    protected global::System.Web.UI.WebControls.TextBox txtSupTel;

    protected global::System.Web.UI.WebControls.TextBox txtOther1;

    protected global::System.Web.UI.WebControls.TextBox txtSupFax;

    protected global::System.Web.UI.WebControls.TextBox txtSupEmail;

    protected global::System.Web.UI.WebControls.TextBox txtSupAddr;

    protected global::System.Web.UI.WebControls.TextBox txtZip;

    protected global::System.Web.UI.WebControls.TextBox txtSupTaxNo;

    protected global::System.Web.UI.WebControls.TextBox txtSupAcctBack;

    protected global::System.Web.UI.WebControls.TextBox txtSupAcctName;

    protected global::System.Web.UI.WebControls.TextBox txtSupAcctNo;

    protected global::System.Web.UI.WebControls.TextBox txtShopCard;

    protected global::System.Web.UI.WebControls.TextBox txtRegType;

    protected global::System.Web.UI.WebControls.TextBox txtCreditAmt;

    protected global::System.Web.UI.WebControls.TextBox txtCombRate;

    protected global::System.Web.UI.WebControls.TextBox txtAccLevel;

    protected global::System.Web.UI.WebControls.TextBox txtpo_cycle;

    protected global::System.Web.UI.WebControls.TextBox txtCheckOutDay;

    protected global::System.Web.UI.WebControls.TextBox txtCheckOutDate;

    protected global::System.Web.UI.WebControls.TextBox txtBackupAmt;

    protected global::System.Web.UI.WebControls.TextBox txtDiscount;

    protected global::System.Web.UI.WebControls.TextBox txtOther3;

    protected global::System.Web.UI.WebControls.TextBox hidItem;

    protected global::System.Web.UI.WebControls.TextBox hidBtnState;

    protected global::System.Web.UI.WebControls.TextBox hidChange;

    protected global::System.Web.UI.WebControls.TextBox hidCustomerCode;

    protected global::System.Web.UI.WebControls.TextBox hidCustomerIsDeleteRow;

    protected global::System.Web.UI.WebControls.TextBox scrollVal;

    protected global::System.Web.UI.HtmlControls.HtmlInputText txtItemClsID;

    protected global::System.Web.UI.HtmlControls.HtmlInputText txtItemClsName;

    protected global::System.Web.UI.WebControls.Label lblTitle;

    protected global::System.Web.UI.WebControls.Label lblAutoSet;

    protected global::System.Web.UI.WebControls.Label lblSaleWay;

    protected global::System.Web.UI.WebControls.Label lblAccLevel;

    protected global::System.Web.UI.WebControls.Label lblAccLevelS;

    protected global::System.Web.UI.WebControls.Label lblAccLevelC;

    protected global::System.Web.UI.WebControls.Label lblCreditAmt;

    protected global::System.Web.UI.WebControls.Label lblCombRate;

    protected global::System.Web.UI.WebControls.Label lblpo_cycle;

    protected global::System.Web.UI.WebControls.Label lblBackupAmt;

    protected global::System.Web.UI.WebControls.Label lblDiscount;

    protected global::System.Web.UI.WebControls.Label lblOther1;

    protected global::System.Web.UI.WebControls.Label lblvip;

    protected global::System.Web.UI.WebControls.Label lblBranchNo;

    protected global::System.Web.UI.HtmlControls.HtmlTableRow trItemCls;

    protected global::System.Web.UI.HtmlControls.HtmlTableRow trBranchNo;

    protected global::System.Web.UI.WebControls.Button btnInsert;

    protected global::System.Web.UI.WebControls.Button btnCopy;

    protected global::System.Web.UI.WebControls.Button btnSave;

    protected global::System.Web.UI.WebControls.Button btnClose;

    protected global::System.Web.UI.WebControls.Button btnCustomerInfo;

    protected global::System.Web.UI.WebControls.Button btnItemPrice;

    protected global::System.Web.UI.WebControls.CheckBox cbxAdd;

    protected global::System.Web.UI.WebControls.HiddenField batchSelectGoods;

    protected global::System.Web.UI.WebControls.HiddenField hideFileName;

    protected global::System.Web.UI.WebControls.HiddenField classNo;

    protected global::System.Web.UI.WebControls.HiddenField ratio;

    protected global::System.Web.UI.WebControls.HiddenField price;

    protected global::System.Web.UI.WebControls.FileUpload fileUploadItemNo;

    protected global::EVMETOR.WebControl.GridViewEx gvItemList;
}
