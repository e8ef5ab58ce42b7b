using System.Data;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 会员
    /// </summary>
    public class RMVipInfoDAL
    {
        /// <summary>
        /// 会员附加属性 V1…V9、V0 与特殊日期 D1…D3 的名称和使用标志（基础代码类型 t_bd_base_code_type）
        /// </summary>
        public DataTable GetProName()
        {
            return DbHelperSQL.Query("select upper(type_no) as type_no, type_name, use_flag from t_bd_base_code_type " +
                "where upper(type_no) in ('V1','V2','V3','V4','V5','V6','V7','V8','V9','V0','D1','D2','D3') order by type_no");
        }
    }
}
