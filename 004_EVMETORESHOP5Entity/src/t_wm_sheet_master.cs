using System;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Header of wholesale/retail sales sheets (SO, SS, RI).
    /// </summary>
    public class t_wm_sheet_master : BaseBusinessMaster
    {
        public string supcust_no { get; set; }
        public string car_id { get; set; }
        public string voucher_no { get; set; }
        public DateTime? valid_date { get; set; }
        public string pay_way { get; set; }
    }
}
