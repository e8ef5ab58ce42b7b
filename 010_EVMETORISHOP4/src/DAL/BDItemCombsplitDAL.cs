/*
 * Answers lookups around combination and split items in t_bd_item_combsplit, plus two checks on
 * related tables: whether a customer settles at a given branch, and whether an item is on an
 * unapproved stock-check sheet. Each method runs one parameterized query through DbHelperSQL, with
 * null text inputs replaced by "". The scalar methods turn a null result into "0", 0 or "".
 * SelectCombItemNos avoids an empty in list by issuing a query that returns no rows.
 */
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
            // Only rows with supcust_flag 'C' count, so a supplier with the same number and settle
            // branch yields "0".
            object obj = DbHelperSQL.GetSingle("select count(1) from t_bd_supcust_info where supcust_no = @supcust_no and supcust_flag = 'C' and settle_branch = @branch_no",
                new SqlParameter("@supcust_no", (supcustNo ?? "").Trim()), new SqlParameter("@branch_no", (branchNo ?? "").Trim()));
            return obj != null && Convert.ToInt32(obj) > 0 ? "1" : "0";
        }

        /// <summary>
        /// 以 itemNo 为成份的组合商品中编码最小的一个（combineSta 不为空时只取该类型的组合商品），没有时为空串
        /// </summary>
        public string GetCombItemNo(string itemNo, string combineSta)
        {
            // The join to t_bd_item_info is what lets combine_sta filter on the combination item.
            // When several combinations contain the item, min picks the lowest code.
            string sql = "select min(c.comb_item_no) from t_bd_item_combsplit c join t_bd_item_info i on i.item_no = c.comb_item_no where c.item_no = @item_no";
            if (!string.IsNullOrEmpty(combineSta))
            {
                sql += " and i.combine_sta = @combine_sta";
            }
            // @combine_sta is supplied even when its filter is not appended; in that case it is
            // simply not referenced. A null result becomes "".
            object no = DbHelperSQL.GetSingle(sql, new SqlParameter("@item_no", (itemNo ?? "").Trim()), new SqlParameter("@combine_sta", combineSta ?? ""));
            return no == null ? "" : no.ToString().Trim();
        }

        /// <summary>
        /// 商品（组合商品）的成份个数
        /// </summary>
        public int CountElements(string combItemNo)
        {
            object count = DbHelperSQL.GetSingle("select count(1) from t_bd_item_combsplit where comb_item_no = @comb_item_no",
                new SqlParameter("@comb_item_no", (combItemNo ?? "").Trim()));
            return count == null ? 0 : Convert.ToInt32(count);
        }

        /// <summary>
        /// 以 itemNos 中的商品为成份的组合商品：comb_item_no（不重复）；itemNos 为空时没有行
        /// </summary>
        public System.Data.DataTable SelectCombItemNos(System.Collections.Generic.List<string> itemNos)
        {
            System.Collections.Generic.List<SqlParameter> parameters = new System.Collections.Generic.List<SqlParameter>();
            // An empty or null list cannot form a valid in (...) list. The where 1 = 0 query
            // returns the comb_item_no column with no rows instead.
            if (itemNos == null || itemNos.Count == 0)
            {
                return DbHelperSQL.Query("select comb_item_no from t_bd_item_combsplit where 1 = 0");
            }
            // distinct collapses a combination that contains several of the given items into one
            // row.
            return DbHelperSQL.Query("select distinct comb_item_no from t_bd_item_combsplit where item_no in (" +
                DALCodeList.InList(itemNos, "item_no", parameters) + ")", parameters.ToArray());
        }

        /// <summary>
        /// 商品在未审核的盘点单（t_im_check_master、t_im_check_detail）中的行数
        /// </summary>
        public int CountOpenCheck(string itemNo)
        {
            // A NULL approve_flag counts as not approved. The count is of detail lines, so an item
            // listed twice on one open sheet gives 2.
            object count = DbHelperSQL.GetSingle("select count(1) from t_im_check_detail d join t_im_check_master m on m.sheet_no = d.sheet_no " +
                "where d.item_no = @item_no and isnull(m.approve_flag, '0') <> '1'", new SqlParameter("@item_no", (itemNo ?? "").Trim()));
            return count == null ? 0 : Convert.ToInt32(count);
        }
    }
}
