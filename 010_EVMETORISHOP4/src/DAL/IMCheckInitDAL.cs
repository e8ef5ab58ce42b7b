/*
 * Stores stocktake batches and the stock snapshot taken for them. Insert writes the batch row, and
 * InsertStockSnapshot copies a warehouse's current stock into t_im_check_bak under the same sheet
 * number. Delete removes only the batch row. Each method is a separate statement with no shared
 * transaction, so a caller that needs both tables to change together must order these calls
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 盘点批号（t_im_check_init）及申请时的库存快照（t_im_check_bak：批号、仓库、商品、库存数量、成本价）
    /// </summary>
    public class IMCheckInitDAL
    {
        /// <summary>
        /// 申请机构 branchFlag 未审核的盘点批号：sheet_no、oper_range、branch_no、check_cls、memo、oper_date，最近申请的在前
        /// </summary>
        public DataTable GetNotApproved(string branchFlag)
        {
            // A null approve_flag counts as '0', meaning not approved. Batches with the same
            // oper_date fall back to sheet_no, highest first.
            return DbHelperSQL.Query("select sheet_no, oper_range, branch_no, check_cls, memo, oper_date from t_im_check_init " +
                "where branch_flag = @branch_flag and isnull(approve_flag, '0') = '0' order by oper_date desc, sheet_no desc",
                new SqlParameter("@branch_flag", (branchFlag ?? "").Trim()));
        }

        /// <summary>
        /// 新增盘点批号，返回影响的行数
        /// </summary>
        public int Insert(t_im_check_init model)
        {
            // Null text fields become '', except approve_flag and com_flag, which default to "0".
            // sheet_no, the two dates and print_num are passed as they are.
            return DbHelperSQL.ExecuteSql("insert into t_im_check_init (sheet_no, oper_range, oper_id, oper_date, branch_flag, branch_no, check_cls, approve_flag, " +
                "start_time, com_flag, print_num, memo) values (@sheet_no, @oper_range, @oper_id, @oper_date, @branch_flag, @branch_no, @check_cls, @approve_flag, " +
                "@start_time, @com_flag, @print_num, @memo)",
                new SqlParameter("@sheet_no", model.sheet_no), new SqlParameter("@oper_range", model.oper_range ?? ""),
                new SqlParameter("@oper_id", model.oper_id ?? ""), new SqlParameter("@oper_date", model.oper_date),
                new SqlParameter("@branch_flag", model.branch_flag ?? ""), new SqlParameter("@branch_no", model.branch_no ?? ""),
                new SqlParameter("@check_cls", model.check_cls ?? ""), new SqlParameter("@approve_flag", model.approve_flag ?? "0"),
                new SqlParameter("@start_time", model.start_time), new SqlParameter("@com_flag", model.com_flag ?? "0"),
                new SqlParameter("@print_num", model.print_num), new SqlParameter("@memo", model.memo ?? ""));
        }

        /// <summary>
        /// 删除盘点批号（库存快照失败时撤回申请）
        /// </summary>
        public int Delete(string sheetNo)
        {
            // Only the batch row is removed; snapshot rows for the sheet in t_im_check_bak are
            // left in place.
            return DbHelperSQL.ExecuteSql("delete from t_im_check_init where sheet_no = @sheet_no", new SqlParameter("@sheet_no", sheetNo));
        }

        /// <summary>
        /// 记下批号 sheetNo 的库存快照：仓库 branchNo 中盘点范围内商品的库存与成本价（t_im_branch_stock），返回写入的行数。
        /// 范围：operRange 为 2 时类别编码以 codes 之一开头，为 3 时品牌为 codes 之一，其余（全场、单品）为仓库的全部商品
        /// </summary>
        public int InsertStockSnapshot(string sheetNo, string branchNo, string operRange, List<string> codes)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // Grouping by warehouse and item adds up stock_qty, with null as 0, and keeps the
            // highest cost_price. The inner join drops stock rows whose item is not in
            // t_bd_item_info.
            string sql = "insert into t_im_check_bak (sheet_no, branch_no, item_no, stock_qty, cost_price) " +
                "select @sheet_no, s.branch_no, s.item_no, sum(isnull(s.stock_qty, 0)), max(s.cost_price) from t_im_branch_stock s " +
                "inner join t_bd_item_info i on i.item_no = s.item_no where s.branch_no = @branch_no";
            parameters.Add(new SqlParameter("@sheet_no", sheetNo));
            parameters.Add(new SqlParameter("@branch_no", (branchNo ?? "").Trim()));
            // Only "2" and "3" narrow the range; any other value, null included, snapshots every
            // item in the warehouse.
            if (operRange == "2" || operRange == "3")
            {
                List<string> terms = new List<string>();
                foreach (string code in codes)
                {
                    // Each code gets its own parameter, named @code0, @code1 and so on, in list
                    // order.
                    string name = "@code" + terms.Count;
                    terms.Add(operRange == "2" ? "i.item_clsno like " + name : "i.item_brand = " + name);
                    // For categories the code becomes a prefix pattern, so "01" matches "01" and
                    // "0102". Brands must match exactly.
                    parameters.Add(new SqlParameter(name, operRange == "2" ? code + "%" : code));
                }
                // An empty code list adds "1 = 0", so nothing is written and 0 is returned instead
                // of falling through to all items.
                sql += terms.Count == 0 ? " and 1 = 0" : " and (" + string.Join(" or ", terms) + ")";
            }
            return DbHelperSQL.ExecuteSql(sql + " group by s.branch_no, s.item_no", parameters.ToArray());
        }
    }
}
