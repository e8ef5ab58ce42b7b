public partial class ProCode_Vip_CardOperate
{
    protected global::Controls_UCBaseCode txtVipInfoNO;
    protected global::System.Web.UI.WebControls.DropDownList ddlCondition;
    protected global::System.Web.UI.WebControls.Button btnQuery;
    protected global::System.Web.UI.WebControls.Button btnZero;
    protected global::System.Web.UI.WebControls.TextBox card_id;
    protected global::System.Web.UI.WebControls.TextBox card_no;
    protected global::System.Web.UI.WebControls.TextBox vip_name;
    protected global::System.Web.UI.WebControls.TextBox vip_name_hidden;
    protected global::System.Web.UI.WebControls.TextBox vip_tel;
    protected global::System.Web.UI.WebControls.TextBox vip_tel_hidden;
    protected global::System.Web.UI.WebControls.TextBox residual_amt;
    protected global::System.Web.UI.WebControls.TextBox card_status;
    protected global::System.Web.UI.WebControls.TextBox save_amt;
    protected global::System.Web.UI.WebControls.TextBox oper_date;
    protected global::System.Web.UI.WebControls.TextBox pass;
}
