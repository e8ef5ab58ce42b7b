namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Header of expense/charge sheets (NG, FC, FG, PB, RC, HB).
    /// </summary>
    public class t_fm_charge_master : BaseSheetMaster
    {
        public string branch_no { get; set; }
        public string supcust_no { get; set; }
    }
}
