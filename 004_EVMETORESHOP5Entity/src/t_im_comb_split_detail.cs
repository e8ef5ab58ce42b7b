namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Component lines of combine/split sheets (CS).
    /// </summary>
    public class t_im_comb_split_detail : BaseSheetDetail
    {
        public string item_no { get; set; }
    }
}
