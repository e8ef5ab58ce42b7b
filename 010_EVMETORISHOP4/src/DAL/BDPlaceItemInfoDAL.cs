/*
 * Reads and copies per-location stock limits in t_bd_place_item_info, keyed by location, item and
 * sub-code, and checks whether a location exists in t_bd_item_place. Copy passes its delete and
 * insert as one list to DbHelperSQL.ExecuteSqlTran, so the target location changes as a unit.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using EVMETOR.Common;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 库位商品的存量指标（t_bd_place_item_info）：每个库位、商品、子码一行，库存下限 min_qty、上限 max_qty
    /// </summary>
    public class BDPlaceItemInfoDAL
    {
        /// <summary>
        /// 库位的存量指标：place_no、item_no、item_barcode、min_qty、max_qty，按款号、子码
        /// </summary>
        public DataTable SelectByPlace(string placeNo)
        {
            return DbHelperSQL.Query("select place_no, item_no, item_barcode, min_qty, max_qty from t_bd_place_item_info where place_no = @place_no " +
                "order by item_no, item_barcode", new SqlParameter("@place_no", (placeNo ?? "").Trim()));
        }

        /// <summary>
        /// 在一个事务中把库位 basePlace 的存量指标复制到库位 targetPlace（目标库位同一商品、子码的指标被替换），返回删除与加入的行数
        /// </summary>
        public int Copy(string basePlace, string targetPlace)
        {
            // places is a factory, so each statement gets its own SqlParameter objects. A single
            // SqlParameter can belong to only one parameter collection at a time.
            Func<SqlParameter[]> places = () => new[] { new SqlParameter("@base_place", (basePlace ?? "").Trim()), new SqlParameter("@target_place", (targetPlace ?? "").Trim()) };
            // The delete runs first and removes only target rows whose item_no and item_barcode
            // also exist at the base location; the insert then copies every base row. Example: the
            // target holds A/1 and B/1, and the base holds A/1 and C/2. Afterwards the target has
            // B/1 untouched plus A/1 and C/2 copied from the base. Without the delete, A/1 would
            // be inserted a second time.
            return DbHelperSQL.ExecuteSqlTran(new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, SqlParameter[]>>
            {
                new System.Collections.Generic.KeyValuePair<string, SqlParameter[]>("delete from t_bd_place_item_info where place_no = @target_place and exists " +
                    "(select 1 from t_bd_place_item_info b where b.place_no = @base_place and b.item_no = t_bd_place_item_info.item_no " +
                    "and b.item_barcode = t_bd_place_item_info.item_barcode)", places()),
                new System.Collections.Generic.KeyValuePair<string, SqlParameter[]>("insert into t_bd_place_item_info (place_no, item_no, item_barcode, min_qty, max_qty) " +
                    "select @target_place, item_no, item_barcode, min_qty, max_qty from t_bd_place_item_info where place_no = @base_place", places())
            });
        }

        /// <summary>
        /// 库位（t_bd_item_place）是否存在
        /// </summary>
        public bool ExistsPlace(string placeNo)
        {
            // Counts rows in the location table, not in the limits table, so a location with no
            // limits still exists.
            return DbHelperSQL.GetSingle("select count(1) from t_bd_item_place where place_no = @place_no",
                new SqlParameter("@place_no", (placeNo ?? "").Trim())).TryInt() > 0;
        }
    }
}
