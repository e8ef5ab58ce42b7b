using System.Data.SqlClient;
using System.Data;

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

        /// <summary>
        /// 全部卡类别：type_id、type_name，按编码排序
        /// </summary>
        public DataTable Select()
        {
            return DbHelperSQL.Query("select type_id, type_name from t_rm_vip_type order by type_id");
        }
    }
}
