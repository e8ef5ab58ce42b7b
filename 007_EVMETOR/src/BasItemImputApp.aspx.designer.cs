public partial class ProCode_Bas_BasItemImputApp
{
    protected global::System.Web.UI.WebControls.HiddenField hidItem;

    protected global::System.Web.UI.WebControls.HiddenField hidBtnState;

    protected global::System.Web.UI.WebControls.HiddenField HLastID;

    protected global::System.Web.UI.WebControls.HiddenField HLastName;

    protected global::System.Web.UI.WebControls.HiddenField HisSave;

    protected global::System.Web.UI.WebControls.HiddenField Hnew_item_app;

    protected global::System.Web.UI.WebControls.HiddenField hidRefreshid;

    protected global::System.Web.UI.WebControls.HiddenField hidItemNameValid;

    protected global::System.Web.UI.WebControls.HiddenField hidItemNoValid;

    protected global::System.Web.UI.WebControls.HiddenField hidSetDefaultSizeAndColor;

    protected global::System.Web.UI.WebControls.HiddenField hidSizeGroupId;

    protected global::System.Web.UI.WebControls.HiddenField hidColorGroupId;

    protected global::System.Web.UI.WebControls.HiddenField hidPriceRate;

    protected global::System.Web.UI.WebControls.HiddenField txtSize;

    protected global::System.Web.UI.UpdatePanel UpdatePanel1;

    protected global::System.Web.UI.WebControls.Label lblJalvonor;

    protected global::System.Web.UI.HtmlControls.HtmlInputButton btn1ItemInfo;

    protected global::System.Web.UI.HtmlControls.HtmlInputButton btn1Attribute;

    protected global::System.Web.UI.HtmlControls.HtmlInputButton btn1PriceAttribute;

    protected global::System.Web.UI.HtmlControls.HtmlInputButton btn1ZdyAttribute;

    protected global::System.Web.UI.WebControls.Panel pnlData;

    protected global::System.Web.UI.WebControls.TextBox txtItemNo;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl spItem_no;

    protected global::System.Web.UI.WebControls.TextBox txtItemNoSet;

    protected global::System.Web.UI.WebControls.TextBox txtItemName;

    protected global::System.Web.UI.WebControls.TextBox txtSubName;

    protected global::System.Web.UI.WebControls.TextBox txtSubNo;

    protected global::System.Web.UI.WebControls.TextBox txtHelpCode;

    protected global::Controls_UCBaseCode txtItemCls;

    protected global::Controls_UCBaseCode txtBranch;

    protected global::Controls_UCBaseCode txtSupNo;

    protected global::System.Web.UI.WebControls.TextBox txtSupFlag;

    protected global::System.Web.UI.WebControls.Label lblCombRate;

    protected global::System.Web.UI.WebControls.TextBox txtCombRate;

    protected global::System.Web.UI.WebControls.DropDownList ddlItemType;

    protected global::System.Web.UI.WebControls.DropDownList ddlUnitNo;

    protected global::System.Web.UI.WebControls.DropDownList ddlSubCodeRule;

    protected global::System.Web.UI.WebControls.Button btnColorSize;

    protected global::System.Web.UI.WebControls.TextBox txtYear;

    protected global::System.Web.UI.WebControls.DropDownList ddlSeason;

    protected global::System.Web.UI.WebControls.DropDownList ddlPriceProperty;

    protected global::System.Web.UI.WebControls.DropDownList ddlAgeGroup;

    protected global::Controls_UCBaseCode ucFabric;

    protected global::Controls_UCBaseCode ucLining;

    protected global::System.Web.UI.WebControls.TextBox txtItemSize;

    protected global::System.Web.UI.WebControls.TextBox txtProductArea;

    protected global::System.Web.UI.WebControls.TextBox txtPurchaseSpec;

    protected global::System.Web.UI.WebControls.TextBox txtPoCycle;

    protected global::System.Web.UI.WebControls.TextBox txtVipAccNum;

    protected global::System.Web.UI.WebControls.TextBox txtItemSupcust;

    protected global::System.Web.UI.WebControls.TextBox txtSafeStandard;

    protected global::System.Web.UI.WebControls.TextBox txtExecStandard;

    protected global::System.Web.UI.WebControls.TextBox txtItemLevel;

    protected global::System.Web.UI.WebControls.TextBox txtItemModel;

    protected global::System.Web.UI.WebControls.TextBox txtItemRemark;

    protected global::System.Web.UI.WebControls.TextBox txtBranchNo;

    protected global::System.Web.UI.WebControls.TextBox txtApprove;

    protected global::System.Web.UI.WebControls.TextBox txtBuildMan;

    protected global::System.Web.UI.WebControls.TextBox txtBuildNo;

    protected global::System.Web.UI.WebControls.TextBox txtBuildDate;

    protected global::System.Web.UI.WebControls.TextBox txtNewProd;

    protected global::System.Web.UI.WebControls.TextBox txtModiOper;

    protected global::System.Web.UI.WebControls.TextBox txtModiDate;

    protected global::System.Web.UI.WebControls.DropDownList ddlSaleFlag;

    protected global::System.Web.UI.WebControls.DropDownList ddlListDpfmType;

    protected global::System.Web.UI.WebControls.CheckBox ckStock;

    protected global::System.Web.UI.WebControls.CheckBox ckDiscount;

    protected global::System.Web.UI.WebControls.CheckBox ckPoint;

    protected global::System.Web.UI.WebControls.CheckBox ckPromoteflag;

    protected global::System.Web.UI.WebControls.CheckBox ckBranchPrice;

    protected global::System.Web.UI.WebControls.CheckBox ckChangePrice;

    protected global::System.Web.UI.WebControls.CheckBox ckPresentPrice;

    protected global::System.Web.UI.WebControls.TextBox txtPrice;

    protected global::System.Web.UI.WebControls.TextBox txtSalePrice;

    protected global::System.Web.UI.WebControls.TextBox txtMlRate;

    protected global::System.Web.UI.WebControls.TextBox txtSaleMinPrice;

    protected global::System.Web.UI.WebControls.TextBox txtBasePrice;

    protected global::System.Web.UI.WebControls.TextBox txtBasePrice1;

    protected global::System.Web.UI.WebControls.TextBox txtBasePrice2;

    protected global::System.Web.UI.WebControls.TextBox txtBasePrice3;

    protected global::System.Web.UI.WebControls.TextBox txtBasePrice4;

    protected global::System.Web.UI.WebControls.TextBox txtBasePrice5;

    protected global::System.Web.UI.WebControls.TextBox txtBasePrice6;

    protected global::System.Web.UI.WebControls.TextBox txtBasePrice7;

    protected global::System.Web.UI.WebControls.TextBox txtBasePrice8;

    protected global::System.Web.UI.WebControls.TextBox txtVipPrice;

    protected global::System.Web.UI.WebControls.TextBox txtVipPrice2;

    protected global::System.Web.UI.WebControls.TextBox txtVipPrice3;

    protected global::System.Web.UI.WebControls.TextBox txtVipPrice4;

    protected global::System.Web.UI.WebControls.TextBox txtVipPrice5;

    protected global::System.Web.UI.WebControls.TextBox txtSchemePrice;

    protected global::System.Web.UI.WebControls.TextBox txtPurchaseTax;

    protected global::System.Web.UI.WebControls.TextBox txtSaleTax;

    protected global::System.Web.UI.WebControls.TextBox txtRate;

    protected global::System.Web.UI.HtmlControls.HtmlTableRow trProCode1;

    protected global::System.Web.UI.WebControls.Label lbZdy1;

    protected global::Controls_UCBaseCode txtProCode1;

    protected global::System.Web.UI.HtmlControls.HtmlTableRow trProCode2;

    protected global::System.Web.UI.WebControls.Label lbZdy2;

    protected global::Controls_UCBaseCode txtProCode2;

    protected global::System.Web.UI.HtmlControls.HtmlTableRow trProCode3;

    protected global::System.Web.UI.WebControls.Label lbZdy3;

    protected global::Controls_UCBaseCode txtProCode3;

    protected global::System.Web.UI.HtmlControls.HtmlTableRow trProCode4;

    protected global::System.Web.UI.WebControls.Label lbZdy4;

    protected global::Controls_UCBaseCode txtProCode4;

    protected global::System.Web.UI.HtmlControls.HtmlTableRow trProCode5;

    protected global::System.Web.UI.WebControls.Label lbZdy5;

    protected global::Controls_UCBaseCode txtProCode5;

    protected global::System.Web.UI.HtmlControls.HtmlTableRow trProCode6;

    protected global::System.Web.UI.WebControls.Label lbZdy6;

    protected global::Controls_UCBaseCode txtProCode6;

    protected global::System.Web.UI.HtmlControls.HtmlTableRow trProCode7;

    protected global::System.Web.UI.WebControls.Label lbZdy7;

    protected global::Controls_UCBaseCode txtProCode7;

    protected global::System.Web.UI.HtmlControls.HtmlTableRow trProCode8;

    protected global::System.Web.UI.WebControls.Label lbZdy8;

    protected global::Controls_UCBaseCode txtProCode8;

    protected global::System.Web.UI.HtmlControls.HtmlTableRow trProCode9;

    protected global::System.Web.UI.WebControls.Label lbZdy9;

    protected global::Controls_UCBaseCode txtProCode9;

    protected global::System.Web.UI.HtmlControls.HtmlTableRow trProCode10;

    protected global::System.Web.UI.WebControls.Label lbZdy10;

    protected global::Controls_UCBaseCode txtProCode10;

    protected global::System.Web.UI.HtmlControls.HtmlTableRow trProCode11;

    protected global::System.Web.UI.WebControls.Label lbZdy11;

    protected global::Controls_UCBaseCode txtProCode11;

    protected global::System.Web.UI.HtmlControls.HtmlTableRow trProCode12;

    protected global::System.Web.UI.WebControls.Label lbZdy12;

    protected global::Controls_UCBaseCode txtProCode12;

    protected global::System.Web.UI.HtmlControls.HtmlTableRow trProCode13;

    protected global::System.Web.UI.WebControls.Label lbZdy13;

    protected global::Controls_UCBaseCode txtProCode13;

    protected global::System.Web.UI.HtmlControls.HtmlTableRow trProCode14;

    protected global::System.Web.UI.WebControls.Label lbZdy14;

    protected global::Controls_UCBaseCode txtProCode14;

    protected global::System.Web.UI.HtmlControls.HtmlTableRow trProCode15;

    protected global::System.Web.UI.WebControls.Label lbZdy15;

    protected global::Controls_UCBaseCode txtProCode15;

    protected global::Controls_UCPictureUpload upLoadImg;

    protected global::System.Web.UI.WebControls.CheckBox cbxAdd;

    protected global::System.Web.UI.WebControls.CheckBox cbxAdd2;

    protected global::System.Web.UI.WebControls.CheckBox cbxCheckItem;

    protected global::System.Web.UI.WebControls.Button btnSave;

    protected global::System.Web.UI.WebControls.Button btnInsert;

    protected global::System.Web.UI.WebControls.Button btnCopy;

    protected global::System.Web.UI.WebControls.Button btnUp;

    protected global::System.Web.UI.WebControls.Button btnDown;
}
