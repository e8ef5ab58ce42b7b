/*
 * Loads an item's prices keyed by price kind and reads a branch's stock quantity.
 */
using EVMETOR.ESHOP5.Domain.Admin.Contract;
using System.Collections.Generic;

namespace EVMETOR.ESHOP5.Domain.Common.Contract
{
    public interface IItemPrice
    {
        /// <summary>
        /// Keys are PriceGrantType values and each price is nullable, so a kind can be present
        /// without a price.
        /// </summary>
        Dictionary<PriceGrantType, decimal?> LoadPrice(string itemNo, string branchNo,string supplyNo);

        /// <summary>
        /// 获取指定经营地点的库存数量
        /// </summary>
        /// <param name="itemNO"></param>
        /// <param name="branchNO"></param>
        /// <returns></returns>
        decimal GetStockQty(string itemNO, string branchNO);
    }
}
