using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 导购销售计划(t_vip_saleman_plan) 
    /// </summary>
    public class t_vip_saleman_plan : BaseEntity
    {
        /// <summary>
        /// 导购编码 
        /// </summary>
        [Key]
        public string sale_id { get; set; }
        /// <summary>
        /// 会员件数 
        /// </summary>
        public decimal? vip_qty { get; set; }
        /// <summary>
        /// 会员件数(新客) 
        /// </summary>
        public decimal? vip_qty_n { get; set; }
        /// <summary>
        /// 会员件数(老客) 
        /// </summary>
        public decimal? vip_qty_o { get; set; }
        /// <summary>
        /// 月份件数 
        /// </summary>
        public decimal? yf_qty { get; set; }
        /// <summary>
        /// 月份件数(新客) 
        /// </summary>
        public decimal? yf_qty_n { get; set; }
        /// <summary>
        /// 月份件数(老客) 
        /// </summary>
        public decimal? yf_qty_o { get; set; }
        /// <summary>
        /// 销售件数 
        /// </summary>
        public decimal? sale_qty { get; set; }
        /// <summary>
        /// 销售件数(新客) 
        /// </summary>
        public decimal? sale_qty_n { get; set; }
        /// <summary>
        /// 销售件数(老客) 
        /// </summary>
        public decimal? sale_qty_o { get; set; }
        /// <summary>
        /// 销售金额 
        /// </summary>
        public decimal? sale_amt { get; set; }
        /// <summary>
        /// 销售金额(新客) 
        /// </summary>
        public decimal? sale_amt_n { get; set; }
        /// <summary>
        /// 销售金额(老客) 
        /// </summary>
        public decimal? sale_amt_o { get; set; }
        /// <summary>
        /// 合计销售件数 
        /// </summary>
        public decimal? allsale_qty { get; set; }
        /// <summary>
        /// 合计销售件数(新客) 
        /// </summary>
        public decimal? allsale_qty_n { get; set; }
        /// <summary>
        /// 合计销售件数(老客) 
        /// </summary>
        public decimal? allsale_qty_o { get; set; }
        /// <summary>
        /// 合计销售金额 
        /// </summary>
        public decimal? allsale_amt { get; set; }
        /// <summary>
        /// 合计销售金额(新客) 
        /// </summary>
        public decimal? allsale_amt_n { get; set; }
        /// <summary>
        /// 合计销售金额(老客) 
        /// </summary>
        public decimal? allsale_amt_o { get; set; }
        /// <summary>
        /// 退货件数 
        /// </summary>
        public decimal? ret_qty { get; set; }
        /// <summary>
        /// 退货件数(新客) 
        /// </summary>
        public decimal? ret_qty_n { get; set; }
        /// <summary>
        /// 退货件数(老客) 
        /// </summary>
        public decimal? ret_qty_o { get; set; }
        /// <summary>
        /// 连单率 
        /// </summary>
        public decimal? avg_price { get; set; }
        /// <summary>
        /// 连单率(新客) 
        /// </summary>
        public decimal? avg_price_n { get; set; }
        /// <summary>
        /// 连单率(老客) 
        /// </summary>
        public decimal? avg_price_o { get; set; }
        /// <summary>
        /// 操作员工 
        /// </summary>
        public string oper_id { get; set; }
        /// <summary>
        /// 操作日期 
        /// </summary>
        public DateTime oper_date { get; set; }
        /// <summary>
        /// 备注 
        /// </summary>
        public string memo { get; set; }
    }
}
