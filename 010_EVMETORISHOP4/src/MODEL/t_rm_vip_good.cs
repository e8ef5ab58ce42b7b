/*
 * Holds one points-redemption gift row as plain auto-properties with no logic, so markers such as
 * the ALL branch are read and applied only by the code that fills it.
 */
using System;

namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 积分礼品（t_rm_vip_good）：礼品商品、适用门店（ALL 为所有门店）、数量、兑换所需积分、有效日期、登记机构；
    /// 兑换时 item_barcode 为所兑换的条码（批次），vg_num 为兑换数量
    /// </summary>
    public class t_rm_vip_good
    {
        public string item_no { get; set; }
        public string item_barcode { get; set; }
        public string branch_no { get; set; }
        public int vg_num { get; set; }
        public decimal vg_vip_num { get; set; }
        public DateTime vg_bdate { get; set; }
        public DateTime vg_edate { get; set; }
        public string branch_flag { get; set; }
    }
}
