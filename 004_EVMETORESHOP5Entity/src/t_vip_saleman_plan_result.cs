/*
 * Stores one monthly performance row per salesperson, with quantity, amount, return and rate
 * metrics. Each metric repeats across six suffixed, nullable columns, as the trailing comments
 * label them.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 导购当月业绩(t_vip_saleman_plan_result) 
    /// </summary>
    public class t_vip_saleman_plan_result : BaseEntity
    {
        /// <summary>
        /// The key is sale_id, plan_year and plan_month in that order, so one salesperson has one
        /// row per year-month pair.
        /// </summary>
        [Key, Column(Order = 0)]
        public string sale_id { get; set; }       //导购编码
        /// <summary>
        /// Year and month are strings, so they match and sort as text: "9" and "09" are different
        /// keys, and "10" sorts before "9".
        /// </summary>
        [Key, Column(Order = 1)]
        public string plan_year { get; set; }       //计划年份
        [Key, Column(Order = 2)]
        public string plan_month { get; set; }       //计划月份
        /// <summary>
        /// Nullable decimals return an absent figure as null, which is distinct from a recorded 0.
        /// </summary>
        public decimal? vip_qty { get; set; }       //会员件数
        public decimal? vip_qty_n { get; set; }       //会员件数(新客)
        public decimal? vip_qty_o { get; set; }       //会员件数(老客)
        /// <summary>
        /// The _r columns have no counterpart in t_vip_saleman_plan, which carries only the
        /// overall, _n and _o forms.
        /// </summary>
        public decimal? vip_qty_r { get; set; }       //会员件数(复购)
        public decimal? vip_qty_n_r { get; set; }       //会员件数(新客复购)
        public decimal? vip_qty_o_r { get; set; }       //会员件数(老客复购)
        public decimal? yf_qty { get; set; }       //月份件数
        public decimal? yf_qty_n { get; set; }       //月份件数(新客)
        public decimal? yf_qty_o { get; set; }       //月份件数(老客)
        public decimal? yf_qty_r { get; set; }       //月份件数(复购)
        public decimal? yf_qty_n_r { get; set; }       //月份件数(新客复购)
        public decimal? yf_qty_o_r { get; set; }       //月份件数(老客复购)
        public decimal? sale_qty { get; set; }       //销售件数
        public decimal? sale_qty_n { get; set; }       //销售件数(新客)
        public decimal? sale_qty_o { get; set; }       //销售件数(老客)
        public decimal? sale_qty_r { get; set; }       //销售件数(复购)
        public decimal? sale_qty_n_r { get; set; }       //销售件数(新客复购)
        public decimal? sale_qty_o_r { get; set; }       //销售件数(老客复购)
        public decimal? sale_amt { get; set; }       //销售金额
        public decimal? sale_amt_n { get; set; }       //销售金额(新客)
        public decimal? sale_amt_o { get; set; }       //销售金额(老客)
        public decimal? sale_amt_r { get; set; }       //销售金额(复购)
        public decimal? sale_amt_n_r { get; set; }       //销售金额(新客复购)
        public decimal? sale_amt_o_r { get; set; }       //销售金额(老客复购)
        public decimal? allsale_qty { get; set; }       //合计销售件数
        public decimal? allsale_qty_n { get; set; }       //合计销售件数(新客)
        public decimal? allsale_qty_o { get; set; }       //合计销售件数(老客)
        public decimal? allsale_qty_r { get; set; }       //合计销售件数(复购)
        public decimal? allsale_qty_n_r { get; set; }       //合计销售件数(新客复购)
        public decimal? allsale_qty_o_r { get; set; }       //合计销售件数(老客复购)
        public decimal? allsale_amt { get; set; }       //合计销售金额
        public decimal? allsale_amt_n { get; set; }       //合计销售金额(新客)
        public decimal? allsale_amt_o { get; set; }       //合计销售金额(老客)
        public decimal? allsale_amt_r { get; set; }       //合计销售金额(复购)
        public decimal? allsale_amt_n_r { get; set; }       //合计销售金额(新客复购)
        public decimal? allsale_amt_o_r { get; set; }       //合计销售金额(老客复购)
        /// <summary>
        /// Returns are kept in their own columns, separate from sale_qty and allsale_qty; nothing
        /// here links them.
        /// </summary>
        public decimal? ret_qty { get; set; }       //退货件数
        public decimal? ret_qty_n { get; set; }       //退货件数(新客)
        public decimal? ret_qty_o { get; set; }       //退货件数(老客)
        public decimal? ret_qty_r { get; set; }       //退货件数(复购)
        public decimal? ret_qty_n_r { get; set; }       //退货件数(新客复购)
        public decimal? ret_qty_o_r { get; set; }       //退货件数(老客复购)
        /// <summary>
        /// The avg_price columns are plain nullable decimals; nothing here computes them from the
        /// quantity columns.
        /// </summary>
        public decimal? avg_price { get; set; }       //连单率
        public decimal? avg_price_n { get; set; }       //连单率(新客)
        public decimal? avg_price_o { get; set; }       //连单率(老客)
        public decimal? avg_price_r { get; set; }       //连单率(复购)
        public decimal? avg_price_n_r { get; set; }       //连单率(新客复购)
        public decimal? avg_price_o_r { get; set; }       //连单率(老客复购)
        public string oper_id { get; set; }       //操作员工
        /// <summary>
        /// A non-nullable DateTime, so a row created without setting it carries DateTime.MinValue.
        /// </summary>
        public DateTime oper_date { get; set; }       //操作日期

    }
}
