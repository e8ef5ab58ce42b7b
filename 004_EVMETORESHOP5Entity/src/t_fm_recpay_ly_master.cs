using System;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Header of consignment settlement sheets (LY, DX) with the settled period.
    /// </summary>
    public class t_fm_recpay_ly_master : BaseSheetMaster
    {
        public string branch_no { get; set; }
        public string sup_no { get; set; }
        public DateTime? start_date { get; set; }
        public DateTime? end_date { get; set; }
        public string approve_flag { get; set; }
    }
}
