namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Lines of purchase sheets (PO, PI, RO, DY, ...).
    /// </summary>
    public class t_pm_sheet_detail : BaseBusinessDetail
    {
        public string item_barcode { get; set; }
        public decimal? package_ratio { get; set; }
        public decimal? valid_price { get; set; }
    }
}
