using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// POS payment flow: the payments of each sale or card transaction, one row per payment.
    /// A sale pays with several ways (cash + card ...) under one flow_no, so the key is (flow_no, flow_id), flow_id
    /// the payment's number within the flow. pay_amount is stored positive; sell_way 'B' (return) counts negative.
    /// </summary>
    public class t_rm_payflow : BaseEntity
    {
        /// <summary>销售单号（小票号，与 t_rm_saleflow.flow_no 相同）</summary>
        [Key, Column(Order = 0)]
        public string flow_no { get; set; }

        /// <summary>单内付款行号</summary>
        [Key, Column(Order = 1)]
        public decimal flow_id { get; set; }

        /// <summary>门店（机构）编码</summary>
        public string branch_no { get; set; }

        /// <summary>付款方式（t_bd_payment_info.pay_way，如 RMB 现金、SAV 储值卡、SWX 微信、SZF 支付宝）</summary>
        public string pay_way { get; set; }

        /// <summary>付款金额（正数，方向见 sell_way）</summary>
        public decimal? pay_amount { get; set; }

        /// <summary>销售方式：A 销售，B 退货</summary>
        public string sell_way { get; set; }

        /// <summary>付款所用卡号或券号（储值卡、优惠券等），其他付款方式为空</summary>
        public string card_no { get; set; }

        /// <summary>会员卡（t_rm_vip_info.card_id），非会员为空</summary>
        public string card_id { get; set; }

        /// <summary>收银员（t_sys_operator.oper_id）</summary>
        public string oper_id { get; set; }

        /// <summary>营业员（导购，t_rm_saleman.sale_id）</summary>
        public string sale_man { get; set; }

        /// <summary>付款时间</summary>
        public DateTime? oper_date { get; set; }
    }
}
