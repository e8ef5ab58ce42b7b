/*
 * Holds the stock of one batch barcode of an item at one branch; quantity, expiry date and
 * production date are nullable, so each may be absent.
 */
using System;

namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 批次（条码）库存（t_im_barcode_stock）：机构、商品、批次条码的库存数量与效期、生产日期
    /// </summary>
    public class t_im_barcode_stock
    {
        public string branch_no { get; set; }
        public string item_no { get; set; }
        public string item_barcode { get; set; }
        public decimal? stock_qty { get; set; }
        public DateTime? valid_date { get; set; }
        public DateTime? produce_date { get; set; }
    }
}
