using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 仓库ABC分类统计[利润]的一行
    /// </summary>
    public class RptABCSaleWhSummaryProfitDTO
    {
        public string branch_no { get; set; }
        public string branch_name { get; set; }
        public string item_no { get; set; }
        public string item_name { get; set; }
        public string unit_no { get; set; }
        public string item_size { get; set; }
        public string item_clsno { get; set; }
        public string item_brand { get; set; }
        public decimal? sale_qty { get; set; }
        public decimal? sale_amt { get; set; }
        public decimal? profit_amt { get; set; }
        public decimal? amt_rate { get; set; }
        public decimal? all_amt_rate { get; set; }
        public string abc_type { get; set; }
    }

    /// <summary>
    /// 仓库ABC分类统计[利润]
    /// </summary>
    public class RptABCSaleWhSummaryProfitAppService : BaseReportAppService<RptABCSaleWhSummaryProfitDTO>
    {
        /// <summary>
        /// 报表 SQL：尚未编写。后续的报表查询任务在此返回 ReportSql（列名与 RptABCSaleWhSummaryProfitDTO 的属性同名，条件值用参数）；
        /// 返回 null 时查询与导出都回答“该报表尚未提供查询”。
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            return null; // 报表 SQL 待写
        }
    }
}
