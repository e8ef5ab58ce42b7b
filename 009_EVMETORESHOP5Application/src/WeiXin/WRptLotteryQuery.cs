/*
 * Lists winning lottery draws and marks them as redeemed. GetReportSql restricts t_wx_lottery_flow
 * to is_win '1' within the date range, plus optional member, activity and redemption filters.
 * CashPrize updates the chosen records in one transaction and rolls everything back at the first
 * record that does not update exactly one row. It then reads that record's state to explain the
 * refusal. GetLotteryActivities supplies the activity list, and CurrentOperId supplies the
 * operator recorded on redemption.
 */
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Application.Rpt;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using EVMETOR.ESHOP5.PublicComponent;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;

namespace EVMETOR.ESHOP5.Application.WeiXin
{
    /// <summary>
    /// 微信中奖记录的一行
    /// </summary>
    public class LWinningRecordDTO
    {
        public decimal? flow_id { get; set; }
        public string card_id { get; set; }
        public string vip_name { get; set; }
        public string draw_id { get; set; }
        public string award_name { get; set; }
        public DateTime? win_date { get; set; }
        public string is_cashed { get; set; }
        public DateTime? cashed_date { get; set; }
        public string cashed_oper_id { get; set; }
    }

    /// <summary>
    /// 微信中奖记录：中奖的抽奖（t_wx_lottery_flow 中 is_win 为 1），兑奖（CashPrize）后 is_cashed 为 1。
    /// 条件：start_date、end_date（中奖日期，必填），card_id 会员，draw_id 抽奖活动，is_cashed（1 已兑奖，0 未兑奖）。
    /// 默认新的在前。编号 flow_id、draw_id 以文本取出，合计行不合计它们。
    /// </summary>
    public class WRptLotteryQueryAppService : RptSalesReportAppService<LWinningRecordDTO>
    {
        /// <summary>
        /// These are the failure messages CashPrize returns for an empty list and for an entry
        /// without flow_id.
        /// </summary>
        public const string NothingToCash = "请选择要兑奖的中奖记录";
        public const string FlowIdMissing = "兑奖的中奖记录缺少 flow_id";

        protected override ReportSql GetReportSql(ReportArgs args)
        {
            SqlFilter f = DateFilter(args, "r.oper_date");
            // A fixed condition with no parameter, so non-winning draws never appear in this list.
            f.Add("r.is_win = '1'", null, null);
            string card = Text(args.SearchParas, "card_id");
            if (card != null)
            {
                f.Add("r.card_id = @card_id", "@card_id", card);
            }
            string lottery = Text(args.SearchParas, "draw_id");
            if (lottery != null)
            {
                long lotteryId;
                // A draw_id that is not a number still adds a condition instead of being dropped.
                // For example, abc is compared as -1.
                f.Add("r.draw_id = @draw_id", "@draw_id", long.TryParse(lottery, out lotteryId) ? lotteryId : -1L);
            }
            string cash = Text(args.SearchParas, "is_cashed");
            if (cash != null)
            {
                // Compared as given. CashPrize writes '1' to this column.
                f.Add("r.is_cashed = @is_cashed", "@is_cashed", cash);
            }
            string sql = "SELECT CAST(r.flow_id AS varchar(20)) AS flow_id, r.card_id, v.vip_name, CAST(r.draw_id AS varchar(20)) AS draw_id, r.award_name, r.oper_date AS win_date,"
                + " r.is_cashed, r.cashed_date, r.cashed_oper_id"
                + " FROM t_wx_lottery_flow r"
                + " LEFT JOIN t_rm_vip_info v ON v.card_id = r.card_id"
                + " WHERE " + f;
            return f.ToReport(sql, "win_date DESC, flow_id");
        }

