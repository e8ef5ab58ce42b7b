/*
 * Reads and writes an item's fabric composition rows in t_bd_item_fabric and looks up fabric codes
 * in t_bd_fabric_code through DbHelperSQL. Delete removes all of an item's rows in one statement,
 * while Insert adds one component at a time and records the operator and the current local time.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using EVMETOR.Common;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 商品的面料成分（t_bd_item_fabric：商品、面料编码、含量百分比）与面料代码（t_bd_fabric_code）
    /// </summary>
    public class BDFabricComponentDAL
    {
        /// <summary>
        /// 商品的面料成分：item_no、fabric_id、fabric_name、content_percent，按面料编码排序
        /// </summary>
        public DataTable SelectFabricList(string itemNo)
        {
            // The left join keeps a component whose fabric code row is missing, with fabric_name
            // as NULL.
            return DbHelperSQL.Query("select c.item_no, c.fabric_id, f.fabric_name, c.content_percent from t_bd_item_fabric c " +
                "left join t_bd_fabric_code f on f.fabric_id = c.fabric_id where c.item_no = @item_no order by c.fabric_id",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()));
        }

        /// <summary>
        /// 面料代码的名称，不存在时为 null
        /// </summary>
        public object GetFabricName(string id)
        {
            // Returns the scalar exactly as GetSingle gives it, without conversion.
            return DbHelperSQL.GetSingle("select fabric_name from t_bd_fabric_code where fabric_id = @id", new SqlParameter("@id", (id ?? "").Trim()));
        }

        /// <summary>
        /// 面料代码是否存在
        /// </summary>
        public bool Exists(string id)
        {
            // The count passes through the TryInt extension before it is compared with zero.
            return DbHelperSQL.GetSingle("select count(1) from t_bd_fabric_code where fabric_id = @id", new SqlParameter("@id", (id ?? "").Trim())).TryInt() > 0;
        }

        /// <summary>
        /// 删除商品的面料成分
        /// </summary>
        public int Delete(string itemNo)
        {
            return DbHelperSQL.ExecuteSql("delete from t_bd_item_fabric where item_no = @item_no", new SqlParameter("@item_no", (itemNo ?? "").Trim()));
        }

        /// <summary>
        /// 加入商品的一项面料成分
        /// </summary>
        public int Insert(string itemNo, string id, object contentPercent, string operId)
        {
            // A null contentPercent is stored as DBNull. operId is not trimmed, and oper_date
            // comes from the application's clock.
            return DbHelperSQL.ExecuteSql("insert into t_bd_item_fabric (item_no, fabric_id, content_percent, oper_id, oper_date) " +
                "values (@item_no, @id, @content_percent, @oper_id, @oper_date)",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()), new SqlParameter("@id", (id ?? "").Trim()),
                new SqlParameter("@content_percent", contentPercent ?? DBNull.Value), new SqlParameter("@oper_id", operId ?? ""),
                new SqlParameter("@oper_date", DateTime.Now));
        }
    }
}
