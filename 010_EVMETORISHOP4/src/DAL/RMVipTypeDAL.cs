using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 会员类型（t_rm_vip_type）
    /// </summary>
    public class RMVipTypeDAL
    {
        /// <summary>
        /// 会员类型是否存在
        /// </summary>
        public bool Exists(string typeId)
        {
            object obj = DbHelperSQL.GetSingle("select count(1) from t_rm_vip_type where type_id = @type_id", new SqlParameter("@type_id", (typeId ?? "").Trim()));
            return obj != null && System.Convert.ToInt32(obj) > 0;
        }
    }
}
