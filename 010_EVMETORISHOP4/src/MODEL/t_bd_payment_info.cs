namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 账务代码（t_bd_payment_info）：付款方式、非交易收入、往来费用等
    /// </summary>
    public class t_bd_payment_info
    {
        /// <summary>
        /// 编码
        /// </summary>
        public string pay_way { get; set; }

        /// <summary>
        /// 类别：0 前台付款方式、1 非交易收入、2 后台付款方式、4 往来费用、5 现金账户付款方式
        /// </summary>
        public string pay_flag { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string pay_name { get; set; }

        /// <summary>
        /// 汇率
        /// </summary>
        public decimal rate { get; set; }

        /// <summary>
        /// 默认金额
        /// </summary>
        public decimal default_amt { get; set; }

        /// <summary>
        /// 积分标志
        /// </summary>
        public string jf_flag { get; set; }

        /// <summary>
        /// 记账标志
        /// </summary>
        public string acc_flag { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string pay_memo { get; set; }

        /// <summary>是否开钱箱：1 是，0 否</summary>
        public string open_drawer_flag { get; set; }
    }
}
