/*
 * Declares price queries that mostly take a list of item numbers plus branch, supplier or customer
 * codes and return a list, so many items can be priced in one call. GetHistoryPrice is the
 * exception and takes a single item.
 */
using EVMETOR.ESHOP5.Domain.Common.Implement;
using System.Collections.Generic;

namespace EVMETOR.ESHOP5.Domain.Common.Contract
{
    public interface IPriceService
    {
        /// <summary>
        /// 取商品的方案价
        /// </summary>
        /// <returns>
        /// isExpired-过期价标识
        /// isPromotion-促销价标识
        /// 促销价格以促销价格表价格为准
        /// 本期过期价格以方案价表过期价格为准
        /// 价格均有优先级
        /// </returns>
        List<PriceDTO> GetSchemePriceList(List<string> itemNos, string toBranchNo, string fromBranchNo, string loginBranchNo);

        List<PriceDTO> GetValidPriceList(List<string> itemNos, string supplyNo, string branchNo);

        /// <summary>
        /// Takes the same arguments as GetValidPriceList but returns PriceDTON, a different element
        /// type, so the two results cannot be swapped for each other.
        /// </summary>
        List<PriceDTON> GetPFPriceList(List<string> itemNos, string supplyNo, string branchNo);

        /// <summary>
        /// 获取商品的基价
        /// </summary>
        /// <param name="itemNos">商品编号列表</param>
        /// <param name="customerNo">客户编码（为空则客户编码取机构编码）</param>
        /// <param name="branchNo">营业部编码</param>
        List<PriceDTO> GetBasePriceList(List<string> itemNos, string customerNo, string branchNo);
        /// <summary>
        /// 先从SSD_SUCJ_KC_GOODS（供应商商品价格表）中取价格，
        /// SSD_SUCJ_KC_GOODS中如果没有此此商品数据，
        /// 再去SUMRTITEM（商品总表）中取价格
        /// </summary>
        List<PriceDTO> GetItemPriceBase(List<string> itemNos, string branchNo, string accLevel);

        List<PriceDTO> GetAvgCost(List<string> itemNos, string branchNo);

        /// <summary>
        /// Takes the same arguments and returns the same type as GetAvgCost, so switching between
        /// the two needs no change at the call site.
        /// </summary>
        List<PriceDTO> GetAvgCost2(List<string> itemNos, string branchNo);

        List<ProCodeDTO> GetProcodeName(List<string> itemNos);

        /// <summary>
        /// Unlike the list methods, this takes one item number plus a type and a supplier code, and
        /// returns a list of HistoryPrice records.
        /// </summary>
        List<HistoryPrice> GetHistoryPrice(string itemNo, string type, string supNo, string branchNo);
    }
}
