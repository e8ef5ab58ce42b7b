using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Monthly purchase/sale/stock (JXC) summary: one row per month, branch (or warehouse) and item, with the
    /// columns of t_da_jxc_daysum summed over the month (init = the month's opening, end = its closing).
    /// </summary>
    public class t_da_jxc_month : BaseEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public decimal flow_id { get; set; }

        /// <summary>月份（该月 1 日 0 点；报表的 yyyy-MM 为 CONVERT(varchar(7), oper_date, 120)）</summary>
        public DateTime? oper_date { get; set; }

        /// <summary>商品编码</summary>
        public string item_no { get; set; }

        /// <summary>门店/仓库编码</summary>
        public string branch_no { get; set; }

        /// <summary>期末成本单价（移动加权平均）</summary>
        [Precision(16, 4)]
        public decimal? cost_price { get; set; }

        /// <summary>期初数量</summary>
        [Precision(16, 4)]
        public decimal? init_qty { get; set; }

        /// <summary>期初金额（成本）</summary>
        public decimal? init_amt { get; set; }

        /// <summary>采购收货数量（PI，已减采购退货 RO）</summary>
        [Precision(16, 4)]
        public decimal? purchase_qty { get; set; }

        /// <summary>采购收货金额（进价）</summary>
        public decimal? purchase_amt { get; set; }

        /// <summary>配送入库数量（DI）</summary>
        [Precision(16, 4)]
        public decimal? dist_in_qty { get; set; }

        /// <summary>配送入库金额（成本）</summary>
        public decimal? dist_in_amt { get; set; }

        /// <summary>配送出库数量（DO）</summary>
        [Precision(16, 4)]
        public decimal? dist_out_qty { get; set; }

        /// <summary>配送出库金额（成本）</summary>
        public decimal? dist_out_amt { get; set; }

        /// <summary>调拨入库数量（MI）</summary>
        [Precision(16, 4)]
        public decimal? move_in_qty { get; set; }

        /// <summary>调拨入库金额（成本）</summary>
        public decimal? move_in_amt { get; set; }

        /// <summary>调拨出库数量（MO）</summary>
        [Precision(16, 4)]
        public decimal? move_out_qty { get; set; }

        /// <summary>调拨出库金额（成本）</summary>
        public decimal? move_out_amt { get; set; }

        /// <summary>其他入库数量（含盘盈）</summary>
        [Precision(16, 4)]
        public decimal? other_in_qty { get; set; }

        /// <summary>其他入库金额（成本）</summary>
        public decimal? other_in_amt { get; set; }

        /// <summary>其他出库数量（OO 报损、领用，含盘亏）</summary>
        [Precision(16, 4)]
        public decimal? other_out_qty { get; set; }

        /// <summary>其他出库金额（成本）</summary>
        public decimal? other_out_amt { get; set; }

        /// <summary>批发销售数量（SO，已减批发退货）</summary>
        [Precision(16, 4)]
        public decimal? wholesale_qty { get; set; }

        /// <summary>批发销售金额（售价）</summary>
        public decimal? wholesale_amt { get; set; }

        /// <summary>前台（POS）销售数量（已减退货）</summary>
        [Precision(16, 4)]
        public decimal? retail_qty { get; set; }

        /// <summary>前台（POS）销售金额（实收，已减退货）</summary>
        public decimal? retail_amt { get; set; }

        /// <summary>销售成本（批发 + 前台，按平均成本）</summary>
        public decimal? sale_cost_amt { get; set; }

        /// <summary>销售毛利（wholesale_amt + retail_amt - sale_cost_amt）</summary>
        public decimal? avg_profit_amt { get; set; }

        /// <summary>期末（结存）数量 = 期初 + 采购 + 配送入 + 调入 + 其他入 - 配送出 - 调出 - 其他出 - 批发 - 零售</summary>
        [Precision(16, 4)]
        public decimal? end_qty { get; set; }

        /// <summary>期末（结存）金额（成本）= init_amt + purchase_amt + dist_in_amt + move_in_amt + other_in_amt - dist_out_amt - move_out_amt - other_out_amt - sale_cost_amt</summary>
        public decimal? end_amt { get; set; }
    }
}
