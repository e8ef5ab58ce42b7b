using System.Data.SqlClient;
using EVMETOR.Common;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 新品申请（t_bd_appitem_info）
    /// </summary>
    public class BDAppitemInfoDAL
    {
        /// <summary>
        /// 编码是否已用作新品申请的商品编码
        /// </summary>
        public bool ExistsBar(string code)
        {
            return DbHelperSQL.GetSingle("select count(1) from t_bd_appitem_info where item_no = @code",
                new SqlParameter("@code", (code ?? "").Trim())).TryInt() > 0;
        }
    }
}
