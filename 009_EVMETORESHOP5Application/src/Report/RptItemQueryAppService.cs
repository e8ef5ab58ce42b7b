/*
 * Looks up one item's master record through the domain item service and turns a missing item into
 * an exception.
 */
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Domain.Bas.Implement;
using EVMETOR.ESHOP5.Entity;
using System;

namespace EVMETOR.ESHOP5.Application.Report
{
    /// <summary>
    /// 商品查询
    /// </summary>
    public class RptItemQueryAppService : BaseAppService
    {
        /// <summary>
        /// The service is created with each app-service instance rather than injected.
        /// </summary>
        private readonly IItemInfoService _itemInfoService = new ItemInfoService();

        /// <summary>
        /// 商品资料；商品不存在时抛出异常（说明哪个货号）
        /// </summary>
        public t_bd_item_info getItemInfo(string itemNo)
        {
            t_bd_item_info info = _itemInfoService.GetItemInfoById(itemNo);
            if (info == null)
            {
                // The message includes the requested item number, so the caller can tell which
                // lookup failed.
                throw new Exception(string.Format("商品[{0}]不存在！", itemNo));
            }
            return info;
        }
    }
}
