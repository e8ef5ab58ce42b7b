public partial class ProCode_Adm_BranchZfb
{
    protected global::EVMETOR.WebControl.GridViewEx gvTendItemList;
}
