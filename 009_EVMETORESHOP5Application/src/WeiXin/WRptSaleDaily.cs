using EVMETOR.ESHOP5.Application.Core;
using System;

namespace EVMETOR.ESHOP5.Application.WeiXin
{
    /// <summary>
    /// 微信销售日报的一行
    /// </summary>
    public class WRptSaleDailyDTO
    {
        public string branch_no { get; set; }
        public string branch_name { get; set; }
        public DateTime? oper_date { get; set; }
        public decimal? sale_qty { get; set; }
        public decimal? sale_amt { get; set; }
    }

    /// <summary>
    /// 微信销售日报
    /// </summary>
    public class WRptSaleDailyAppService : BaseReportAppService<WRptSaleDailyDTO>
    {
        /// <summary>
        /// 报表 SQL：尚未编写。后续的报表查询任务在此返回 ReportSql（列名与 WRptSaleDailyDTO 的属性同名，条件值用参数）；
        /// 返回 null 时查询与导出都回答“该报表尚未提供查询”。
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            return null; // 报表 SQL 待写
        }
    }
}
