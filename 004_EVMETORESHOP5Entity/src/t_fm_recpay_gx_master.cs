namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Header of supply-chain receipt/payment sheets (CP, DP).
    /// </summary>
    public class t_fm_recpay_gx_master : BaseSheetMaster
    {
        public string branch_no { get; set; }
        public string sup_no { get; set; }
        public string pay_way { get; set; }
        public string approve_flag { get; set; }
    }
}
