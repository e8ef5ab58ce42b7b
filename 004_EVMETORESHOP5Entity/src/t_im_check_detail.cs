namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Detail lines of stocktake difference sheets (CR).
    /// </summary>
    public class t_im_check_detail : BaseSheetDetail
    {
        public string item_no { get; set; }
    }
}
