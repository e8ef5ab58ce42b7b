/*
 * Reads and maintains item barcodes in t_bd_item_barcode, where each row carries an item number
 * and, optionally, a color and size. Barcodes with a color and size are found by that combination,
 * while rows with no color are treated as the item's extra barcodes. Insert maps the model's
 * color_code and size_code onto the color_id and size_id columns. Lookups by barcode trim their
 * input.
 */
using System.Data.SqlClient;
using System;
using System.Data;
using EVMETOR.Common;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 商品条码（t_bd_item_barcode）：每个条码是商品的一个颜色、尺码
    /// </summary>
    public class BDItemBarcodeDAL
    {
        /// <summary>
        /// 商品某颜色、尺码的条码，没有为 null
        /// </summary>
        public object GetBarcode(string itemNo, string colorId, string sizeId)
        {
            // With min, several matching barcodes collapse to the lowest one. When none match, the
            // aggregate still returns one SQL NULL. These parameters are not trimmed.
            return DbHelperSQL.GetSingle("select min(item_barcode) from t_bd_item_barcode where item_no = @item_no and color_id = @color_id and size_id = @size_id",
                new SqlParameter("@item_no", itemNo ?? ""), new SqlParameter("@color_id", colorId ?? ""), new SqlParameter("@size_id", sizeId ?? ""));
        }

        /// <summary>
        /// 商品的附加条码（不带花色尺码）：item_no、item_barcode、modify_date
        /// </summary>
        public DataTable SelectExtraBarcodes(string itemNo)
        {
            // A row counts as an extra barcode when color_id is null or empty; size_id is not
            // tested.
            return DbHelperSQL.Query("select item_no, item_barcode, modify_date from t_bd_item_barcode where item_no = @item_no " +
                "and isnull(color_id, '') = '' order by item_barcode", new SqlParameter("@item_no", (itemNo ?? "").Trim()));
        }

        /// <summary>
        /// 条码是否已有
        /// </summary>
        public bool Exists(string barcode)
        {
            return DbHelperSQL.GetSingle("select count(1) from t_bd_item_barcode where item_barcode = @item_barcode",
                new SqlParameter("@item_barcode", (barcode ?? "").Trim())).TryInt() > 0;
        }

        /// <summary>
        /// 加入一个条码，返回加入的行数
        /// </summary>
        public int Insert(t_bd_item_barcode model)
        {
            // Casting to object lets ?? substitute DBNull.Value, so a null color, size or date is
            // stored as NULL.
            return DbHelperSQL.ExecuteSql("insert into t_bd_item_barcode (item_no, item_barcode, color_id, size_id, modify_date) " +
                "values (@item_no, @item_barcode, @color_id, @size_id, @modify_date)",
                new SqlParameter("@item_no", (model.item_no ?? "").Trim()), new SqlParameter("@item_barcode", (model.item_barcode ?? "").Trim()),
                new SqlParameter("@color_id", (object)model.color_code ?? DBNull.Value), new SqlParameter("@size_id", (object)model.size_code ?? DBNull.Value),
                new SqlParameter("@modify_date", (object)model.modify_date ?? DBNull.Value));
        }

        /// <summary>
        /// 删除条码，返回删除的行数
        /// </summary>
        public int Delete(string barcode)
        {
            return DbHelperSQL.ExecuteSql("delete from t_bd_item_barcode where item_barcode = @item_barcode",
                new SqlParameter("@item_barcode", (barcode ?? "").Trim()));
        }

        /// <summary>
        /// 条码所属的款号，没有为空串
        /// </summary>
        public string GetItemNo(string barcode)
        {
            // With no match, min yields NULL. A null result returns "", and a DBNull result's
            // ToString is also empty.
            object itemNo = DbHelperSQL.GetSingle("select min(item_no) from t_bd_item_barcode where item_barcode = @item_barcode",
                new SqlParameter("@item_barcode", (barcode ?? "").Trim()));
            return itemNo == null ? "" : itemNo.ToString().Trim();
        }
    }
}
