using System.Data;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 基础代码（t_bd_base_code）与代码类型（t_bd_base_code_type）
    /// </summary>
    public class BDBaseCodeDAL
    {
        /// <summary>
        /// 代码：typeNo 为空时不限类型，codeId 为空时不限代码；按类型、代码排序
        /// </summary>
        public DataTable SelectByTypeNoAndCodeId(string typeNo, string codeId)
        {
            string sql = "select type_no, code_id, code_name from t_bd_base_code where 1 = 1";
            if (!string.IsNullOrEmpty((typeNo ?? "").Trim()))
            {
                sql += " and type_no = @type_no";
            }
            if (!string.IsNullOrEmpty((codeId ?? "").Trim()))
            {
                sql += " and code_id = @code_id";
            }
            return DbHelperSQL.Query(sql + " order by type_no, code_id", new SqlParameter("@type_no", (typeNo ?? "").Trim()),
                new SqlParameter("@code_id", (codeId ?? "").Trim()));
        }

        /// <summary>
        /// 代码类型，编码或名称含 query，按编码排序
        /// </summary>
        public DataTable SelectCodeType(string query)
        {
            return DbHelperSQL.Query("select type_no, type_name from t_bd_base_code_type where type_no like @query or type_name like @query order by type_no",
                new SqlParameter("@query", "%" + (query ?? "").Trim() + "%"));
        }
    }
}
