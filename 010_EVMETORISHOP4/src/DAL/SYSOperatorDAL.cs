using System.Data;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 操作员（t_sys_operator）与其数据权限（t_sys_oper_data_grant）
    /// </summary>
    public class SYSOperatorDAL
    {
        /// <summary>
        /// 操作员的数据权限编码；dataType "0" 商品类别，"1" 品牌
        /// </summary>
        public DataTable GetDataGrant(string operId, string dataType)
        {
            return DbHelperSQL.Query("select data_no from t_sys_oper_data_grant where oper_id = @oper_id and data_type = @data_type order by data_no",
                new SqlParameter("@oper_id", operId), new SqlParameter("@data_type", dataType));
        }

        /// <summary>
        /// 操作员名称，操作员不存在时为空串
        /// </summary>
        public string GetOperatorName(string operId)
        {
            object name = DbHelperSQL.GetSingle("select oper_name from t_sys_operator where oper_id = @oper_id",
                new SqlParameter("@oper_id", (operId ?? "").Trim()));
            return name == null ? "" : name.ToString().Trim();
        }

        /// <summary>
        /// 操作员的全部字段
        /// </summary>
        public DataTable GetById(string operId)
        {
            return DbHelperSQL.Query("select * from t_sys_operator where oper_id = @oper_id", new SqlParameter("@oper_id", operId ?? ""));
        }

        /// <summary>
        /// 操作员存在且状态不是停用
        /// </summary>
        public bool ExistsActive(string operId)
        {
            object count = DbHelperSQL.GetSingle("select count(1) from t_sys_operator where oper_id = @oper_id and isnull(oper_status, '') <> '停用'",
                new SqlParameter("@oper_id", (operId ?? "").Trim()));
            return System.Convert.ToInt32(count) > 0;
        }
    }
}
