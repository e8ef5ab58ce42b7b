using System.Data;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 商品淘汰：淘汰（废弃）的商品记在 t_bd_item_out
    /// </summary>
    public class ItemOutDal
    {
        /// <summary>
        /// 废弃商品中款号为 itemNo 的行（款号已被废弃的商品用过时有一行），没有时为空表
        /// </summary>
        public DataTable CheckItemNOUique(string itemNo)
        {
            return DbHelperSQL.Query("select item_no from t_bd_item_out where item_no = @item_no", new SqlParameter("@item_no", (itemNo ?? "").Trim()));
        }
    }
}
