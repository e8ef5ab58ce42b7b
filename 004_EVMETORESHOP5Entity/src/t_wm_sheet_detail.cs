namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Detail rows of wholesale/retail sales sheets (SO, SS, RI).
    /// </summary>
    public class t_wm_sheet_detail : BaseBusinessDetail
    {
        public decimal? package_ratio { get; set; }
        public decimal? valid_price { get; set; }
    }
}
