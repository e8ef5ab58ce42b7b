namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 销售目标（表 t_da_sale_target）：某对象（分店、类别、品牌、营业员、业务员或仓库）在某年或某月的销售与毛利目标
    /// </summary>
    public class t_da_sale_target
    {
        /// <summary>
        /// 年（yyyy）或月（yyyy-MM）
        /// </summary>
        public string Year_month { get; set; }

        /// <summary>
        /// 对象编码
        /// </summary>
        public string Code_id { get; set; }

        public string Code_name { get; set; }

        /// <summary>
        /// 目标类型：0 分店，1 类别，2 品牌，3 营业员，4 业务员，5 仓库
        /// </summary>
        public string Plan_type { get; set; }

        /// <summary>
        /// 期间类型：1 年，0 月
        /// </summary>
        public string Time_type { get; set; }

        public decimal Sale_amt { get; set; }

        public decimal Profit_amt { get; set; }

        public string Memo { get; set; }
    }
}
