/*
 * LoadPrice returns a map holding six price types, each set to 0, whatever item, branch or
 * supplier is passed. GetStockQty returns 20 for any item and branch.
 */
using EVMETOR.ESHOP5.Domain.Admin.Contract;
using EVMETOR.ESHOP5.Domain.Common.Contract;
using System.Collections.Generic;

namespace EVMETOR.ESHOP5.Domain.Common.Implement
{
    //商品价格范围的实现
    public class ItemPrice : IItemPrice
    {
        //获取商品的价格信息
        public Dictionary<PriceGrantType, decimal?> LoadPrice(string itemNo, string branchNo, string supplyNo)
        {
            //设置返回变量
            var returnPrices = new Dictionary<PriceGrantType, decimal?>();
            //初始化变量
            returnPrices.Add(PriceGrantType.SalePrice, 0);
            returnPrices.Add(PriceGrantType.CostPrice, 0);
            returnPrices.Add(PriceGrantType.DcPrice, 0);
            returnPrices.Add(PriceGrantType.InPrice, 0);
            returnPrices.Add(PriceGrantType.VipPrice, 0);
            returnPrices.Add(PriceGrantType.WsPrice, 0);

            // Throws on a null branchNo or one shorter than four characters, so such calls end in
            // an exception instead of the zero map.
            string flag = branchNo.Substring(0, 4);
            return returnPrices;
        }

        // 获取库 存
        public decimal GetStockQty(string itemNO, string branchNO)
        {
            return 20;
        }
    }
}
