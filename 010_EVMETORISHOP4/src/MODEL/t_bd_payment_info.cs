namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 账务代码（t_bd_payment_info）：pay_flag 0 前台付款方式、1 非交易收入、2 后台付款方式、4 往来费用、5 现金账户付款方式、6 系统隐藏代码
    /// </summary>
    public class t_bd_payment_info
    {
        /// <summary>编码</summary>
        public string pay_way { get; set; }

        /// <summary>名称</summary>
        public string pay_name { get; set; }

        /// <summary>汇率</summary>
        public decimal rate { get; set; }

        /// <summary>代码类型</summary>
        public string pay_flag { get; set; }

        /// <summary>备注，"系统默认"的不能删除</summary>
        public string pay_memo { get; set; }

        /// <summary>是否积分：1 是，0 否</summary>
        public string jf_flag { get; set; }

        /// <summary>启用：0 启用，1 停用</summary>
        public string acc_flag { get; set; }

        /// <summary>是否开钱箱：1 是，0 否</summary>
        public string open_drawer_flag { get; set; }
    }
}
