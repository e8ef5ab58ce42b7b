using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 门店品牌销售汇总分析的一行
    /// </summary>
    public class RptBranchSaleSummaryBrandDTO
    {
        public string branch_no { get; set; }
        public string branch_name { get; set; }
        public string item_brand { get; set; }
        public string item_brandname { get; set; }
        public decimal? sale_qty { get; set; }
        public decimal? sale_amt { get; set; }
    }

    /// <summary>
    /// 门店品牌销售汇总分析
    /// </summary>
    public class RptBranchSaleSummaryBrandAppService : BaseReportAppService<RptBranchSaleSummaryBrandDTO>
    {
        /// <summary>
        /// 报表 SQL：尚未编写。后续的报表查询任务在此返回 ReportSql（列名与 RptBranchSaleSummaryBrandDTO 的属性同名，条件值用参数）；
        /// 返回 null 时查询与导出都回答“该报表尚未提供查询”。
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            return null; // 报表 SQL 待写
        }
    }
}
