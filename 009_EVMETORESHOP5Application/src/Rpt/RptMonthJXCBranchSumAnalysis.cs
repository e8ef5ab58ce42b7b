using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 门店进销存分析[月份款号]的一行
    /// </summary>
    public class RptMonthJXCBranchSumAnalysisDTO
    {
        public string query_month { get; set; }
        public string branch_no { get; set; }
        public string branch_name { get; set; }
        public string item_no { get; set; }
        public string item_name { get; set; }
        public string item_subno { get; set; }
        public string unit_no { get; set; }
        public string item_size { get; set; }
        public decimal? begin_qty { get; set; }
        public decimal? in_qty { get; set; }
        public decimal? out_qty { get; set; }
        public decimal? sale_qty { get; set; }
        public decimal? end_qty { get; set; }
        public decimal? sale_amt { get; set; }
    }

    /// <summary>
    /// 门店进销存分析[月份款号]
    /// </summary>
    public class RptMonthJXCBranchSumAnalysisAppService : BaseReportAppService<RptMonthJXCBranchSumAnalysisDTO>
    {
        /// <summary>
        /// 报表 SQL：尚未编写。后续的报表查询任务在此返回 ReportSql（列名与 RptMonthJXCBranchSumAnalysisDTO 的属性同名，条件值用参数）；
        /// 返回 null 时查询与导出都回答“该报表尚未提供查询”。
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            return null; // 报表 SQL 待写
        }
    }
}
