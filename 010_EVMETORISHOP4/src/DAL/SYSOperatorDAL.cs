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
    }
}
