using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// POS sale flow: the item lines of each sale, one row per sold (or returned) line.
    /// A sale (ticket) is flow_no; flow_id is the line number within it (1, 2, ...), so the key is the pair.
    /// Quantities and amounts are stored positive; sell_way tells the direction: 'A' sale, 'B' return (counts
    /// negative: sum(case sell_way when 'B' then -sale_money else sale_money end)), 'C' given away (sale_money 0).
    /// </summary>
    public class t_rm_saleflow : BaseEntity
    {
        /// <summary>销售单号（小票号）</summary>
        [Key, Column(Order = 0)]
        public string flow_no { get; set; }

        /// <summary>小票内行号</summary>
        [Key, Column(Order = 1)]
        public decimal flow_id { get; set; }

        /// <summary>门店（机构）编码</summary>
        public string branch_no { get; set; }

        /// <summary>商品编码</summary>
        public string item_no { get; set; }

        /// <summary>商品条码（颜色尺码条码，t_bd_item_barcode），非颜色尺码商品为空</summary>
        public string item_barcode { get; set; }

        /// <summary>原价（折前单价）</summary>
        [Precision(16, 4)]
        public decimal? source_price { get; set; }

        /// <summary>实际售价（单价）</summary>
        [Precision(16, 4)]
        public decimal? sale_price { get; set; }

        /// <summary>销售时的成本单价（毛利 = sale_money - sale_qnty * cost_price）</summary>
        [Precision(16, 4)]
        public decimal? cost_price { get; set; }

        /// <summary>销售数量（正数，方向见 sell_way）</summary>
        [Precision(16, 4)]
        public decimal? sale_qnty { get; set; }

        /// <summary>销售金额（实收，正数，方向见 sell_way）</summary>
        public decimal? sale_money { get; set; }

        /// <summary>销售方式：A 销售，B 退货，C 赠送</summary>
        public string sell_way { get; set; }

        /// <summary>收银员（t_sys_operator.oper_id）</summary>
        public string oper_id { get; set; }

        /// <summary>营业员（导购，t_rm_saleman.sale_id）</summary>
        public string sale_man { get; set; }

        /// <summary>会员卡（t_rm_vip_info.card_id），非会员为空</summary>
        public string card_id { get; set; }

        /// <summary>销售时间（含时分秒，消费时段按此取小时）</summary>
        public DateTime? oper_date { get; set; }
    }
}
