using System;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Detail lines of consignment settlement sheets (LY, DX).
    /// </summary>
    public class t_fm_recpay_ly_detail : BaseSheetDetail
    {
        public DateTime? oper_date { get; set; }
    }
}
