using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 滞销分析[小类]的一行
    /// </summary>
    public class RptSalelessnessAnalysisClassDTO
    {
        public string item_clsno { get; set; }
        public string item_clsname { get; set; }
        public decimal? stock_qty { get; set; }
        public decimal? sale_qty { get; set; }
    }

    /// <summary>
    /// 滞销分析[小类]
    /// </summary>
    public class RptSalelessnessAnalysisClassAppService : BaseReportAppService<RptSalelessnessAnalysisClassDTO>
    {
        /// <summary>
        /// 报表 SQL：尚未编写。后续的报表查询任务在此返回 ReportSql（列名与 RptSalelessnessAnalysisClassDTO 的属性同名，条件值用参数）；
        /// 返回 null 时查询与导出都回答“该报表尚未提供查询”。
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            return null; // 报表 SQL 待写
        }
    }
}
