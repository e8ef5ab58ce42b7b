/*
 * Provides two lookups for price adjustment sheets. The first finds which main items split into
 * the given component items and at what ratio. The second reports how much stock an item, or one
 * barcode of it, holds at a branch. Both trim their codes before binding them.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EVMETOR.Common;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 调价单用到的商品换算与库存
    /// </summary>
    public class PCPriceFlowMasterDAL
    {
        /// <summary>
        /// 所给商品作为成份的拆零关系：item_no、comb_item_no（主商品）、item_qty（换算比例），主商品不是捆绑（1）、混售（A）
        /// </summary>
        public DataTable GetAutoConvertMainItems(string[] itemNos)
        {
            // Blank and whitespace-only codes are dropped and the rest are trimmed. Duplicates are
            // kept, so a code given twice reaches the in list twice.
            List<string> codes = new List<string>();
            foreach (string itemNo in itemNos ?? new string[0])
            {
                if (!string.IsNullOrEmpty(itemNo) && itemNo.Trim() != "")
                {
                    codes.Add(itemNo.Trim());
                }
            }
            // With no usable code the method returns a DataTable without any columns, and no query
            // is run.
            if (codes.Count == 0)
            {
                return new DataTable();
            }
            List<SqlParameter> parameters = new List<SqlParameter>();
            string inList = DALCodeList.InList(codes, "item_no", parameters);
            // The isnull turns a null combine_sta into an empty string. This keeps main items that
            // have no status, instead of letting not in drop them.
            return DbHelperSQL.Query("select c.item_no, c.comb_item_no, c.item_qty from t_bd_item_combsplit c " +
                "inner join t_bd_item_info m on m.item_no = c.comb_item_no where c.item_no in (" + inList + ") " +
                "and isnull(m.combine_sta, '') not in ('1', 'A') order by c.item_no, c.comb_item_no", parameters.ToArray());
        }

        /// <summary>
        /// 机构中商品（或其一个批次条码）的库存数量
        /// </summary>
        public decimal GetItemBarcodeStockQty(string itemNo, string itemBarcode, string branchNo)
        {
            SqlParameter[] parameters =
            {
                new SqlParameter("@item_no", (itemNo ?? "").Trim()), new SqlParameter("@item_barcode", (itemBarcode ?? "").Trim()),
                new SqlParameter("@branch_no", (branchNo ?? "").Trim())
            };
            // A blank barcode sums the item's stock in t_im_branch_stock; otherwise only that
            // barcode's rows in t_im_barcode_stock count. All three parameters are bound either
            // way, and isnull(sum, 0) covers the case of no matching row.
            string sql = string.IsNullOrEmpty(itemBarcode) || itemBarcode.Trim() == ""
                ? "select isnull(sum(stock_qty), 0) from t_im_branch_stock where item_no = @item_no and branch_no = @branch_no"
                : "select isnull(sum(stock_qty), 0) from t_im_barcode_stock where item_no = @item_no and item_barcode = @item_barcode and branch_no = @branch_no";
            return DbHelperSQL.GetSingle(sql, parameters).TryDec();
        }
    }
}
