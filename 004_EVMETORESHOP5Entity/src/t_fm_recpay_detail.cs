namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Detail lines of receipt/payment sheets (ZP, RP, CP, DP); voucher_no is the settled source sheet.
    /// </summary>
    public class t_fm_recpay_detail : BaseSheetDetail
    {
        public string voucher_no { get; set; }
    }
}
