using System;
using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// WeChat (Weixin) orders that can be pulled into delivery or wholesale sheets.
    /// </summary>
    public class t_order_bill_weixin : BaseEntity
    {
        [Key]
        public string sheet_no { get; set; }
        public string IsDownload { get; set; }
        public string ver { get; set; }

        /// <summary>下单会员（t_rm_vip_info.card_id）</summary>
        public string card_id { get; set; }

        /// <summary>门店</summary>
        public string branch_no { get; set; }

        /// <summary>下单时间</summary>
        public DateTime? oper_date { get; set; }

        /// <summary>订单金额</summary>
        public decimal? sheet_amt { get; set; }

        /// <summary>订单状态</summary>
        public string order_status { get; set; }
    }
}
