using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 往来单位（t_bd_supcust_info）
    /// </summary>
    public class BDSupcustInfoDAL
    {
        /// <summary>
        /// 编码为 supcustNo、类型 supcust_flag 为 supcustFlag 的往来单位是否存在
        /// </summary>
        public bool Exists(string supcustNo, string supcustFlag)
        {
            object count = DbHelperSQL.GetSingle("select count(1) from t_bd_supcust_info where supcust_no = @supcust_no and supcust_flag = @supcust_flag",
                new SqlParameter("@supcust_no", (supcustNo ?? "").Trim()), new SqlParameter("@supcust_flag", supcustFlag ?? ""));
            return System.Convert.ToInt32(count) > 0;
        }
    }
}
