using System.Data;
using System.Data.SqlClient;
using EVMETOR.Common;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 商品缺省值设置（t_bd_item_setup，item_no 'default' 为新品默认值）
    /// </summary>
    public class BDItemSetupDAL
    {
        /// <summary>
        /// 设置行是否存在
        /// </summary>
        public bool Exists(string itemNo)
        {
            return DbHelperSQL.GetSingle("select count(1) from t_bd_item_setup where item_no = @item_no",
                new SqlParameter("@item_no", (itemNo ?? "").Trim())).TryInt() > 0;
        }

        /// <summary>
        /// 全部设置行
        /// </summary>
        public DataTable Select()
        {
            return DbHelperSQL.Query("select * from t_bd_item_setup");
        }
    }
}
