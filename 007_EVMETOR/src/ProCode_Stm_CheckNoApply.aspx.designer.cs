public partial class ProCode_Stm_CheckNoApply
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected System.Web.UI.HtmlControls.HtmlButton btnNew;
    protected System.Web.UI.HtmlControls.HtmlButton btnSave;
    protected System.Web.UI.HtmlControls.HtmlButton btnReturn;
    protected System.Web.UI.WebControls.TextBox txtSheetNo;
    protected System.Web.UI.WebControls.TextBox txtStatus;
    protected System.Web.UI.WebControls.DropDownList ddlOperRange;
    protected System.Web.UI.WebControls.DropDownList ddlWareHouse;
    protected System.Web.UI.WebControls.TextBox txtClsBrandNo;
    protected System.Web.UI.WebControls.Button imgBtnClsBrandNo;
    protected System.Web.UI.WebControls.TextBox txtClsBrandName;
    protected System.Web.UI.WebControls.TextBox txtRemark;
}
