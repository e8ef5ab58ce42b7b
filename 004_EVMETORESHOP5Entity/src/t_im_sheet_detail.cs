namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Detail lines of stock/distribution sheets (AP, DI, DO, MI, MO, MD, IO, OO).
    /// </summary>
    public class t_im_sheet_detail : BaseBusinessDetail
    {
        public string item_barcode { get; set; }
    }
}
