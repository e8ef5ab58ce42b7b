public partial class ProCode_Vip_JCPlanDetail {
    
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;

    protected global::System.Web.UI.WebControls.TextBox txtplan_no;

    protected global::System.Web.UI.WebControls.TextBox txtplan_name;
    
    protected global::Controls_UCBaseCode txtBranchList;
    
    protected global::System.Web.UI.WebControls.DropDownList ddljctype_option;
    
    protected global::System.Web.UI.WebControls.DropDownList Ddljcstoredflag_option;
    
    protected global::System.Web.UI.WebControls.TextBox comsum_amt;
    
    protected global::System.Web.UI.WebControls.TextBox txtcomsum_count;
    
    protected global::System.Web.UI.WebControls.TextBox ddlValidDays;
    
    protected global::System.Web.UI.WebControls.DropDownList txtplan_flag;
    
    protected global::System.Web.UI.WebControls.TextBox txtMemo;
    
    protected global::System.Web.UI.WebControls.TextBox hidIsChanged;
    
    protected global::System.Web.UI.WebControls.CheckBox cbxAdd;
    
    protected global::System.Web.UI.WebControls.Button btnSave;
    
    protected global::System.Web.UI.WebControls.TextBox hidServerNo;
}
