/*
 * Reads and writes licence type rows keyed by type_no, and finds a brand's licence type through a
 * join with the brand table. Each method passes its input to DbHelperSQL as SQL parameters and
 * returns the result directly, so no state is shared and calls need no particular order. The key
 * is trimmed before use, and a null key becomes an empty string.
 */
using System.Data;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 证照类型（t_bd_licence_type）
    /// </summary>
    public class BDItemLicenceTypeDAL
    {
        /// <summary>
        /// 编号为 typeNo 的证照类型
        /// </summary>
        public DataTable Select(string typeNo)
        {
            // Gives an empty table rather than null when no row matches. Because the key is
            // trimmed, " L01 " looks up "L01".
            return DbHelperSQL.Query("select type_no, type_name, memo from t_bd_licence_type where type_no = @type_no",
                new SqlParameter("@type_no", (typeNo ?? "").Trim()));
        }

        /// <summary>
        /// 编号为 typeNo 的证照类型是否存在
        /// </summary>
        public bool Exists(string typeNo)
        {
            object count = DbHelperSQL.GetSingle("select count(1) from t_bd_licence_type where type_no = @type_no",
                new SqlParameter("@type_no", (typeNo ?? "").Trim()));
            // Convert.ToInt32 turns a null result into 0, which reads as not existing.
            return System.Convert.ToInt32(count) > 0;
        }

        /// <summary>
        /// 新增证照类型
        /// </summary>
        public int Insert(t_bd_licence_type model)
        {
            // Only type_no is trimmed. Name and memo are stored as given, and a null in either is
            // stored as an empty string rather than NULL.
            return DbHelperSQL.ExecuteSql("insert into t_bd_licence_type (type_no, type_name, memo) values (@type_no, @type_name, @memo)",
                new SqlParameter("@type_no", (model.type_no ?? "").Trim()), new SqlParameter("@type_name", model.type_name ?? ""),
                new SqlParameter("@memo", model.memo ?? ""));
        }

        /// <summary>
        /// 修改证照类型的名称与备注
        /// </summary>
        public int Update(t_bd_licence_type model)
        {
            // type_no only selects the row and cannot be changed here. The result is 0 when no row
            // has that key.
            return DbHelperSQL.ExecuteSql("update t_bd_licence_type set type_name = @type_name, memo = @memo where type_no = @type_no",
                new SqlParameter("@type_no", (model.type_no ?? "").Trim()), new SqlParameter("@type_name", model.type_name ?? ""),
                new SqlParameter("@memo", model.memo ?? ""));
        }

        /// <summary>
        /// 品牌 brand 的证照类型（t_bd_item_brand.licence_type）
        /// </summary>
        public DataTable GetLicenceTypeByBrand(string brand)
        {
            // The inner join drops a brand whose licence_type is empty or names no licence type
            // row, which gives an empty table. Several brand rows with the same code would give
            // several result rows.
            return DbHelperSQL.Query("select t.type_no, t.type_name from t_bd_item_brand b join t_bd_licence_type t on t.type_no = b.licence_type " +
                "where b.item_brand = @item_brand", new SqlParameter("@item_brand", (brand ?? "").Trim()));
        }
    }
}
