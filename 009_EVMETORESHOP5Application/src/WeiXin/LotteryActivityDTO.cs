/*
 * Carries one lottery activity for GetLotteryActivities in the lottery query service, which
 * returns them ordered by start time, newest first.
 */
using System;

namespace EVMETOR.ESHOP5.Application.WeiXin
{
    /// <summary>
    /// 抽奖活动（t_wx_lottery_draw_info 的一行）
    /// </summary>
    public class LotteryActivityDTO
    {
        public long id { get; set; }
        public string shopid { get; set; }
        public string award_name { get; set; }
        public DateTime starttime { get; set; }
        public DateTime endtime { get; set; }
    }
}
