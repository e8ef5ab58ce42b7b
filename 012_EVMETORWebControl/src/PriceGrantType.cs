/*
 * Lists the price rights a column can require. None is value 0, and it is what the columns'
 * PriceGrant getters fall back to when nothing was set.
 */
namespace EVMETOR.WebControl
{
    /// <summary>
    /// 列需要的价格权限；操作员的价格权限 PriceRight 为逐位 '1'/'0' 的串：
    /// 第 1 至 6 位（PriceGrant1…PriceGrant6）：
    /// 成本价、进价、结算价（零售价）、售价（批发、配送等基础价格）、会员价、吊牌价（方案价）
    /// </summary>
    public enum PriceGrantType
    {
        None,
        PriceGrant1,
        PriceGrant2,
        PriceGrant3,
        PriceGrant4,
        PriceGrant5,
        PriceGrant6,
        Yes,
        cost,
        inPrice,
        balancePrice,
        salePrice,
        vipPrice,
        tagPrice,
        CostPrice,
        InPrice,
        SalePrice,
        TradePrice,
        Wholesale,
        WholesalePrice,
        DispatchPrice,
        // 中文名称：零售价为第 3 位（结算价），进价为第 2 位
        零售 = SalePrice,
        进价 = inPrice
    }
}
