using System.Data.SqlClient;
using EVMETOR.Common;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 组合商品的成分（t_bd_item_combsplit：组合商品 comb_item_no、成分商品 item_no），按组合商品的类型查询
    /// </summary>
    public class BDItemElementDAL
    {
        /// <summary>
        /// 以 itemNo 为成分、类型为 combineSta 的组合商品中编码最小的一个，没有时为空串
        /// </summary>
        public string GetCombItemNo(string itemNo, string combineSta)
        {
            object no = DbHelperSQL.GetSingle("select min(c.comb_item_no) from t_bd_item_combsplit c join t_bd_item_info i on i.item_no = c.comb_item_no " +
                "where c.item_no = @item_no and i.combine_sta = @combine_sta",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()), new SqlParameter("@combine_sta", combineSta ?? ""));
            return no == null ? "" : no.ToString().Trim();
        }
    }
}
