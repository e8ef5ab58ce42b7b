namespace EVMETOR.ESHOP5.Domain.Rtm.Contract
{
    /// <summary>
    /// Sale price alerts against the purchase price. For each value, zero or below means the check
    /// is off.
    /// </summary>
    public interface ISaleSettingService
    {
        /// <summary>
        /// 系统报警设定的售价超过进价上限(&lt;=0不启用)
        /// </summary>
        int JKUpAlert();
        /// <summary>
        /// 系统报警设定的售价低于进价下限(&lt;=0不启用)
        /// </summary>
        int JKDownAlert();
        /// <summary>
        /// 执行进价下浮警告时， 按商品进价下浮百分比，得到下浮后的进价下黎(&lt;=0不启用)
        /// </summary>
        int JKDownAmt();
        /// <summary>
        /// 执行进价上浮警告时， 按商品进价上浮百分比，得到上浮后的进价上限(&lt;=0不启用)
        /// </summary>
        int JKUpAmt();
        /// <summary>
        /// 低于进价浮动提示框中提示后需要用户输入的口令
        /// </summary>
        int JKAmtFs();
        /// <summary>
        /// 导购员提成方式
        /// </summary>
        int RptSalemanProfit();
    }
}
