using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Stock movement flow: one row per item movement, with its voucher and price.
    /// real_qty is stored positive; db_no gives the direction ('+' into branch_no's stock, '-' out of it).
    /// </summary>
    public class t_im_flow : BaseEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public decimal flow_id { get; set; }
        public string voucher_no { get; set; }
        public string item_no { get; set; }
        public decimal? price { get; set; }
        public DateTime? oper_date { get; set; }

        /// <summary>门店/仓库编码（库存变动的一方）</summary>
        public string branch_no { get; set; }

        /// <summary>单据类型（PI 采购收货、RO 采购退货、DI/DO 配送入/出、MI/MO 调拨入/出、OO 其他出库、SO 批发、POS 前台销售……）</summary>
        public string trans_no { get; set; }

        /// <summary>出入库方向：+ 入库，- 出库</summary>
        public string db_no { get; set; }

        /// <summary>数量（正数，方向见 db_no）</summary>
        [Precision(16, 4)]
        public decimal? real_qty { get; set; }

        /// <summary>成本单价</summary>
        [Precision(16, 4)]
        public decimal? cost_price { get; set; }

        /// <summary>金额（real_qty * price）</summary>
        public decimal? sheet_amt { get; set; }

        /// <summary>供应商/客户编码（采购、批发单据）</summary>
        public string supcust_no { get; set; }
    }
}
