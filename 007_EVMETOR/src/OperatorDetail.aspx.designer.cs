public partial class ProCode_Adm_OperatorDetail
{
    protected global::System.Web.UI.WebControls.Label lblTitle;

    protected global::System.Web.UI.WebControls.Button btnOperatorInfo;

    protected global::System.Web.UI.WebControls.Button btnPriceGrant;

    protected global::System.Web.UI.WebControls.Button btnDataGrant;

    protected global::System.Web.UI.WebControls.Button btnPosGrant;

    protected global::System.Web.UI.WebControls.Button btnMacGrant;

    protected global::System.Web.UI.WebControls.Button btnMobileGrant;

    protected global::System.Web.UI.WebControls.TextBox txtOperatorID;

    protected global::Controls_UCBaseCode srcOperId;

    protected global::System.Web.UI.WebControls.TextBox txtOperatorName;

    protected global::System.Web.UI.WebControls.TextBox txtOperatorPwd;

    protected global::System.Web.UI.WebControls.Label lblConfirmPwd;

    protected global::System.Web.UI.WebControls.TextBox txtConfirmPwd;

    protected global::Controls_UCBaseCode txtRole;

    protected global::Controls_UCBaseCode txtBranchArea;

    protected global::Controls_UCBaseCode txtBranchNo;

    protected global::System.Web.UI.WebControls.DropDownList ddlOperStatus;

    protected global::System.Web.UI.WebControls.TextBox txtDiscount;

    protected global::System.Web.UI.WebControls.TextBox txtCashierDctOne;

    protected global::System.Web.UI.WebControls.TextBox txtCashierDctAll;

    protected global::System.Web.UI.WebControls.TextBox txtOperatorMobile;

    protected global::System.Web.UI.WebControls.TextBox txtOpenId;

    protected global::System.Web.UI.WebControls.TextBox txtLastTime;

    protected global::System.Web.UI.WebControls.CheckBox ckSaleman;

    protected global::Controls_UCBaseCode ucSaleman;

    protected global::System.Web.UI.WebControls.CheckBox cbCashierFlag;

    protected global::System.Web.UI.WebControls.CheckBox cbMacApprovalFlag;

    protected global::System.Web.UI.WebControls.CheckBox cbStockFlag;

    protected global::System.Web.UI.WebControls.CheckBox cbOtherStockFlag;

    protected global::System.Web.UI.WebControls.CheckBox chkAudit;

    protected global::System.Web.UI.WebControls.CheckBox cbWxSaoMa;

    protected global::System.Web.UI.WebControls.CheckBox chkapplogin;

    protected global::System.Web.UI.WebControls.CheckBox ckbDecFlag;

    protected global::System.Web.UI.WebControls.CheckBox ckbHomeDr;

    protected global::System.Web.UI.WebControls.CheckBox ckbAlterMemberSalesperson;

    protected global::System.Web.UI.WebControls.CheckBox ckSuperFlag;

    protected global::System.Web.UI.WebControls.CheckBox chkUseDataGrant;

    protected global::System.Web.UI.WebControls.Button releaseWxBindBtn;

    protected global::System.Web.UI.WebControls.CheckBox cbxAdd;

    protected global::System.Web.UI.WebControls.CheckBox r1;

    protected global::System.Web.UI.WebControls.CheckBox r2;

    protected global::System.Web.UI.WebControls.CheckBox r3;

    protected global::System.Web.UI.WebControls.CheckBox r4;

    protected global::System.Web.UI.WebControls.CheckBox r5;

    protected global::System.Web.UI.WebControls.CheckBox r6;

    protected global::System.Web.UI.WebControls.DropDownList ddlDataGrantType;

    protected global::System.Web.UI.WebControls.GridView gvDataGrantType;

    protected global::System.Web.UI.WebControls.GridView gvMacGrant;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb1;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb2;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb3;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb4;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb5;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb6;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb7;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb8;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb9;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb10;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb11;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb12;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb13;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb14;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb15;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb16;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb17;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb18;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb19;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb20;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb21;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb22;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb23;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb24;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb25;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb26;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb27;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb28;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb29;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb30;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb32;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb33;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb34;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb35;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb36;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb37;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb38;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb39;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb40;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb41;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb42;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb43;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb44;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb45;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb46;

    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cb50;

    protected global::System.Web.UI.HtmlControls.HtmlTableCell td39;

    protected global::System.Web.UI.WebControls.CheckBox cbsale;

    protected global::System.Web.UI.WebControls.CheckBox cbsumguest;

    protected global::System.Web.UI.WebControls.CheckBox cbavgguest;

    protected global::System.Web.UI.WebControls.CheckBox cbvipguest;

    protected global::System.Web.UI.WebControls.CheckBox cbgross;

    protected global::System.Web.UI.WebControls.CheckBox cbguossamount;

    protected global::System.Web.UI.WebControls.CheckBox cbguossma;

    protected global::System.Web.UI.WebControls.CheckBox cbsalezoushi;

    protected global::System.Web.UI.WebControls.HiddenField hidRefreshid;

    protected global::System.Web.UI.WebControls.HiddenField HisSave;

    protected global::System.Web.UI.WebControls.TextBox OPSTATE;

    protected global::System.Web.UI.WebControls.TextBox hidoperId;

    protected global::System.Web.UI.WebControls.TextBox hidbranchtype;
}
