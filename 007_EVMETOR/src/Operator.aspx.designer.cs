public partial class ProCode_Adm_Operator
{
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.WebControls.DropDownList ddlTreeSelect;
    protected global::System.Web.UI.WebControls.TreeView TVOpertor;
    protected global::System.Web.UI.WebControls.Button btnInsert;
    protected global::System.Web.UI.WebControls.Button btnModify;
    protected global::System.Web.UI.WebControls.Button btnDelete;
    protected global::System.Web.UI.WebControls.Button btnCopy;
    protected global::System.Web.UI.WebControls.Button btnGrintCoty;
    protected global::System.Web.UI.WebControls.Button btnColomnSetCopy;
    protected global::System.Web.UI.WebControls.Button btnPrint;
    protected global::System.Web.UI.WebControls.Button btnSet;
    protected global::System.Web.UI.WebControls.Button btnReturn;
    protected global::System.Web.UI.WebControls.TextBox hidIsSetClick;
    protected global::System.Web.UI.WebControls.TextBox hidRolesNo;
    protected global::System.Web.UI.WebControls.TextBox hidParentRole;
    protected global::System.Web.UI.WebControls.TextBox hidTic;
    protected global::System.Web.UI.WebControls.TextBox hidSelectRoleId;
    protected global::System.Web.UI.WebControls.TextBox hidBtnState;
    protected global::System.Web.UI.WebControls.Button btnRefresh;
    protected global::System.Web.UI.WebControls.TextBox hidOperatorID;
    protected global::System.Web.UI.WebControls.TextBox hidOperatorsID;
    protected global::System.Web.UI.WebControls.TextBox hidPar;
    protected global::System.Web.UI.WebControls.TextBox txtOperorId;
    protected global::System.Web.UI.WebControls.Button btnQuery;
    protected global::EVMETOR.WebControl.GridViewEx gvOperorList;
    protected global::System.Web.UI.WebControls.Panel pnlCopy;
    protected global::System.Web.UI.WebControls.TextBox hidCheckedOper;
    protected global::System.Web.UI.WebControls.TextBox hidCopyType;
    protected global::System.Web.UI.WebControls.Label lblPnlTitle;
    protected global::System.Web.UI.WebControls.TextBox keyWord;
    protected global::System.Web.UI.WebControls.Button @select;
    protected global::EVMETOR.WebControl.GridViewEx gvOperaters;
    protected global::System.Web.UI.WebControls.Button btnCopySave;
    protected global::System.Web.UI.WebControls.Button btnCopyClose;
}
