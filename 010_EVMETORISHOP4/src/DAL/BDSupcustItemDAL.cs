using System.Data;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 供应商商品（t_bd_supcust_item）与商品所取的供应商经营方式（t_bd_supcust_info）
    /// </summary>
    public class BDSupcustItemDAL
    {
        /// <summary>
        /// 供应商的经营方式 sale_way 与扣率 discount（空为 0），不存在时为空表
        /// </summary>
        public DataTable GetSaleWay(string supNo)
        {
            return DbHelperSQL.Query("select sale_way, isnull(discount, 0) as discount from t_bd_supcust_info where supcust_no = @sup_no and supcust_flag = 'S'",
                new SqlParameter("@sup_no", (supNo ?? "").Trim()));
        }
    }
}
