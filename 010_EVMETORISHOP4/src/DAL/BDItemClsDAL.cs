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
    }
}
