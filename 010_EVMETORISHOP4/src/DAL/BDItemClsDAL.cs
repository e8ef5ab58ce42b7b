using System.Data;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 商品类别（t_bd_item_cls）
    /// </summary>
    public class BDItemClsDAL
    {
        /// <summary>
        /// 编码或名称含 query 的类别，按编码排序
        /// </summary>
        public DataTable SelectTable(string query)
        {
            return DbHelperSQL.Query("select item_clsno, item_clsname from t_bd_item_cls " +
                "where item_clsno like @query or item_clsname like @query order by item_clsno",
                new SqlParameter("@query", "%" + (query ?? "").Trim() + "%"));
        }

        /// <summary>
        /// 编码以 clsNo 开头（下级类别的编码以上级编码开头）且编码或名称含 query 的类别，isChecked 为 0（未选）
        /// </summary>
        public DataTable SelectCls(string clsNo, string query)
        {
            return DbHelperSQL.Query("select item_clsno, item_clsname, cls_parent, 0 as isChecked from t_bd_item_cls " +
                "where item_clsno like @cls_no and (item_clsno like @query or item_clsname like @query) order by item_clsno",
                new SqlParameter("@cls_no", (clsNo ?? "").Trim() + "%"),
                new SqlParameter("@query", "%" + (query ?? "").Trim() + "%"));
        }

        /// <summary>
        /// 季节 id、name，按编码排序；addAll 时前加一行（空编码，名称 allText）
        /// </summary>
        public DataTable GetSeasonData(bool addAll, string allText)
        {
            DataTable dt = DbHelperSQL.Query("select season_id as id, season_name as name from t_bd_season_code order by season_id");
            if (addAll)
            {
                DataRow row = dt.NewRow();
                row["id"] = "";
                row["name"] = allText ?? "";
                dt.Rows.InsertAt(row, 0);
            }
            return dt;
        }

        /// <summary>
        /// 编码为 clsNo、使用标志 item_flag（空按 "0"）为 itemFlag 的类别是否存在
        /// </summary>
        public bool Exists(string clsNo, string itemFlag)
        {
            object count = DbHelperSQL.GetSingle("select count(1) from t_bd_item_cls where item_clsno = @item_clsno and isnull(item_flag, '0') = @item_flag",
                new SqlParameter("@item_clsno", (clsNo ?? "").Trim()), new SqlParameter("@item_flag", itemFlag ?? "0"));
            return System.Convert.ToInt32(count) > 0;
        }
    }
}
