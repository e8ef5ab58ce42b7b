/*
 * Reads and maintains points-redeemable gifts in t_rm_vip_good with parameterised SQL through
 * DbHelperSQL. The back-office path lists gift periods, deletes them, checks a new period for
 * overlap and inserts or updates it. Rows are keyed by item, branch and start date, and dates are
 * cut to whole days so period bounds compare inclusively by day. The counter path lists gifts a
 * member can redeem today with their points and raises a row's sold_qty by its flow_no. Item,
 * branch and barcode keys are trimmed, and null counts as empty, before they reach SQL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EVMETOR.Common;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 积分礼品（t_rm_vip_good）：一种礼品商品在一个门店（或 ALL 所有门店）的一段有效期内可兑 vg_num 件，每件需 vg_vip_num 积分；
    /// 每行有编号 flow_no，已兑数量记在 sold_qty
    /// </summary>
    public class RMVipGoodDAL
    {
        /// <summary>
        /// Left joins keep a gift row even when its item or branch record is missing; those names
        /// then come back null. The 'ALL' branch gets a fixed label because it has no branch row.
        /// The text ends in a space so callers can append a where clause directly.
        /// </summary>
        private const string ListSql = "select g.item_no, i.item_subno, i.item_name, g.vg_vip_num, g.vg_num, g.branch_no, " +
            "case when g.branch_no = 'ALL' then '所有门店' else b.branch_name end as branch_name, g.vg_bdate, g.vg_edate, g.branch_flag " +
            "from t_rm_vip_good g left join t_bd_item_info i on i.item_no = g.item_no left join t_bd_branch_info b on b.branch_no = g.branch_no ";

        /// <summary>
        /// 礼品列表：总部（业务类型 0）看全部，门店看 ALL 与本门店的礼品
        /// </summary>
        public PagingBase GetGoodsList(PagingBase paging, string loginBranchNo, string tradeType)
        {
            string sql = ListSql;
            // Any trade type other than "0", including null, is treated as a store and is limited
            // to shared 'ALL' gifts plus its own.
            if (tradeType != "0")
            {
                sql += "where g.branch_no in ('ALL', @branch_no)";
            }
            // The @branch_no parameter is always passed, even when the head-office SQL does not
            // use it. Paging sorts by item, then branch, then start date.
            return DbHelperSQL.QueryPaging(sql, "item_no, branch_no, vg_bdate", paging, new SqlParameter("@branch_no", (loginBranchNo ?? "").Trim()));
        }

        /// <summary>
        /// 一种礼品在一个门店的记录，最近开始的在前
        /// </summary>
        public DataTable GetGoodsList(string itemNo, string branchNo)
        {
            // Sorting by start date descending puts the newest period first. That is the row
            // UpdateVipGoods changes, since it targets max(vg_bdate).
            return DbHelperSQL.Query(ListSql + "where g.item_no = @item_no and g.branch_no = @branch_no order by g.vg_bdate desc",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()), new SqlParameter("@branch_no", (branchNo ?? "").Trim()));
        }

        /// <summary>
        /// 删除礼品：开始、结束日期为空时删除该礼品在该门店的全部记录
        /// </summary>
        public int DelVipGoods(string itemNo, string branchNo, string bdate, string edate)
        {
            List<SqlParameter> parameters = new List<SqlParameter>
            {
                new SqlParameter("@item_no", (itemNo ?? "").Trim()), new SqlParameter("@branch_no", (branchNo ?? "").Trim())
            };
            string sql = "delete from t_rm_vip_good where item_no = @item_no and branch_no = @branch_no";
            DateTime date;
            // A date string that fails to parse drops its filter instead of failing. Empty bdate
            // with "2024-03-31" as edate deletes every period of the item in that branch ending on
            // that day.
            if (DateTime.TryParse(bdate, out date))
            {
                sql += " and vg_bdate = @vg_bdate";
                parameters.Add(new SqlParameter("@vg_bdate", date.Date));
            }
            if (DateTime.TryParse(edate, out date))
            {
                sql += " and vg_edate = @vg_edate";
                parameters.Add(new SqlParameter("@vg_edate", date.Date));
            }
            return DbHelperSQL.ExecuteSql(sql, parameters.ToArray());
        }

        /// <summary>
        /// 该礼品在该门店是否已有与 bdate～edate 重叠的有效期
        /// </summary>
        public bool ExistsDate(string itemNo, string branchNo, DateTime bdate, DateTime edate)
        {
            // Inclusive overlap test. An existing period 1–10 and a new one 10–20 count as
            // overlapping because 1 <= 20 and 10 >= 10. A new 11–20 does not overlap. A null count
            // from GetSingle gives TryInt's result, which is compared against 0.
            return DbHelperSQL.GetSingle("select count(1) from t_rm_vip_good where item_no = @item_no and branch_no = @branch_no " +
                "and vg_bdate <= @vg_edate and vg_edate >= @vg_bdate",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()), new SqlParameter("@branch_no", (branchNo ?? "").Trim()),
                new SqlParameter("@vg_bdate", bdate.Date), new SqlParameter("@vg_edate", edate.Date)).TryInt() > 0;
        }

        /// <summary>
        /// flow_no and sold_qty are not given here, so their values come from the table. oper_date
        /// takes the database server's clock.
        /// </summary>
        public int InsertVipGoods(t_rm_vip_good model)
        {
            return DbHelperSQL.ExecuteSql("insert into t_rm_vip_good (item_no, branch_no, vg_num, vg_vip_num, vg_bdate, vg_edate, branch_flag, oper_date) " +
                "values (@item_no, @branch_no, @vg_num, @vg_vip_num, @vg_bdate, @vg_edate, @branch_flag, getdate())", Parameters(model));
        }

        /// <summary>
        /// 修改礼品：改的是该礼品在该门店最近开始的一条（修改窗口显示的那条）
        /// </summary>
        public int UpdateVipGoods(t_rm_vip_good model)
        {
            // The subquery picks the latest start date for the item and branch. If no row exists,
            // nothing is updated and 0 is returned. The model's vg_bdate replaces that start date,
            // so the period may move.
            return DbHelperSQL.ExecuteSql("update t_rm_vip_good set vg_num = @vg_num, vg_vip_num = @vg_vip_num, vg_bdate = @vg_bdate, vg_edate = @vg_edate, " +
                "branch_flag = @branch_flag, oper_date = getdate() where item_no = @item_no and branch_no = @branch_no " +
                "and vg_bdate = (select max(vg_bdate) from t_rm_vip_good where item_no = @item_no and branch_no = @branch_no)", Parameters(model));
        }

        /// <summary>
        /// Shared by insert and update so both write identical key trimming and day-truncated
        /// dates. branch_flag is not trimmed.
        /// </summary>
        private static SqlParameter[] Parameters(t_rm_vip_good model)
        {
            return new[]
            {
                new SqlParameter("@item_no", (model.item_no ?? "").Trim()), new SqlParameter("@branch_no", (model.branch_no ?? "").Trim()),
                new SqlParameter("@vg_num", model.vg_num), new SqlParameter("@vg_vip_num", model.vg_vip_num),
                new SqlParameter("@vg_bdate", model.vg_bdate.Date), new SqlParameter("@vg_edate", model.vg_edate.Date),
                new SqlParameter("@branch_flag", model.branch_flag ?? "")
            };
        }

        /// <summary>
        /// 当前可兑换的礼品：今天在有效期内、适用于登录门店（或 ALL）、所需积分不超过会员当前积分；
        /// 列 item_no、item_name、item_barcode（空）、vg_num、vg_vip_num、branch_no、stock_type、produce_date、valid_date，
        /// 礼品行编号 flow_no 与已兑数量 sold_qty
        /// </summary>
        public DataTable GetScoreGoods(string branchNo, decimal nowScore, bool weightVersion)
        {
            // In the weight version, stock_type carries the item's measure_flag, with null turned
            // into empty. Otherwise it is an empty string, like the barcode and date columns the
            // caller fills in later.
            string stockType = weightVersion ? "isnull(i.measure_flag, '')" : "''";
            // The inner join drops gifts whose item record is missing. The cheapest gifts in
            // points are listed first. A gift of exactly nowScore points qualifies.
            return DbHelperSQL.Query("select g.item_no, i.item_name, '' as item_barcode, g.vg_num, g.vg_vip_num, g.branch_no, " + stockType + " as stock_type, " +
                "'' as produce_date, '' as valid_date, g.flow_no, g.sold_qty from t_rm_vip_good g inner join t_bd_item_info i on i.item_no = g.item_no " +
                "where g.branch_no in ('ALL', @branch_no) and g.vg_bdate <= @today and g.vg_edate >= @today and g.vg_vip_num <= @now_score " +
                "order by g.vg_vip_num, g.item_no",
                new SqlParameter("@branch_no", (branchNo ?? "").Trim()), new SqlParameter("@today", DateTime.Today), new SqlParameter("@now_score", nowScore));
        }

        /// <summary>
        /// 编号为 flowNo 的礼品行已兑数量加 qty，返回影响的行数
        /// </summary>
        public int AddSoldQty(decimal flowNo, decimal qty)
        {
            // A null sold_qty is counted as 0 before adding. An unknown flowNo updates nothing and
            // returns 0.
            return DbHelperSQL.ExecuteSql("update t_rm_vip_good set sold_qty = isnull(sold_qty, 0) + @qty where flow_no = @flow_no",
                new SqlParameter("@qty", qty), new SqlParameter("@flow_no", flowNo));
        }

        /// <summary>
        /// 机构（仓库）中商品一个批次条码的库存、生产日期与效期（t_im_barcode_stock）
        /// </summary>
        public DataTable GetBatchItem(string branchNo, string itemNo, string itemBarcode)
        {
            // Matches one branch, item and batch barcode exactly. The caller gets an empty table
            // when that batch has no stock row.
            return DbHelperSQL.Query("select item_barcode, produce_date, valid_date, stock_qty from t_im_barcode_stock " +
                "where branch_no = @branch_no and item_no = @item_no and item_barcode = @item_barcode",
                new SqlParameter("@branch_no", (branchNo ?? "").Trim()), new SqlParameter("@item_no", (itemNo ?? "").Trim()),
                new SqlParameter("@item_barcode", (itemBarcode ?? "").Trim()));
        }
    }
}
