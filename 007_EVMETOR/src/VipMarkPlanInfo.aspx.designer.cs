public partial class ProCode_Vip_VipMarkPlanInfo
{
    protected global::System.Web.UI.UpdatePanel up_nav;

    protected global::System.Web.UI.UpdatePanel upBaseInfo;

    protected global::System.Web.UI.UpdatePanel upMarkType;

    protected global::System.Web.UI.UpdatePanel upSearch;

    protected global::System.Web.UI.UpdatePanel upQuery;

    protected global::System.Web.UI.UpdatePanel upVipInfo;

    protected global::System.Web.UI.UpdatePanel upGift;

    protected global::System.Web.UI.WebControls.HiddenField tabsIndex;

    protected global::System.Web.UI.WebControls.HiddenField pageTradeVersion;

    protected global::System.Web.UI.WebControls.HiddenField pagePlanNo;

    protected global::System.Web.UI.WebControls.HiddenField pagePlanFlag;

    protected global::System.Web.UI.WebControls.HiddenField pageSaveFlag;

    protected global::System.Web.UI.WebControls.HiddenField pageApproveFlag;

    protected global::System.Web.UI.WebControls.HiddenField pageCheckAllVip;

    protected global::System.Web.UI.WebControls.HiddenField pageSelectVip;

    protected global::System.Web.UI.WebControls.HiddenField pageSelectItem;

    protected global::System.Web.UI.WebControls.HiddenField hidMkPlanInfo;

    protected global::System.Web.UI.WebControls.HiddenField hidGiftCertList;

    protected global::System.Web.UI.WebControls.HiddenField hidMkGroups;

    protected global::System.Web.UI.WebControls.HiddenField hideFileName;

    protected global::System.Web.UI.WebControls.Button btnBack;

    protected global::System.Web.UI.WebControls.Button btnForward;

    protected global::System.Web.UI.WebControls.Button btnClose;

    protected global::System.Web.UI.WebControls.TextBox plan_no;

    protected global::System.Web.UI.WebControls.TextBox plan_name;

    protected global::System.Web.UI.WebControls.TextBox plan_memo;

    protected global::System.Web.UI.WebControls.TextBox oper_name;

    protected global::System.Web.UI.WebControls.TextBox oper_date;

    protected global::System.Web.UI.WebControls.TextBox approve_oper;

    protected global::System.Web.UI.WebControls.TextBox approve_date;

    protected global::System.Web.UI.WebControls.TextBox stop_man;

    protected global::System.Web.UI.WebControls.TextBox stop_date;

    protected global::System.Web.UI.HtmlControls.HtmlInputRadioButton market_new;

    protected global::System.Web.UI.HtmlControls.HtmlInputRadioButton market_life;

    protected global::System.Web.UI.HtmlControls.HtmlInputRadioButton market_birthday;

    protected global::System.Web.UI.HtmlControls.HtmlInputRadioButton market_dormant;

    protected global::System.Web.UI.HtmlControls.HtmlInputRadioButton market_group;

    protected global::System.Web.UI.HtmlControls.HtmlInputRadioButton market_custom;

    protected global::Controls_UCBaseCode txtCardType;

    protected global::Controls_UCBaseCode txtCardId;

    protected global::Controls_UCBaseCode txtCardTag;

    protected global::Controls_UCBaseCode txtBranchNo;

    protected global::Controls_UCBaseCode txtSaleMan;

    protected global::System.Web.UI.WebControls.DropDownList txtCardStatus;

    protected global::System.Web.UI.WebControls.TextBox txtVipTel;

    protected global::System.Web.UI.WebControls.CheckBox ckSaleDay;

    protected global::System.Web.UI.WebControls.DropDownList dropSaleDayType;

    protected global::System.Web.UI.WebControls.TextBox txtNumSaleDay;

    protected global::Controls_UCTime txtBeginAndEnd;

    protected global::System.Web.UI.WebControls.TextBox txtNumSaleCnt;

    protected global::System.Web.UI.WebControls.CheckBox ckSaleAmtLessOrEqualTo;

    protected global::System.Web.UI.WebControls.TextBox txtSaleAmtLess;

    protected global::System.Web.UI.WebControls.CheckBox ckSaleAmtGreatOrEqualTo;

    protected global::System.Web.UI.WebControls.TextBox txtSaleAmtGreat;

    protected global::System.Web.UI.WebControls.CheckBox ckSaleItem;

    protected global::System.Web.UI.WebControls.DropDownList dropItemClass;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl dv_ucItemInfo;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl dv_ucItemCls;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl dv_ucBrand;

    protected global::Controls_UCBaseCode ucItemInfo;

    protected global::Controls_UCBaseCode ucItemCls;

    protected global::Controls_UCBaseCode ucBrand;

    protected global::System.Web.UI.WebControls.DropDownList dropNotOrSaleItem;

    protected global::System.Web.UI.WebControls.DropDownList dropItemClass_a;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl dv_ucItemInfo_a;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl dv_ucItemCls_a;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl dv_ucBrand_a;

    protected global::Controls_UCBaseCode ucItemInfo_a;

    protected global::Controls_UCBaseCode ucItemCls_a;

    protected global::Controls_UCBaseCode ucBrand_a;

    protected global::System.Web.UI.WebControls.CheckBox ckNotSaleDay;

    protected global::System.Web.UI.WebControls.DropDownList dropNotSaleDayType;

    protected global::System.Web.UI.WebControls.TextBox txtNumNotSaleDay;

    protected global::Controls_UCTime ucBeginAndEnd_NotSaleDay;

    protected global::System.Web.UI.WebControls.CheckBox ckFirstSaleDay;

    protected global::System.Web.UI.WebControls.DropDownList dropFirstSaleDayType;

    protected global::System.Web.UI.WebControls.TextBox txtNumFirstSaleDay;

    protected global::Controls_UCTime ucBeginAndEnd_FirstSaleDay;

    protected global::Controls_UCBaseCode ucbranchNo_FirstSaleDay;

    protected global::System.Web.UI.WebControls.CheckBox ckLastSaleDay;

    protected global::System.Web.UI.WebControls.DropDownList dropLastSaleDayType;

    protected global::System.Web.UI.WebControls.TextBox txtNumLastSaleDay;

    protected global::Controls_UCTime ucBeginAndEnd_LastSaleDay;

    protected global::Controls_UCBaseCode ucbranchNo_LastSaleDay;

    protected global::System.Web.UI.WebControls.CheckBox ckRegisterDay;

    protected global::System.Web.UI.WebControls.DropDownList dropRegisterDayType;

    protected global::System.Web.UI.WebControls.TextBox txtNumRegisterDay;

    protected global::Controls_UCTime ucBeginAndEnd_RegisterDay;

    protected global::System.Web.UI.WebControls.CheckBox ckBirthDay;

    protected global::System.Web.UI.WebControls.DropDownList dropBirthDayType;

    protected global::System.Web.UI.WebControls.TextBox txtNumBirthDay;

    protected global::Controls_UCTime ucBeginAndEnd_BirthDay;

    protected global::System.Web.UI.WebControls.CheckBox ckBabyBirthDay;

    protected global::System.Web.UI.WebControls.DropDownList dropSectionOrDay;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl dv_baby_sect_a;

    protected global::System.Web.UI.WebControls.DropDownList dropBabyBirthDayType;

    protected global::System.Web.UI.WebControls.TextBox txtNumBabyBirthDay;

    protected global::Controls_UCTime ucBeginAndEnd_BabyBirthDay;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl dv_baby_sect_b;

    protected global::System.Web.UI.WebControls.DropDownList dropSectionBe;

    protected global::System.Web.UI.WebControls.TextBox txtSection_start;

    protected global::System.Web.UI.WebControls.TextBox txtSection_end;

    protected global::System.Web.UI.WebControls.TextBox txtTimerType;

    protected global::System.Web.UI.WebControls.DropDownList dropPregType;

    protected global::System.Web.UI.WebControls.DropDownList dropBabySexType;

    protected global::System.Web.UI.WebControls.CheckBox ckBabyGreaterThan;

    protected global::System.Web.UI.WebControls.TextBox txtBabyGreaterThan;

    protected global::System.Web.UI.WebControls.CheckBox ckIntegralLess;

    protected global::System.Web.UI.WebControls.TextBox txtIntegralLess;

    protected global::System.Web.UI.WebControls.CheckBox ckIntegralGreat;

    protected global::System.Web.UI.WebControls.TextBox txtIntegralGreat;

    protected global::System.Web.UI.WebControls.TextBox txtVipSumAmtBegin;

    protected global::System.Web.UI.WebControls.TextBox txtVipSumAmtEnd;

    protected global::System.Web.UI.WebControls.TextBox txtVipSumCntBegin;

    protected global::System.Web.UI.WebControls.TextBox txtVipSumCntEnd;

    protected global::System.Web.UI.HtmlControls.HtmlInputFile fileUploadItemNo;

    protected global::EVMETOR.WebControl.GridViewEx gvVipInfo;

    protected global::System.Web.UI.WebControls.CheckBox rdo_gift_item;

    protected global::Controls_UCBaseCode ucGiftItemNo;

    protected global::System.Web.UI.WebControls.TextBox txtItemSubNo;

    protected global::Controls_UCBaseCode ucGiftItemCls;

    protected global::Controls_UCBaseCode ucGiftBrand;

    protected global::EVMETOR.WebControl.GridViewEx gvItemCls;

    protected global::System.Web.UI.WebControls.TextBox txtNumGiftValidDay;

    protected global::System.Web.UI.WebControls.TextBox txtGiftValidDayBegin;

    protected global::System.Web.UI.WebControls.TextBox txtGiftValidDayEnd;

    protected global::System.Web.UI.WebControls.CheckBox rdo_gift_cert;

    protected global::System.Web.UI.WebControls.Button btnGiftCert;

    protected global::System.Web.UI.WebControls.CheckBox rdo_gift_amt;

    protected global::System.Web.UI.WebControls.TextBox txtGiftAmt;

    protected global::System.Web.UI.WebControls.CheckBox rdo_gift_content;

    protected global::System.Web.UI.WebControls.TextBox txtSendContent;

    protected global::System.Web.UI.WebControls.Label labContentCount;
}
