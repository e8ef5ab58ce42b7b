namespace EVMETOR.ESHOP5.Domain.Admin.Contract
{
    /// <summary>
    /// 首页销售统计：一个机构在统计期间内的销售汇总
    /// </summary>
    public class SaleStatistic
    {
        /// <summary>
        /// 销售数量
        /// </summary>
        public decimal sale_qty { get; set; }

        /// <summary>
        /// 销售金额
        /// </summary>
        public decimal sale_amt { get; set; }
    }
}
