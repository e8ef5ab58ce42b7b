using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;
namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 门店销售排行
    /// </summary>
    public class RptBranchSaleRank : BaseEntity
    {

        /// <summary>
        /// 门店代码
        /// </summary>
        public string branch_no { get; set; } // branch_no

        /// <summary>
        /// 统计月份
        /// </summary>
        public string query_month { get; set; } // query_month

        /// <summary>
        /// 销售数量
        /// </summary>
        public decimal? sale_qty { get; set; } // sale_qty

        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal? sale_amt { get; set; } // sale_amt

        /// <summary>
        /// 平均毛利
        /// </summary>
        public decimal? avg_profit_amt { get; set; } // avg_profit_amt

        /// <summary>
        /// 平均单价
        /// </summary>
        public decimal? ao_amt { get; set; } // ao_amt

        /// <summary>
        /// 毛利金额
        /// </summary>
        public decimal? profitamt { get; set; } // profitamt

        /// <summary>
        /// 平均销售单价
        /// </summary>
        public decimal? avg_sale_price { get; set; } // avg_sale_price

        /// <summary>
        /// 销售天数
        /// </summary>
        public decimal? day_qty { get; set; } // day_qty

        /// <summary>
        /// 面积销售值
        /// </summary>
        public decimal? sale_area_amt { get; set; } // sale_area_amt

        /// <summary>
        /// 同期比
        /// </summary>
        public decimal? samemonth_rat { get; set; } // samemonth_rat

        /// <summary>
        /// 环比
        /// </summary>
        public decimal? thismonth_rat { get; set; } // thismonth_rat

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? create_date { get; set; } // create_date

        /// <summary>
        /// 期初数量
        /// </summary>
        public decimal? so_sale_qty { get; set; } // so_sale_qty

        /// <summary>
        /// 期初金额
        /// </summary>
        public decimal? so_sale_amt { get; set; } // so_sale_amt

        
           
    }
}
