/*
 * Lists sales recorded in t_wx_lottery_draw_info_temp, with member names from t_rm_vip_info.
 * DateFilter supplies the date condition and throws when CheckFilter rejects the parameters. The
 * optional card_id and flow_no add exact-match conditions, and ToReport sorts by oper_date, newest
 * first, then by flow_no.
 */
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Application.Rpt;
using System;

namespace EVMETOR.ESHOP5.Application.WeiXin
{
    /// <summary>
    /// 微信抽奖损失查询的一行：一笔够抽奖条件却没有抽奖的会员销售
    /// </summary>
    public class LotteryLossDTO
    {
        public string flow_no { get; set; }
        public string card_id { get; set; }
        public string vip_name { get; set; }
        public decimal? sale_amount { get; set; }
        public DateTime? oper_date { get; set; }
    }

    /// <summary>
    /// 微信抽奖损失查询：POS 上传的没有抽奖的销售（t_wx_lottery_draw_info_temp，UploadService.UpdateLotteryLoss），
    /// 带会员姓名。条件：start_date、end_date（销售日期，必填），card_id 会员，flow_no 销售单号。默认新的在前。
    /// </summary>
    public class WRptLotteryLossQueryAppService : RptSalesReportAppService<LotteryLossDTO>
    {
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            SqlFilter f = DateFilter(args, "l.oper_date");
            string card = Text(args.SearchParas, "card_id");
            if (card != null)
            {
                f.Add("l.card_id = @card_id", "@card_id", card);
            }
            string flowNo = Text(args.SearchParas, "flow_no");
            if (flowNo != null)
            {
                f.Add("l.flow_no = @flow_no", "@flow_no", flowNo);
            }
            // The LEFT JOIN keeps sales whose card has no member record, leaving vip_name null.
            string sql = "SELECT l.flow_no, l.card_id, v.vip_name, l.sale_amount, l.oper_date"
                + " FROM t_wx_lottery_draw_info_temp l"
                + " LEFT JOIN t_rm_vip_info v ON v.card_id = l.card_id"
                + " WHERE " + f;
            return f.ToReport(sql, "oper_date DESC, flow_no");
        }
    }
}
