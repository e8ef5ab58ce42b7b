using Newtonsoft.Json.Linq;
using EVMETOR.ESHOP5.Domain.Common.Implement;
using EVMETOR.ESHOP5.Entity;
using System.Collections.Generic;

namespace EVMETOR.ESHOP5.Domain.Common.Contract
{
    public interface IItemService
    {
        /// <summary>
        /// Returns one page of items as loose JSON objects, and the out parameter carries the full
        /// match count, so paging stays correct across calls. pageIndex and pageSize are nullable;
        /// the signature leaves their meaning when null to the implementation.
        /// </summary>
        List<JObject> GetItems(string type, string id, Dictionary<string, object> dicQueryParams, string operId, string itemNo, int? pageIndex, int? pageSize, out int total);
        /// <summary>
        /// 获取商品的最新库存、计划售价、最新进价
        /// </summary>
        /// <param name="itemNo">编号</param>
        /// <param name="branchNo">机构代码</param>
        /// <param name="isOtherStock">true：获取同一机构下的其它库存，false：获取当前机构的进价售价ReferenceInfoDTO中的进价仓号为null</param>
        /// <returns> 
        ///  ReferenceInfoDTO.stockDTOList
        ///  ReferenceInfoDTO.cost_price-最新进价
        ///  ReferenceInfoDTO.exp_name 配方名
        ///  ReferenceInfoDTO.plan_price-计划售价
        /// </returns>
        ReferenceInfoDTO GetItemStockPrice(string itemNo, string branchNo, bool isOtherStock);

        /// <summary>
        /// Checks a single item number. The string return suggests it carries a result or message
        /// rather than a plain flag.
        /// </summary>
        string CheckItemNoExist(string itemNo);
        /// <summary>
        /// Batch form of the check. The result maps each item number to a string, so callers look
        /// up by item number rather than by list position.
        /// </summary>
        Dictionary<string, string> CheckItemNosExits(List<string> itemNos);
        List<t_bd_item_info> GetItemsByItemNo(List<string> itenos);
        /// <summary>
        /// Filters the item list by the operator's data rights. The error text comes back through
        /// the ref parameter, so callers must pass in an initialised string.
        /// </summary>
        List<string> CheckItemDataRight(List<string> itemNo, string operId, ref string errorMessage);
        /// <summary>
        /// Returns false when any item falls outside the supplier's range. The reason is written
        /// into the ref errorMessage.
        /// </summary>
        bool CheckItemIsInRightSupply(List<string> itemNo, string supplyNo, ref string errorMessage);
        /// <summary>
        /// 获取套菜的比较键
        /// </summary>
        string GetItemNoForComb4(string itemNo);
    }
}
