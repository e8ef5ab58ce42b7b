public partial class ProCode_Vip_CardChange
{
    protected global::Controls_UCBaseCode txtVipInfoNO;
    protected global::System.Web.UI.WebControls.TextBox txtCondition2;
    protected global::System.Web.UI.WebControls.TextBox card_id;
    protected global::System.Web.UI.WebControls.TextBox card_no;
    protected global::System.Web.UI.WebControls.TextBox vip_name;
    protected global::System.Web.UI.WebControls.TextBox vip_name_hidden;
    protected global::System.Web.UI.WebControls.TextBox vip_tel;
    protected global::System.Web.UI.WebControls.TextBox vip_tel_hidden;
    protected global::System.Web.UI.WebControls.TextBox residual_amt;
    protected global::System.Web.UI.WebControls.TextBox card_status;
    protected global::System.Web.UI.WebControls.TextBox acc_num;
}
