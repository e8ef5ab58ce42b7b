using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 操作日志（t_sys_operator_log）
    /// </summary>
    public class SYSOperatorLogDAL
    {
        /// <summary>
        /// 按流水号删除一行操作日志，返回删除的行数
        /// </summary>
        public static int Delete(decimal flowId)
        {
            return DbHelperSQL.ExecuteSql("delete from t_sys_operator_log where flow_id = @flow_id", new SqlParameter("@flow_id", flowId));
        }
    }
}
