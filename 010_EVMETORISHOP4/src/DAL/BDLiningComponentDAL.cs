/*
 * Reads and maintains an item's lining composition in t_bd_item_lining and looks up lining codes
 * in t_bd_lining_code. Every key argument is null-coalesced to an empty string and trimmed first,
 * so a null item or code matches no row instead of throwing. Reads return a DataTable or a scalar,
 * and writes return the affected-row count.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using EVMETOR.Common;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 商品的里料成分（t_bd_item_lining：商品、里料编码、含量百分比）与里料代码（t_bd_lining_code）
    /// </summary>
    public class BDLiningComponentDAL
    {
        /// <summary>
        /// 商品的里料成分：item_no、lining_id、lining_name、content_percent，按里料编码排序
        /// </summary>
        public DataTable SelectLiningList(string itemNo)
        {
            // The left join keeps composition rows whose lining_id has no entry in the code table,
            // and their lining_name comes back as DBNull.
            return DbHelperSQL.Query("select c.item_no, c.lining_id, f.lining_name, c.content_percent from t_bd_item_lining c " +
                "left join t_bd_lining_code f on f.lining_id = c.lining_id where c.item_no = @item_no order by c.lining_id",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()));
        }

        /// <summary>
        /// 里料代码的名称，不存在时为 null
        /// </summary>
        public object GetLiningName(string id)
        {
            return DbHelperSQL.GetSingle("select lining_name from t_bd_lining_code where lining_id = @id", new SqlParameter("@id", (id ?? "").Trim()));
        }

        /// <summary>
        /// 里料代码是否存在
        /// </summary>
        public bool Exists(string id)
        {
            // count(1) always yields one row, so TryInt receives a number, and the result is true
            // only when at least one code row matches.
            return DbHelperSQL.GetSingle("select count(1) from t_bd_lining_code where lining_id = @id", new SqlParameter("@id", (id ?? "").Trim())).TryInt() > 0;
        }

        /// <summary>
        /// 删除商品的里料成分
        /// </summary>
        public int Delete(string itemNo)
        {
            // Removes every lining row of the item in one statement. Nothing here limits the
            // delete to a single lining code.
            return DbHelperSQL.ExecuteSql("delete from t_bd_item_lining where item_no = @item_no", new SqlParameter("@item_no", (itemNo ?? "").Trim()));
        }

        /// <summary>
        /// 加入商品的一项里料成分
        /// </summary>
        public int Insert(string itemNo, string id, object contentPercent, string operId)
        {
            // oper_date comes from the application server clock, not the database. A null
            // contentPercent is stored as NULL and a null operId as an empty string.
            return DbHelperSQL.ExecuteSql("insert into t_bd_item_lining (item_no, lining_id, content_percent, oper_id, oper_date) " +
                "values (@item_no, @id, @content_percent, @oper_id, @oper_date)",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()), new SqlParameter("@id", (id ?? "").Trim()),
                new SqlParameter("@content_percent", contentPercent ?? DBNull.Value), new SqlParameter("@oper_id", operId ?? ""),
                new SqlParameter("@oper_date", DateTime.Now));
        }
    }
}
