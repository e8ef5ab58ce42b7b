namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Detail lines of expense/charge sheets (NG, FC, FG, PB, RC, HB).
    /// </summary>
    public class t_fm_charge_detail : BaseSheetDetail
    {
    }
}
