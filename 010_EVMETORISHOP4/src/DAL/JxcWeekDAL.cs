/*
 * Recomputes a branch's daily stock summaries from the stock movement flow and the front-end sales
 * flow, and keeps a one-row-per-branch log of branches whose recomputation failed. RebuildDaySum
 * loads the opening figures, flows and sales for the date range, and Day groups them into one
 * JxcDay per item and date. It then walks each item's days in date order, so each day's Close
 * starts from the previous day's closing quantity, amount and cost price. The inserts go after one
 * delete into a single ExecuteSqlTran batch, while the log methods read, replace and delete rows
 * of t_da_jxc_rerun_log.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 进销存重算：按库存流水（t_im_flow）与前台销售流水（t_rm_saleflow）重建机构的进销存日汇总（t_da_jxc_daysum），
    /// 重算失败的机构记在 t_da_jxc_rerun_log
    /// </summary>
    public class JxcWeekDAL
    {
        /// <summary>
        /// 可重算的机构（列 branch_no、branch_name）：总部（0000）登录为全部机构，否则为登录机构及以它为总部的连锁机构
        /// </summary>
        public DataTable GetBranchListJxc(string loginBranchNo)
        {
            string login = (loginBranchNo ?? "").Trim();
            // Only the trimmed code 0000 sees every branch. Other logins get their own branch plus
            // the branches whose branch_header is that code.
            if (login == "0000")
            {
                return DbHelperSQL.Query("select branch_no, branch_name from t_bd_branch_info order by branch_no");
            }
            return DbHelperSQL.Query("select branch_no, branch_name from t_bd_branch_info where branch_no = @branch_no or branch_header = @branch_no order by branch_no",
                new SqlParameter("@branch_no", login));
        }

        /// <summary>
        /// 重算失败的记录（列 branch_no、memo、oper_date）：branchNos 为带引号、逗号分隔的机构列表，null 为全部机构
        /// </summary>
        public DataTable GetLosLog(string branchNos)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            string sql = "select branch_no, memo, oper_date from t_da_jxc_rerun_log";
            if (branchNos != null)
            {
                // When Parse yields null, the list holds one empty code, so the generated in-list
                // still has an entry.
                List<string> branches = DALCodeList.Parse(branchNos) ?? new List<string> { "" };
                sql += " where branch_no in (" + DALCodeList.InList(branches, "branch_no", parameters) + ")";
            }
            return DbHelperSQL.Query(sql + " order by branch_no", parameters.ToArray());
        }

        /// <summary>
        /// 记下机构重算失败的原因（每机构一行，后一次覆盖前一次）
        /// </summary>
        public void SetLosLog(string branchNo, string memo)
        {
            // Delete and insert go in one batch, so a branch keeps a single log row stamped with
            // the server's getdate(). A null memo is stored as an empty string.
            DbHelperSQL.ExecuteSqlTran(new List<KeyValuePair<string, SqlParameter[]>> {
                new KeyValuePair<string, SqlParameter[]>("delete from t_da_jxc_rerun_log where branch_no = @branch_no",
                    new[] { new SqlParameter("@branch_no", branchNo) }),
                new KeyValuePair<string, SqlParameter[]>("insert into t_da_jxc_rerun_log (branch_no, memo, oper_date) values (@branch_no, @memo, getdate())",
                    new[] { new SqlParameter("@branch_no", branchNo), new SqlParameter("@memo", memo ?? "") })
            });
        }

        /// <summary>
        /// 清除机构的重算失败记录
        /// </summary>
        public void ClearLosLog(string branchNo)
        {
            DbHelperSQL.ExecuteSql("delete from t_da_jxc_rerun_log where branch_no = @branch_no", new SqlParameter("@branch_no", branchNo));
        }

        /// <summary>
        /// 重建机构 branchNo 自 beginDate 至 endDate（含）的日汇总：删去这些天原有的行，再按每天每个商品的流水写入新行
        /// （见 JxcDay；前台销售只取 t_rm_saleflow，库存流水中 trans_no 为 POS 的行不计）；
        /// 期初取 beginDate 以前该商品最后一天的期末。在一个事务中；返回写入的行数，没有流水也没有原有行时为 -1
        /// </summary>
        public int RebuildDaySum(string branchNo, DateTime beginDate, DateTime endDate)
        {
            // As in the month-end code, end_date is the day after endDate and is compared with <,
            // so the whole of endDate is covered.
            SqlParameter[] range = {
                new SqlParameter("@branch_no", branchNo),
                new SqlParameter("@begin_date", beginDate.Date),
                new SqlParameter("@end_date", endDate.Date.AddDays(1))
            };
            DataTable opening = DbHelperSQL.Query("select d.item_no, d.cost_price, d.end_qty, d.end_amt from t_da_jxc_daysum d " +
                "inner join (select item_no, max(oper_date) as last_date from t_da_jxc_daysum where branch_no = @branch_no and oper_date < @begin_date " +
                "group by item_no) x on x.item_no = d.item_no and x.last_date = d.oper_date where d.branch_no = @branch_no", Copy(range));
            // POS rows are left out here because front-end sales are taken from t_rm_saleflow.
            // Ordering by oper_date and flow_id decides which flow's cost becomes a day's
            // FlowCost.
            DataTable flows = DbHelperSQL.Query("select item_no, oper_date, trans_no, db_no, real_qty, price, cost_price, sheet_amt from t_im_flow " +
                "where branch_no = @branch_no and oper_date >= @begin_date and oper_date < @end_date and isnull(trans_no, '') <> 'POS' " +
                "order by oper_date, flow_id", Copy(range));
            DataTable sales = DbHelperSQL.Query("select item_no, oper_date, sell_way, sale_qnty, sale_money, cost_price from t_rm_saleflow " +
                "where branch_no = @branch_no and oper_date >= @begin_date and oper_date < @end_date order by oper_date, flow_no, flow_id", Copy(range));
            // Existing rows are counted from beginDate onward, the same range the delete below
            // removes.
            object old = DbHelperSQL.GetSingle("select count(1) from t_da_jxc_daysum where branch_no = @branch_no and oper_date >= @begin_date", Copy(range));
            // -1 tells the caller there was nothing to rebuild: no flows, no sales and no existing
            // rows to replace.
            if (flows.Rows.Count == 0 && sales.Rows.Count == 0 && (old == null || Convert.ToInt32(old) == 0))
            {
                return -1;
            }

            // 每个商品按日期排的当天汇总；期初为上一天的期末
            SortedDictionary<string, SortedDictionary<DateTime, JxcDay>> items = new SortedDictionary<string, SortedDictionary<DateTime, JxcDay>>(StringComparer.Ordinal);
            foreach (DataRow dr in flows.Rows)
            {
                JxcDay day = Day(items, dr);
                decimal qty = Dec(dr["real_qty"]);
                decimal price = Dec(dr["price"]);
                // A missing cost price falls back to the flow's price, and a missing sheet_amt to
                // qty times price, so 4 units at 2.5 give 10.
                decimal cost = dr["cost_price"] == DBNull.Value ? price : Dec(dr["cost_price"]);
                decimal sheetAmt = dr["sheet_amt"] == DBNull.Value ? qty * price : Dec(dr["sheet_amt"]);
                // Any db_no other than "-" counts as an inbound movement.
                bool isIn = dr["db_no"].ToString().Trim() != "-";
                day.AddFlow(dr["trans_no"].ToString().Trim().ToUpper(), isIn, qty, sheetAmt, cost);
            }
            foreach (DataRow dr in sales.Rows)
            {
                JxcDay day = Day(items, dr);
                // sell_way B rows are returns and subtract. A sale of 3 for 30 plus a B row of 1
                // for 10 leave RetailQty 2 and RetailAmt 20.
                decimal sign = dr["sell_way"].ToString().Trim() == "B" ? -1m : 1m;
                day.RetailQty += sign * Dec(dr["sale_qnty"]);
                day.RetailAmt += sign * Dec(dr["sale_money"]);
                // Sales supply a fallback cost only when no flow that day already set one, since
                // all flows are processed before sales.
                if (dr["cost_price"] != DBNull.Value && day.FlowCost == null)
                {
                    day.FlowCost = Dec(dr["cost_price"]);
                }
            }

            Dictionary<string, DataRow> openings = new Dictionary<string, DataRow>();
            foreach (DataRow dr in opening.Rows)
            {
                // Opening rows are only looked up per item below, so items found only here, with
                // no flows or sales in the range, get no new daily rows.
                openings[dr["item_no"].ToString()] = dr;
            }

            List<KeyValuePair<string, SqlParameter[]>> commands = new List<KeyValuePair<string, SqlParameter[]>>();
            // The delete is the first command of the batch handed to ExecuteSqlTran, ahead of
            // every insert.
            commands.Add(new KeyValuePair<string, SqlParameter[]>("delete from t_da_jxc_daysum where branch_no = @branch_no and oper_date >= @begin_date", Copy(range)));
            foreach (KeyValuePair<string, SortedDictionary<DateTime, JxcDay>> item in items)
            {
                DataRow open;
                decimal qty = 0m, amt = 0m, cost = 0m;
                // Items with no earlier daily row start from zero quantity, amount and cost price.
                if (openings.TryGetValue(item.Key, out open))
                {
                    qty = Dec(open["end_qty"]);
                    amt = Dec(open["end_amt"]);
                    cost = Dec(open["cost_price"]);
                }
                // Days are visited in date order, and each day's closing quantity, amount and cost
                // price become the opening of the next day that has activity. Days without
                // activity get no row.
                foreach (KeyValuePair<DateTime, JxcDay> day in item.Value)
                {
                    day.Value.Close(qty, amt, cost);
                    commands.Add(day.Value.Insert(branchNo, item.Key, day.Key));
                    qty = day.Value.EndQty;
                    amt = day.Value.EndAmt;
                    cost = day.Value.CostPrice;
                }
            }
            DbHelperSQL.ExecuteSqlTran(commands);
            // The count leaves out the single delete command, so it equals the number of inserted
            // rows.
            return commands.Count - 1;
        }

        /// <summary>
        /// Finds or creates the JxcDay for the row's trimmed item_no and its date with the time
        /// removed, so all movements of one calendar day share one accumulator.
        /// </summary>
        private static JxcDay Day(SortedDictionary<string, SortedDictionary<DateTime, JxcDay>> items, DataRow dr)
        {
            string itemNo = dr["item_no"].ToString().Trim();
            DateTime date = Convert.ToDateTime(dr["oper_date"]).Date;
            SortedDictionary<DateTime, JxcDay> days;
            if (!items.TryGetValue(itemNo, out days))
            {
                days = new SortedDictionary<DateTime, JxcDay>();
                items.Add(itemNo, days);
            }
            JxcDay day;
            if (!days.TryGetValue(date, out day))
            {
                day = new JxcDay();
                days.Add(date, day);
            }
            return day;
        }

        /// <summary>
        /// Gives each query its own SqlParameter objects, since one SqlParameter cannot sit in two
        /// commands' collections at once.
        /// </summary>
        private static SqlParameter[] Copy(SqlParameter[] parameters)
        {
            SqlParameter[] copy = new SqlParameter[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                copy[i] = new SqlParameter(parameters[i].ParameterName, parameters[i].Value);
            }
            return copy;
        }

        private static decimal Dec(object value)
        {
            // Null and DBNull are read as zero.
            return value == null || value == DBNull.Value ? 0m : Convert.ToDecimal(value);
        }

        /// <summary>
        /// 一个商品一天的进销存：采购（PI 收货、RO 退货，按进价）、配送入出（DI/DO）、调入调出（MI/MO）、批发（SO、SS、RI，
        /// 出库为销售、入库为退货，按售价）、其他入出（其余单据，含盘盈盘亏）与前台销售（t_rm_saleflow，退货记负）。
        /// 入库按成本（流水的成本价，没有时为单价）计入；当天成本价为移动加权平均（期初金额加入库金额除以期初数量加入库数量，
        /// 不为正时沿用上一天的成本价，都没有时取当天流水的成本价），出库与销售成本按它计算
        /// </summary>
        private class JxcDay
        {
            /// <summary>
            /// Movement totals are filled by AddFlow and the sales loop. Outbound distribution,
            /// transfer and other movements keep only quantities here, because Close costs their
            /// amounts later.
            /// </summary>
            public decimal PurchaseQty, PurchaseAmt, DistInQty, DistInAmt, DistOutQty, MoveInQty, MoveInAmt, MoveOutQty;
            public decimal OtherInQty, OtherInAmt, OtherOutQty, WholesaleQty, WholesaleAmt, RetailQty, RetailAmt;
            /// <summary>
            /// Holds the day's first nonzero flow cost, or a sales cost if no flow supplied one. It
            /// is used only when neither the weighted average nor the previous cost price is
            /// usable.
            /// </summary>
            public decimal? FlowCost;
            /// <summary>
            /// Computed by Close from the opening figures and the totals above, then written by
            /// Insert.
            /// </summary>
            public decimal InitQty, InitAmt, CostPrice, DistOutAmt, MoveOutAmt, OtherOutAmt, SaleCostAmt, EndQty, EndAmt;

            public void AddFlow(string transNo, bool isIn, decimal qty, decimal sheetAmt, decimal cost)
            {
                // sign is +1 for inbound and -1 for outbound, so inbound PI rows add to purchases
                // and outbound rows such as RO reduce them.
                decimal sign = isIn ? 1m : -1m;
                if (FlowCost == null && cost != 0m)
                {
                    FlowCost = cost;
                }
                switch (transNo)
                {
                    case "PI":
                    case "RO":
                        PurchaseQty += sign * qty;
                        PurchaseAmt += sign * sheetAmt;
                        break;
                    case "DI":
                    case "DO":
                        // Inbound distribution is valued at the flow's cost, not at its sheet
                        // amount.
                        if (isIn) { DistInQty += qty; DistInAmt += qty * cost; } else { DistOutQty += qty; }
                        break;
                    case "MI":
                    case "MO":
                        if (isIn) { MoveInQty += qty; MoveInAmt += qty * cost; } else { MoveOutQty += qty; }
                        break;
                    case "SO":
                    case "SS":
                    case "RI":
                        // Wholesale counts outbound rows as positive sales. An outbound SO of 5
                        // adds 5 and an inbound RI of 2 subtracts 2, leaving 3.
                        WholesaleQty -= sign * qty;
                        WholesaleAmt -= sign * sheetAmt;
                        break;
                    default:
                        // Any trans_no not listed above lands in the other in and out columns.
                        if (isIn) { OtherInQty += qty; OtherInAmt += qty * cost; } else { OtherOutQty += qty; }
                        break;
                }
            }

            /// <summary>
            /// 按期初（上一天的期末数量、金额与成本价）算出成本价、出库与销售成本、毛利和期末
            /// </summary>
            public void Close(decimal initQty, decimal initAmt, decimal lastCost)
            {
                InitQty = initQty;
                InitAmt = initAmt;
                // inQty and inAmt are the opening plus all inbound movements, which form the base
                // of the moving average.
                decimal inQty = initQty + PurchaseQty + DistInQty + MoveInQty + OtherInQty;
                decimal inAmt = initAmt + PurchaseAmt + DistInAmt + MoveInAmt + OtherInAmt;
                // Worked example: opening 10 units worth 50 plus a purchase of 10 for 70 give 120
                // / 20 = 6.0000. If inQty is not positive or inAmt is negative, the previous cost
                // is used; failing that FlowCost, then 0.
                CostPrice = Math.Round(inQty > 0m && inAmt >= 0m ? inAmt / inQty : (lastCost != 0m ? lastCost : (FlowCost ?? 0m)), 4);
                DistOutAmt = Math.Round(DistOutQty * CostPrice, 2);
                MoveOutAmt = Math.Round(MoveOutQty * CostPrice, 2);
                OtherOutAmt = Math.Round(OtherOutQty * CostPrice, 2);
                // Wholesale and retail quantities are costed together at the day's cost price, so
                // 5 retail units at 6.0000 give a sale cost of 30.00.
                SaleCostAmt = Math.Round((WholesaleQty + RetailQty) * CostPrice, 2);
                // Continuing the example, the closing quantity is 20 - 5 = 15 and the closing
                // amount is 120.00 - 30.00 = 90.00.
                EndQty = inQty - DistOutQty - MoveOutQty - OtherOutQty - WholesaleQty - RetailQty;
                EndAmt = Math.Round(inAmt, 2) - DistOutAmt - MoveOutAmt - OtherOutAmt - SaleCostAmt;
            }

            /// <summary>
            /// Inbound and sales amounts are rounded to two places only here, since Close has
            /// already rounded the outbound amounts. avg_profit_amt is wholesale plus retail
            /// revenue less sale cost, so 50.00 - 30.00 = 20.00.
            /// </summary>
            public KeyValuePair<string, SqlParameter[]> Insert(string branchNo, string itemNo, DateTime date)
            {
                return new KeyValuePair<string, SqlParameter[]>("insert into t_da_jxc_daysum (oper_date, item_no, branch_no, cost_price, init_qty, init_amt, " +
                    "purchase_qty, purchase_amt, dist_in_qty, dist_in_amt, dist_out_qty, dist_out_amt, move_in_qty, move_in_amt, move_out_qty, move_out_amt, " +
                    "other_in_qty, other_in_amt, other_out_qty, other_out_amt, wholesale_qty, wholesale_amt, retail_qty, retail_amt, sale_cost_amt, " +
                    "avg_profit_amt, end_qty, end_amt) values (@oper_date, @item_no, @branch_no, @cost_price, @init_qty, @init_amt, @purchase_qty, " +
                    "@purchase_amt, @dist_in_qty, @dist_in_amt, @dist_out_qty, @dist_out_amt, @move_in_qty, @move_in_amt, @move_out_qty, @move_out_amt, " +
                    "@other_in_qty, @other_in_amt, @other_out_qty, @other_out_amt, @wholesale_qty, @wholesale_amt, @retail_qty, @retail_amt, " +
                    "@sale_cost_amt, @avg_profit_amt, @end_qty, @end_amt)", new[] {
                        new SqlParameter("@oper_date", date),
                        new SqlParameter("@item_no", itemNo),
                        new SqlParameter("@branch_no", branchNo),
                        new SqlParameter("@cost_price", CostPrice),
                        new SqlParameter("@init_qty", InitQty),
                        new SqlParameter("@init_amt", InitAmt),
                        new SqlParameter("@purchase_qty", PurchaseQty),
                        new SqlParameter("@purchase_amt", Math.Round(PurchaseAmt, 2)),
                        new SqlParameter("@dist_in_qty", DistInQty),
                        new SqlParameter("@dist_in_amt", Math.Round(DistInAmt, 2)),
                        new SqlParameter("@dist_out_qty", DistOutQty),
                        new SqlParameter("@dist_out_amt", DistOutAmt),
                        new SqlParameter("@move_in_qty", MoveInQty),
                        new SqlParameter("@move_in_amt", Math.Round(MoveInAmt, 2)),
                        new SqlParameter("@move_out_qty", MoveOutQty),
                        new SqlParameter("@move_out_amt", MoveOutAmt),
                        new SqlParameter("@other_in_qty", OtherInQty),
                        new SqlParameter("@other_in_amt", Math.Round(OtherInAmt, 2)),
                        new SqlParameter("@other_out_qty", OtherOutQty),
                        new SqlParameter("@other_out_amt", OtherOutAmt),
                        new SqlParameter("@wholesale_qty", WholesaleQty),
                        new SqlParameter("@wholesale_amt", Math.Round(WholesaleAmt, 2)),
                        new SqlParameter("@retail_qty", RetailQty),
                        new SqlParameter("@retail_amt", Math.Round(RetailAmt, 2)),
                        new SqlParameter("@sale_cost_amt", SaleCostAmt),
                        new SqlParameter("@avg_profit_amt", Math.Round(WholesaleAmt + RetailAmt, 2) - SaleCostAmt),
                        new SqlParameter("@end_qty", EndQty),
                        new SqlParameter("@end_amt", EndAmt)
                    });
            }
        }
    }
}
