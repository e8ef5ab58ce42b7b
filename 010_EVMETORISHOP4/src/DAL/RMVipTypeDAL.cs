using System.Data;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 会员卡类别（t_rm_vip_type）
    /// </summary>
    public class RMVipTypeDAL
    {
        /// <summary>
        /// 全部卡类别：type_id、type_name，按编码排序
        /// </summary>
        public DataTable Select()
        {
            return DbHelperSQL.Query("select type_id, type_name from t_rm_vip_type order by type_id");
        }
    }
}
