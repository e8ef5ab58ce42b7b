/*
 * Reads and writes per-barcode quantities for one item on a sheet, with every null text argument
 * turned into ''. Delete and Add are separate statements, so replacing an item's quantities is a
 * delete followed by one Add per barcode.
 */
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 单据条码数量（t_im_sheet_barcode_qty）：单据 sheet_no 中商品 item_no 各条码（颜色、尺码）的数量
    /// </summary>
    public class IMSheetBarcodeQtyDAL
    {
        /// <summary>
        /// 单据中商品某条码的数量（同一条码多行时为合计），没有为 null
        /// </summary>
        public object GetQty(string sheetNo, string itemNo, string barcode)
        {
            // Rows for the same barcode are added up. When no row matches, SQL's sum is NULL.
            return DbHelperSQL.GetSingle("select sum(qty) from t_im_sheet_barcode_qty where sheet_no = @sheet_no and item_no = @item_no and item_barcode = @item_barcode",
                new SqlParameter("@sheet_no", sheetNo ?? ""), new SqlParameter("@item_no", itemNo ?? ""), new SqlParameter("@item_barcode", barcode ?? ""));
        }

        /// <summary>
        /// 删除单据中商品的全部条码数量
        /// </summary>
        public int Delete(string sheetNo, string itemNo)
        {
            // Removes every barcode row of the item on this sheet, whatever its line_no.
            return DbHelperSQL.ExecuteSql("delete from t_im_sheet_barcode_qty where sheet_no = @sheet_no and item_no = @item_no",
                new SqlParameter("@sheet_no", sheetNo ?? ""), new SqlParameter("@item_no", itemNo ?? ""));
        }

        /// <summary>
        /// 新增一行条码数量
        /// </summary>
        public int Add(t_im_sheet_barcode_qty model)
        {
            // A null qty is stored as 0, and null text fields as ''.
            return DbHelperSQL.ExecuteSql("insert into t_im_sheet_barcode_qty (trans_no, sheet_no, line_no, item_no, item_barcode, qty) " +
                "values (@trans_no, @sheet_no, @line_no, @item_no, @item_barcode, @qty)",
                new SqlParameter("@trans_no", model.trans_no ?? ""), new SqlParameter("@sheet_no", model.sheet_no ?? ""),
                new SqlParameter("@line_no", model.line_no), new SqlParameter("@item_no", model.item_no ?? ""),
                new SqlParameter("@item_barcode", model.item_barcode ?? ""), new SqlParameter("@qty", model.qty ?? 0m));
        }
    }
}
