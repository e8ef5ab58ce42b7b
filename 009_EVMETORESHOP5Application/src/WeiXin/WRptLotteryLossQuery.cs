using EVMETOR.ESHOP5.Application.Core;
using System;

namespace EVMETOR.ESHOP5.Application.WeiXin
{
    /// <summary>
    /// 微信抽奖损失查询的一行
    /// </summary>
    public class LotteryLossDTO
    {
        public string flow_no { get; set; }
        public string card_id { get; set; }
        public decimal? sale_amount { get; set; }
        public DateTime? oper_date { get; set; }
    }

    /// <summary>
    /// 微信抽奖损失查询
    /// </summary>
    public class WRptLotteryLossQueryAppService : BaseReportAppService<LotteryLossDTO>
    {
        /// <summary>
        /// 报表 SQL：尚未编写。后续的报表查询任务在此返回 ReportSql（列名与 LotteryLossDTO 的属性同名，条件值用参数）；
        /// 返回 null 时查询与导出都回答“该报表尚未提供查询”。
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            return null; // 报表 SQL 待写
        }
    }
}