        /// <summary>
        /// 兑奖：cashList 中每条中奖记录（按 flow_id）记为已兑奖（is_cashed 1、兑奖时间、兑奖操作员）。
        /// 全部兑奖或全部不兑：有一条不存在、没中奖或已兑奖时都不兑，回答失败并说明是哪一条。
        /// </summary>
        public OperateResult CashPrize(List<LWinningRecordDTO> cashList)
        {
            // Both checks run before any database work, so a bad list changes nothing.
            if (cashList == null || cashList.Count == 0)
            {
                return OperateResult.Fail(NothingToCash);
            }
            if (cashList.Any(c => c == null || !c.flow_id.HasValue))
            {
                return OperateResult.Fail(FlowIdMissing);
            }
            // Duplicates are removed first. A repeated flow_id would hit its own row, already set
            // to '1' in this transaction, update 0 rows and roll back the whole batch. The success
            // count is the number of distinct ids.
            List<decimal> ids = cashList.Select(c => c.flow_id.Value).Distinct().ToList();
            // One operator and one timestamp are used for every row in the batch. A null operator
            // is stored as DBNull.
            string operId = CurrentOperId();
            DateTime now = DateTime.Now;

            using (var rep = new EvmetorRepository())
            {
                // A value of -1 means no record was refused. Any other value is the flow_id that
                // stopped the batch.
                decimal refused = -1;
                using (DbContextTransaction tran = rep.Database.BeginTransaction())
                {
                    foreach (decimal id in ids)
                    {
                        // The WHERE re-checks is_win and is_cashed, so a record that was not won
                        // or was already redeemed updates 0 rows instead of being overwritten.
                        int n = rep.Database.ExecuteSqlCommand(
                            "UPDATE t_wx_lottery_flow SET is_cashed = '1', cashed_date = @cashed_date, cashed_oper_id = @cashed_oper_id"
                            + " WHERE flow_id = @flow_id AND is_win = '1' AND is_cashed <> '1'",
                            new SqlParameter("@cashed_date", now),
                            new SqlParameter("@cashed_oper_id", (object)operId ?? DBNull.Value),
                            new SqlParameter("@flow_id", id));
                        // Any count other than one stops the loop at that id. Example: with ids 5
                        // and 7 and 7 already redeemed, 5 updates, 7 returns 0, refused becomes 7,
                        // and the rollback below undoes 5.
                        if (n != 1)
                        {
                            refused = id;
                            break;
                        }
                    }
                    if (refused < 0)
                    {
                        tran.Commit();
                        return OperateResult.Ok(string.Format("已兑奖 {0} 条", ids.Count));
                    }
                    // The rollback happens before the state query, so the query reads the record
                    // without this batch's changes.
                    tran.Rollback();
                }

                // Classifies the refused record: no row gives null, not won gives N, already
                // redeemed gives C, and still redeemable gives Y.
                string state = rep.Database.SqlQuery<string>(
                    "SELECT CASE WHEN r.is_win <> '1' THEN 'N' WHEN r.is_cashed = '1' THEN 'C' ELSE 'Y' END"
                    + " FROM t_wx_lottery_flow r WHERE r.flow_id = @flow_id",
                    new SqlParameter("@flow_id", refused)).FirstOrDefault();
                switch (state)
                {
                    case null:
                        return OperateResult.Fail(string.Format("中奖记录[{0}]不存在", refused));
                    case "N":
                        return OperateResult.Fail(string.Format("抽奖记录[{0}]没有中奖，不能兑奖", refused));
                    case "C":
                        return OperateResult.Fail(string.Format("中奖记录[{0}]已兑奖", refused));
                    // Reached with Y: the record looked redeemable but its update did not affect
                    // exactly one row, so the message suggests a retry.
                    default:
                        return OperateResult.Fail(string.Format("中奖记录[{0}]兑奖失败，请重试", refused));
                }
            }
        }

        /// <summary>
        /// 抽奖活动（t_wx_lottery_draw_info），新开始的在前
        /// </summary>
        public List<LotteryActivityDTO> GetLotteryActivities()
        {
            using (var rep = new EvmetorRepository())
            {
                // AsNoTracking reads without change tracking, since the entities are only
                // projected into DTOs.
                return rep.t_wx_lottery_draw_info.AsNoTracking().OrderByDescending(a => a.starttime)
                    .Select(a => new LotteryActivityDTO
                    {
                        id = a.id,
                        shopid = a.shopid,
                        award_name = a.award_name,
                        starttime = a.starttime,
                        endtime = a.endtime
                    }).ToList();
            }
        }

        /// <summary>当前操作员（会话或操作员 cookie）；取不到时为 null</summary>
        private static string CurrentOperId()
        {
            // Any exception while reading the global context yields null, so redemption still
            // proceeds and records no operator.
            try
            {
                GlobalVar gvar = GlobalContext.Gvar;
                return gvar == null ? null : gvar.OperId;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
