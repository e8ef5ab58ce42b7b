public partial class ProCode_Sms_SendOne
{
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected System.Web.UI.HtmlControls.HtmlButton btnSend;
    protected System.Web.UI.WebControls.TextBox hidClsNo;
    protected System.Web.UI.WebControls.TextBox hidParentCls;
    protected System.Web.UI.WebControls.TextBox txtMemo;
    protected System.Web.UI.WebControls.TextBox txtMobile;
    protected System.Web.UI.WebControls.TextBox txtContent;
    protected System.Web.UI.WebControls.Label lblLen;
    protected System.Web.UI.WebControls.TextBox txtEnd;
}
