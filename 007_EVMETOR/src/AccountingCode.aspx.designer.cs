public partial class ProCode_Bas_AccountingCode
{
    protected global::System.Web.UI.WebControls.TreeView TVItemType;

    protected global::System.Web.UI.WebControls.Button btnModify;

    protected global::System.Web.UI.WebControls.Button btnDelete;

    protected global::System.Web.UI.WebControls.Button btnRefresh;

    protected global::System.Web.UI.WebControls.TextBox hidClsNo;

    protected global::System.Web.UI.WebControls.HiddenField hidPayType;

    protected global::EVMETOR.WebControl.GridViewEx gvItemFabric;

    protected global::System.Web.UI.WebControls.Label lbItemCls;

    protected global::System.Web.UI.WebControls.TextBox txtPayWay;

    protected global::System.Web.UI.WebControls.TextBox txtPayName;

    protected global::System.Web.UI.WebControls.TextBox txt_rate;

    protected global::System.Web.UI.WebControls.TextBox txtMemo;

    protected global::System.Web.UI.HtmlControls.HtmlTableRow trJf;

    protected global::System.Web.UI.HtmlControls.HtmlTableCell tdAcc_flag;

    protected global::System.Web.UI.HtmlControls.HtmlTableRow trOpenDrawerFlag;

    protected global::System.Web.UI.WebControls.CheckBox cbxJf_flag;

    protected global::System.Web.UI.WebControls.CheckBox cbxAcc_Flag;

    protected global::System.Web.UI.WebControls.CheckBox cbxOpenDrawerFlag;

    protected global::System.Web.UI.WebControls.CheckBox chkInsert;

    protected global::System.Web.UI.WebControls.Button btnSave;
}
