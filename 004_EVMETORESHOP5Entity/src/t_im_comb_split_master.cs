namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Header of combine/split sheets (CS): the combined item, its batch barcode and the warehouse.
    /// </summary>
    public class t_im_comb_split_master : BaseSheetMaster
    {
        public string branch_no { get; set; }
        public string item_no { get; set; }
        public string item_barcode { get; set; }
        public string db_no { get; set; }
    }
}
