using EVMETOR.ESHOP5.Application.Core;
using System;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 每天汇总分析（按商品）的一行
    /// </summary>
    public class RptDaysumAnalysisDTO
    {
        public DateTime? oper_date { get; set; }
        public string item_no { get; set; }
        public string item_name { get; set; }
        public string item_subno { get; set; }
        public string unit_no { get; set; }
        public string item_size { get; set; }
        public decimal? sale_qty { get; set; }
        public decimal? sale_amt { get; set; }
        public decimal? profit_amt { get; set; }
    }

    /// <summary>
    /// 每天汇总分析（按商品）
    /// </summary>
    public class RptDaysumAnalysisGroupByItemAppService : BaseReportAppService<RptDaysumAnalysisDTO>
    {
        /// <summary>
        /// 报表 SQL：尚未编写。后续的报表查询任务在此返回 ReportSql（列名与 RptDaysumAnalysisDTO 的属性同名，条件值用参数）；
        /// 返回 null 时查询与导出都回答“该报表尚未提供查询”。
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            return null; // 报表 SQL 待写
        }
    }
}
