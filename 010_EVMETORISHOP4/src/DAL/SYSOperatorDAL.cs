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
        /// 保存特殊注册信息：有则修改，无则新增（当前时间）
        /// </summary>
        public void SaveRegInfo(string lockKey, string dbName, string funcId, string regInfo)
        {
            SqlParameter[] keys =
            {
                new SqlParameter("@lock_key", lockKey ?? ""), new SqlParameter("@db_name", dbName ?? ""),
                new SqlParameter("@func_id", funcId ?? ""), new SqlParameter("@reg_info", regInfo ?? "")
            };
            int rows = DbHelperSQL.ExecuteSql("update t_sys_special_reg set reg_info = @reg_info, oper_date = getdate() " +
                "where lock_key = @lock_key and db_name = @db_name and func_id = @func_id", keys);
            if (rows == 0)
            {
                DbHelperSQL.ExecuteSql("insert into t_sys_special_reg (lock_key, db_name, func_id, reg_info, oper_date) " +
                    "values (@lock_key, @db_name, @func_id, @reg_info, getdate())",
                    new SqlParameter("@lock_key", lockKey ?? ""), new SqlParameter("@db_name", dbName ?? ""),
                    new SqlParameter("@func_id", funcId ?? ""), new SqlParameter("@reg_info", regInfo ?? ""));
            }
        }
    }
}
