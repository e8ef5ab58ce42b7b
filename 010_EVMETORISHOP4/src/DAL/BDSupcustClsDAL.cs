/*
 * Lists the supplier or customer areas of one type in t_bd_supcust_cls whose code or name contains
 * a search text.
 */
using System.Data;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 供应商/客户区域（t_bd_supcust_cls）
    /// </summary>
    public class BDSupcustClsDAL
    {
        /// <summary>
        /// 类型 flag 的区域，编码或名称含 query，按编码排序
        /// </summary>
        public DataTable SelectKeys(string flag, string query)
        {
            // A null or blank query becomes "%%", so every area of that type with a non-null code
            // or name is returned.
            return DbHelperSQL.Query("select supcust_clsno, supcust_clsname from t_bd_supcust_cls where supcust_flag = @flag " +
                "and (supcust_clsno like @query or supcust_clsname like @query) order by supcust_clsno",
                new SqlParameter("@flag", (flag ?? "").Trim()), new SqlParameter("@query", "%" + (query ?? "").Trim() + "%"));
        }
    }
}
