using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using System;
using System.Collections.Generic;
using System.Data.Entity;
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
        public string award_name { get; set; }
        public DateTime? win_date { get; set; }
        public string cash_flag { get; set; }
        public DateTime? cash_date { get; set; }
    }

    /// <summary>
    /// 微信中奖记录
    /// </summary>
    public class WRptLotteryQueryAppService : BaseReportAppService<LWinningRecordDTO>
    {
        /// <summary>
        /// 报表 SQL：尚未编写。后续的报表查询任务在此返回 ReportSql（列名与 LWinningRecordDTO 的属性同名，条件值用参数）；
        /// 返回 null 时查询与导出都回答“该报表尚未提供查询”。
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            return null; // 报表 SQL 待写
        }

        /// <summary>
        /// 兑奖：尚未提供，回答失败
        /// </summary>
        public OperateResult CashPrize(List<LWinningRecordDTO> cashList)
        {
            return OperateResult.Fail("兑奖尚未提供");
        }

        /// <summary>
        /// 抽奖活动（t_wx_lottery_draw_info），新开始的在前
        /// </summary>
        public List<LotteryActivityDTO> GetLotteryActivities()
        {
            using (var rep = new EvmetorRepository())
            {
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
    }
}
