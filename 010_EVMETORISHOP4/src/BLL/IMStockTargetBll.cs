/*
 * Serves the stock-target page through one IMStockTargetDAL. It looks up item or barcode rows
 * together with their min and max targets at a warehouse or a location. It also derives suggested
 * targets from recent sales or deliveries and saves edited targets. Whether the warehouse or the
 * location is used depends on whether placeNo is blank.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 存量指标：仓库或库位的商品库存下限、上限
    /// </summary>
    public class IMStockTargetBll
    {
        private readonly IMStockTargetDAL _dal = new IMStockTargetDAL();

        /// <summary>
        /// 商品在仓库的指标（存量指标页的明细列：item_no、item_id、item_name、item_subno、item_barcode、color_id、color_name、size_id、
        /// size_name、unit_no、item_size、min_qty、max_qty、place_no、place_name），没有指标时为空表
        /// </summary>
        public DataTable SelectMessage(string itemNo, string branchNo)
        {
            return _dal.SelectBranchTarget(itemNo, branchNo);
        }

        /// <summary>
        /// 商品的指标：placeNo 为空时为仓库的指标（同两个参数的 SelectMessage），否则为库位的各子码指标
        /// </summary>
        public DataTable SelectMessage(string itemNo, string branchNo, string placeNo)
        {
            // A null or whitespace placeNo falls back to the warehouse query. For example, placeNo
            // "  " runs SelectBranchTarget(itemNo, branchNo).
            return string.IsNullOrEmpty((placeNo ?? "").Trim()) ? _dal.SelectBranchTarget(itemNo, branchNo) : _dal.SelectPlaceTarget(itemNo, placeNo);
        }

        /// <summary>
        /// 商品与它在仓库的指标：item_no、item_name、unit_no、item_size、item_subno、min_qty、max_qty，商品不存在时为空表
        /// </summary>
        public DataTable SelectItemNo(string itemNo, string branchNo)
        {
            return _dal.SelectItem(itemNo, branchNo);
        }

        /// <summary>
        /// 子码的商品信息（明细各列，min_qty、max_qty 为 0），子码不存在时为空表
        /// </summary>
        public DataTable SelectBarcode(string barcode)
        {
            // Passing "" as placeNo uses the no-location form of the same query that
            // SelectByBarcodeAndPlaceNo runs.
            return _dal.SelectBarcode(barcode, "");
        }

        /// <summary>
        /// 子码的商品信息与它在库位 placeNo 的指标（没有为 0），子码不存在时为空表
        /// </summary>
        public DataTable SelectByBarcodeAndPlaceNo(string barcode, string placeNo)
        {
            return _dal.SelectBarcode(barcode, placeNo);
        }

        /// <summary>
        /// 按销售算的指标：最近 saleDay 天在仓库的日均销量乘以 overDay 天，保留两位小数
        /// </summary>
        public decimal GetItemNoSale(string itemNo, string branchNo, decimal saleDay, decimal overDay)
        {
            // The total over saleDay days divided by saleDay gives the daily average, which is
            // then multiplied by overDay. For example, a total of 60 with saleDay 30 and overDay 7
            // gives 14.00. A saleDay of 0 throws DivideByZeroException.
            return Math.Round(_dal.SumSaleQty(itemNo, branchNo, saleDay) / saleDay * overDay, 2);
        }

        /// <summary>
        /// 按配送算的指标：最近 saleDay 天配送到仓库的日均数量乘以 overDay 天，保留两位小数
        /// </summary>
        public decimal GetItemDOSale(string itemNo, string branchNo, decimal saleDay, decimal overDay)
        {
            // Uses the same formula on delivered quantity. For example, 45 delivered over 30 days
            // with overDay 10 gives 15.00.
            return Math.Round(_dal.SumDeliveryQty(itemNo, branchNo, saleDay) / saleDay * overDay, 2);
        }

        /// <summary>
        /// itemNos 中商品档案没有的款号
        /// </summary>
        public List<string> ItemNoNotExists(List<string> itemNos)
        {
            return _dal.ItemNoNotExists(itemNos);
        }

        /// <summary>
        /// 保存明细中有款号的各行的指标：placeNo 为空时为仓库 branchNo 的商品指标，否则为库位 placeNo 的商品、子码指标，返回保存的行数
        /// </summary>
        public int UpdateStockTarget(string branchNo, string placeNo, DataTable dt)
        {
            return _dal.Save(branchNo, placeNo, dt);
        }
    }
}
