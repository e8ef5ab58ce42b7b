using System;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 组合、拆分商品的成份（t_bd_item_combsplit）
    /// </summary>
    public class BDItemCombsplitDAL
    {
        /// <summary>
        /// 客户（t_bd_supcust_info，supcust_flag = C）的结算机构是否为该机构：是为 "1"，否为 "0"
        /// </summary>
        public string GetCheckCustomIsBranch(string supcustNo, string branchNo)
        {
            object obj = DbHelperSQL.GetSingle("select count(1) from t_bd_supcust_info where supcust_no = @supcust_no and supcust_flag = 'C' and settle_branch = @branch_no",
                new SqlParameter("@supcust_no", (supcustNo ?? "").Trim()), new SqlParameter("@branch_no", (branchNo ?? "").Trim()));
            return obj != null && Convert.ToInt32(obj) > 0 ? "1" : "0";
        }

        /// <summary>
        /// 以该商品为成份的组合商品的款号（有多个时取款号最小的），没有时为空串
        /// </summary>
        public string itemCombExists(string itemNo)
        {
            object obj = DbHelperSQL.GetSingle("select min(comb_item_no) from t_bd_item_combsplit where item_no = @item_no",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()));
            return obj == null ? "" : obj.ToString().Trim();
        }
    }
}
