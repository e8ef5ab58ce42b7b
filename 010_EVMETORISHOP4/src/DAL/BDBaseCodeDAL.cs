using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 基础代码（t_bd_base_code）与代码类型（t_bd_base_code_type）
    /// </summary>
    public class BDBaseCodeDAL
    {
        /// <summary>
        /// 修改代码类型的使用标志与名称，类型编码不分大小写；返回修改的行数
        /// </summary>
        public int UpdateCodeType(string typeNo, string useFlag, string typeName)
        {
            return DbHelperSQL.ExecuteSql("update t_bd_base_code_type set use_flag = @use_flag, type_name = @type_name where upper(type_no) = upper(@type_no)",
                new SqlParameter("@use_flag", useFlag ?? ""), new SqlParameter("@type_name", typeName ?? ""),
                new SqlParameter("@type_no", (typeNo ?? "").Trim()));
        }

        /// <summary>
        /// 类型 typeNo 的基础代码，codeId 不为空时只取该代码
        /// </summary>
        public System.Data.DataTable SelectByTypeNoAndCodeId(string typeNo, string codeId)
        {
            return DbHelperSQL.Query("select type_no, code_id, code_name from t_bd_base_code where type_no = @type_no and (@code_id = '' or code_id = @code_id) order by code_id",
                new SqlParameter("@type_no", (typeNo ?? "").Trim()), new SqlParameter("@code_id", (codeId ?? "").Trim()));
        }
    }
}
