namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Header of stock/distribution sheets (AP, DI, DO, MI, MO, MD, IO, OO).
    /// </summary>
    public class t_im_sheet_master : BaseBusinessMaster
    {
        public string d_branch_no { get; set; }
        public string supcust_no { get; set; }
        public string voucher_no { get; set; }
        public string order_man { get; set; }
        public string db_no { get; set; }
    }
}
