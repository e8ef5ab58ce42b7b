/*
 * Builds one paged query of approved direct-transfer-out sheets whose receiving branch shares the
 * caller's first four branch characters. A like or equality filter, with its parameter, is added
 * for each non-empty condition. Sorting and paging are left to DbHelperSQL.QueryPaging.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 调入机构的直调入库信息：发给本机构、已审核的直调出库单（t_im_sheet_master，DO）及其入库状态
    /// </summary>
    public class DIInformationDAL
    {
        /// <summary>
        /// 收货机构（d_branch_no 前四位）为 branch_no 的前四位、已审核的直调出库单：sheet_no、out_branch_no（调出仓库）、out_branch_name、
        /// d_branch_no、d_branch_name、oper_date、work_date（审核时间）、real_qty（明细数量合计）、sheet_amt、order_status、status_name、
        /// di_sheet_no（引用它的直调入库单）、memo，缺省按制单时间倒序。
        /// 条件：sheet_no（单号含有）、outBranch_no（调出仓库编码以它开头）、orderStatus（入库状态：0 未入库，1 已入库，5 已终止；空为全部）
        /// </summary>
        public PagingBase GetBranchDIInfo(PagingBase pageModel, Dictionary<string, string> conditions)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            string branch = Value(conditions, "branch_no");
            // real_qty sums detail rows and counts NULL as 0. A NULL order_status is treated as
            // '0', and any status other than '0' or '5' shows as received. di_sheet_no takes the
            // smallest DI sheet whose voucher_no points back to this sheet. Left joins keep sheets
            // whose branches are missing from t_bd_branch_info, with null names.
            string sql = "select m.sheet_no, m.branch_no as out_branch_no, o.branch_name as out_branch_name, m.d_branch_no, d.branch_name as d_branch_name, " +
                "m.oper_date, m.work_date, (select sum(isnull(t.real_qty, 0)) from t_im_sheet_detail t where t.sheet_no = m.sheet_no) as real_qty, m.sheet_amt, " +
                "isnull(m.order_status, '0') as order_status, " +
                "case isnull(m.order_status, '0') when '0' then '未入库' when '5' then '已终止' else '已入库' end as status_name, " +
                "(select min(n.sheet_no) from t_im_sheet_master n where n.trans_no = 'DI' and n.voucher_no = m.sheet_no) as di_sheet_no, m.memo " +
                "from t_im_sheet_master m left join t_bd_branch_info o on o.branch_no = m.branch_no left join t_bd_branch_info d on d.branch_no = m.d_branch_no " +
                "where m.trans_no = 'DO' and m.approve_flag = '1' and left(m.d_branch_no, 4) = @branch4";
            // Example: branch "000123" is compared as "0001"; a value of four characters or fewer
            // is used whole.
            parameters.Add(new SqlParameter("@branch4", branch.Length > 4 ? branch.Substring(0, 4) : branch));
            string sheetNo = Value(conditions, "sheet_no");
            if (sheetNo != "")
            {
                sql += " and m.sheet_no like @sheet_no";
                parameters.Add(new SqlParameter("@sheet_no", "%" + sheetNo + "%"));
            }
            string outBranch = Value(conditions, "outBranch_no");
            if (outBranch != "")
            {
                sql += " and m.branch_no like @out_branch";
                parameters.Add(new SqlParameter("@out_branch", outBranch + "%"));
            }
            string status = Value(conditions, "orderStatus");
            if (status != "")
            {
                // The filter uses the same isnull as the select list, so orderStatus "0" also
                // finds sheets whose status is NULL.
                sql += " and isnull(m.order_status, '0') = @order_status";
                parameters.Add(new SqlParameter("@order_status", status));
            }
            // sheet_no breaks ties between sheets with the same oper_date, so the page boundaries
            // stay stable.
            return DbHelperSQL.QueryPaging(sql, "oper_date desc, sheet_no desc", pageModel, parameters.ToArray());
        }

        private static string Value(Dictionary<string, string> conditions, string key)
        {
            string value;
            // A null dictionary, a missing key and a null value all give "", which the caller
            // reads as no filter.
            return conditions != null && conditions.TryGetValue(key, out value) && value != null ? value.Trim() : "";
        }
    }
}
