using System;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Header of purchase sheets (PO, PI, RO, DY, ...).
    /// </summary>
    public class t_pm_sheet_master : BaseBusinessMaster
    {
        public string supcust_no { get; set; }
        public string d_branch_no { get; set; }
        public string voucher_no { get; set; }
        public string order_man { get; set; }
        public DateTime? pay_date { get; set; }
        public DateTime? valid_date { get; set; }
    }
}
