/*
 * Provides helper queries for the price-change sheet: the branches of an area, stock checks, and
 * the items that convert to a main item. Each method creates the DAL it needs on every call, and
 * the class keeps no state.
 */
using System.Data;
using EVMETOR.ISHOP4.DAL;
using System.Collections.Generic;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 调价单
    /// </summary>
    public class PCPriceFlowMasterBll
    {
        /// <summary>
        /// 区域下的机构（branch_no、branch_name 等），区域编码是机构类别编码的前缀
        /// </summary>
        public DataTable GetBranchList(string areaNo)
        {
            return new BDBranchInfoDAL().GetBranchList(areaNo);
        }

        /// <summary>
        /// 自动转换的主商品：item_no、comb_item_no（主商品）、item_qty（数量比）
        /// </summary>
        public DataTable GetAutoConvertMainItemsDT(string[] itemNos)
        {
            return new PosServiceDAL().GetCombItems(itemNos);
        }

        /// <summary>
        /// 商品在任一机构是否有不为零的库存
        /// </summary>
        public bool ExistStockQty(string itemNo)
        {
            // Returns true when the stock query returns any row at all. The row content is not
            // read.
            return new BDItemInfoDAL().GetGoodsStock(itemNo).Rows.Count > 0;
        }

        /// <summary>
        /// 商品在机构的库存数量
        /// </summary>
        public decimal GetStockQty(string itemNo, string branchNo)
        {
            return new BDItemInfoDAL().GetStockQty(itemNo, branchNo);
        }

        /// <summary>
        /// 自动转换为主码的商品：所给商品中作为拆零商品成份的（t_bd_item_combsplit，主商品非捆绑、混售），
        /// 键为商品、值为主商品；另以 "商品#主商品" 为键放换算比例（成份数量）
        /// </summary>
        public Dictionary<string, string> GetAutoConvertMainItems(string[] itemNos)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (DataRow row in new PCPriceFlowMasterDAL().GetAutoConvertMainItems(itemNos).Rows)
            {
                string itemNo = row["item_no"].ToString().Trim();
                string mainNo = row["comb_item_no"].ToString().Trim();
                // Only the first row for each item is kept. An item listed under several main
                // items maps to whichever one the query returns first.
                if (!result.ContainsKey(itemNo))
                {
                    result.Add(itemNo, mainNo);
                    // The ratio shares the same dictionary under a composite key. For example,
                    // item A with main item M and item_qty 6 gives A→M and "A#M"→"6".
                    result.Add(itemNo + "#" + mainNo, row["item_qty"].ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// 商品在机构的库存：有条码（批次）时为该条码的库存（t_im_barcode_stock），否则为商品的库存（t_im_branch_stock）
        /// </summary>
        public decimal GetItemBarcodeStockQty(string itemNo, string itemBarcode, string branchNo)
        {
            return new PCPriceFlowMasterDAL().GetItemBarcodeStockQty(itemNo, itemBarcode, branchNo);
        }
    }
}
