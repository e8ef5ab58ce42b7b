namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Header of stocktake difference sheets (CR).
    /// </summary>
    public class t_im_check_master : BaseSheetMaster
    {
        public string branch_no { get; set; }
        public string approve_flag { get; set; }
        public string voucher_no { get; set; }
    }
}
