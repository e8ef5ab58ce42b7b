public partial class ProCode_Vip_JCPlan {
    
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    
    protected global::System.Web.UI.HtmlControls.HtmlTable mainTB;
    
    protected global::System.Web.UI.WebControls.TreeView TVItemType;
    
    protected global::System.Web.UI.HtmlControls.HtmlButton btnInsert;
    
    protected global::System.Web.UI.HtmlControls.HtmlButton btnModify;
    
    protected global::System.Web.UI.HtmlControls.HtmlButton btnDelete;
    
    protected global::System.Web.UI.HtmlControls.HtmlButton btnSet;

    protected global::System.Web.UI.HtmlControls.HtmlButton btnPrint;
    
    protected global::System.Web.UI.WebControls.Button hidBtn;
    
    protected global::System.Web.UI.WebControls.TextBox hidClsNo;
    
    protected global::System.Web.UI.WebControls.TextBox hidParent;
    
    protected global::System.Web.UI.WebControls.HiddenField hidMenuId;
    
    protected global::System.Web.UI.WebControls.HiddenField hidTreeSelectedValue;
    
    protected global::System.Web.UI.WebControls.TextBox txtQuery;
    
    protected global::System.Web.UI.WebControls.Button btnQuery;
    
    protected global::EVMETOR.WebControl.GridViewEx gvItemFabric;

    protected global::System.Web.UI.WebControls.Button btnRefresh;
}
