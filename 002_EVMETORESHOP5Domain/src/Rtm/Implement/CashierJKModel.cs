using System;

namespace EVMETOR.ESHOP5.Domain.Rtm.Implement
{
    /// <summary>
    /// 《 款 柜 》表单的支付形式列表 model
    /// </summary>
    public class CashierJKModel
    {
        #region  属性

        /// <summary>
        /// 门店号.对应t_rpt_cw_ss中的branch_no
        /// </summary>
        public string branch_no { get; set; }
        
        /// <summary>
        /// 柜台号.
        /// </summary>
        public string cashierId { get; set; }
        
        /// <summary>
        /// 日期
        /// </summary>
        public string oper_date { get; set; }
        
        /// <summary>
        /// "应上缴款"或者"应上缴币"的汇率.对应t_rpt_cw_ss中的exchange_rate
        /// </summary>
        public decimal? rate { get; set; }
        
        /// <summary>
        /// 隐藏的营业日期字段
        /// </summary>
        public DateTime? hide_oper_date { get; set; }
        
        /// <summary>
        /// 支付方式.对应t_rpt_cw_ss中的pay_channel
        /// </summary>
        public string pay_way { get; set; }
        
        /// <summary>
        /// 应上缴款
        /// </summary>
        public decimal? shouldJKAmt { get; set; }
        
        /// <summary>
        /// 应上缴币.对应t_rpt_cw_ss中的pay_amount
        /// </summary>
        public decimal? pay_amount { get; set; }
        
        /// <summary>
        /// 误差调整.对应t_rpt_cw_ss中的other_amt
        /// </summary>
        public decimal? other_amt { get; set; }
        
        /// <summary>
        /// 已上缴款
        /// </summary>
        public decimal? hasJkAmt { get; set; }
        
        /// <summary>
        /// 缴款状态
        /// </summary>
        public string pay_flag { get; set; }
        
        /// <summary>
        /// 销售方式
        /// </summary>
        public string sell_way { get; set; }
        #endregion
    }
}
