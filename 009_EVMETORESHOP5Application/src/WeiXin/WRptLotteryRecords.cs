/*
 * Builds the SQL for the lottery-record report: one row per draw from t_wx_lottery_flow, with the
 * member name joined from t_rm_vip_info. GetReportSql starts from the date filter on r.oper_date.
 * It adds member and activity conditions through AddLotteryFilters, then an optional win flag. It
 * then passes the query and its default ordering to the shared filter's ToReport.
 */
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Application.Rpt;
using System;

namespace EVMETOR.ESHOP5.Application.WeiXin
{
    /// <summary>
    /// 微信抽奖记录的一行：会员的一次抽奖
    /// </summary>
    public class LRecordDTO
    {
        public string flow_no { get; set; }
        public string card_id { get; set; }
        public string vip_name { get; set; }
        public string draw_id { get; set; }
        public string is_win { get; set; }
        public string award_name { get; set; }
        public DateTime? oper_date { get; set; }
    }

    /// <summary>
    /// 微信抽奖记录：全部抽奖（t_wx_lottery_flow），中奖的带奖品名称，没中奖的奖品为“未中奖”。
    /// 条件：start_date、end_date（抽奖日期，必填），card_id 会员，draw_id 抽奖活动，is_win（1 中奖，0 未中奖）。
    /// 默认新的在前。活动编号 draw_id 以文本取出，合计行不合计它。
    /// </summary>
    public class WRptLotteryRecordsAppService : RptSalesReportAppService<LRecordDTO>
    {
        /// <summary>
        /// Text shown as the award for draws that did not win. It is spliced into the SQL as a
        /// literal, so it must not contain a single quote.
        /// </summary>
        public const string NoWin = "未中奖";

        protected override ReportSql GetReportSql(ReportArgs args)
        {
            SqlFilter f = DateFilter(args, "r.oper_date");
            AddLotteryFilters(f, args);
            string win = Text(args.SearchParas, "is_win");
            if (win != null)
            {
                // The win flag is passed through as given, with no parsing, so it is compared as
                // text.
                f.Add("r.is_win = @is_win", "@is_win", win);
            }
            // draw_id is cast to varchar so it comes back as text and the total row does not sum
            // it. award_name keeps the stored name only when is_win is '1'. For example, a row
            // with is_win '0' shows the NoWin text even if it has an award name stored.
            string sql = "SELECT r.flow_no, r.card_id, v.vip_name, CAST(r.draw_id AS varchar(20)) AS draw_id, r.is_win,"
                + " CASE WHEN r.is_win = '1' THEN r.award_name ELSE '" + NoWin + "' END AS award_name, r.oper_date"
                + " FROM t_wx_lottery_flow r"
                + " LEFT JOIN t_rm_vip_info v ON v.card_id = r.card_id"
                + " WHERE " + f;
            // The newest draws come first, and flow_no orders draws that share the same time.
            return f.ToReport(sql, "oper_date DESC, flow_no");
        }

        /// <summary>card_id 会员与 draw_id 抽奖活动（抽奖记录 r）</summary>
        private static void AddLotteryFilters(SqlFilter f, ReportArgs args)
        {
            string card = Text(args.SearchParas, "card_id");
            if (card != null)
            {
                f.Add("r.card_id = @card_id", "@card_id", card);
            }
            long lotteryId;
            string lottery = Text(args.SearchParas, "draw_id");
            if (lottery != null)
            {
                // A draw_id that does not parse as a long becomes -1, so the condition is kept
                // rather than dropped. For example, "abc" filters on r.draw_id = -1.
                f.Add("r.draw_id = @draw_id", "@draw_id", long.TryParse(lottery, out lotteryId) ? lotteryId : -1L);
            }
        }
    }
}
