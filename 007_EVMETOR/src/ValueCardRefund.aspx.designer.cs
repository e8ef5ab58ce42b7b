public partial class ProCode_VIP_ValueCardRefund
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.WebControls.Image Image8;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl Span1;
    protected global::System.Web.UI.WebControls.TextBox cardid;
    protected global::System.Web.UI.WebControls.Button btnQ;
    protected global::System.Web.UI.WebControls.Button btnAdd;
    protected global::System.Web.UI.WebControls.Button hidPayBack;
    protected global::System.Web.UI.WebControls.TextBox hidFlowId;
    protected global::System.Web.UI.WebControls.TextBox recharge_amt;
    protected global::System.Web.UI.WebControls.DropDownList ddlPayType;
    protected global::System.Web.UI.WebControls.TextBox pay_amt;
    protected global::System.Web.UI.WebControls.TextBox hidZfbPayAmt;
    protected global::Controls_UCBaseCode txtSaleman;
    protected global::System.Web.UI.WebControls.TextBox txtMemo;
    protected global::EVMETOR.WebControl.GridViewEx gvList;
    protected global::System.Web.UI.WebControls.TextBox card_id;
    protected global::System.Web.UI.WebControls.TextBox card_no;
    protected global::System.Web.UI.WebControls.TextBox card_type;
    protected global::System.Web.UI.WebControls.TextBox vip_name;
    protected global::System.Web.UI.WebControls.TextBox vip_name_hidden;
    protected global::System.Web.UI.WebControls.TextBox vip_tel;
    protected global::System.Web.UI.WebControls.TextBox vip_tel_hidden;
    protected global::System.Web.UI.WebControls.TextBox mobile;
    protected global::System.Web.UI.WebControls.TextBox mobile_hidden;
    protected global::System.Web.UI.WebControls.TextBox card_status;
    protected global::System.Web.UI.WebControls.TextBox use_num;
    protected global::System.Web.UI.WebControls.TextBox residual_amt;
    protected global::System.Web.UI.WebControls.TextBox now_acc_num;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden txtvip_type;
    protected global::System.Web.UI.WebControls.TextBox hidPrintModel;
    protected global::System.Web.UI.WebControls.Button btnPosCardPrint;
    protected global::System.Web.UI.WebControls.Button btnZero;
}
