using EVMETOR.ESHOP5.Application.Core;
using System;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 门店日销售汇总分析(天)的一行
    /// </summary>
    public class RptBranchSaleReportDTO
    {
        public string branch_no { get; set; }
        public string branch_name { get; set; }
        public DateTime? oper_date { get; set; }
        public decimal? sale_qty { get; set; }
        public decimal? sale_amt { get; set; }
        public decimal? profit_amt { get; set; }
    }

    /// <summary>
    /// 门店日销售汇总分析(天)
    /// </summary>
    public class RptBranchSaleReportAppService : BaseReportAppService<RptBranchSaleReportDTO>
    {
        /// <summary>
        /// 报表 SQL：尚未编写。后续的报表查询任务在此返回 ReportSql（列名与 RptBranchSaleReportDTO 的属性同名，条件值用参数）；
        /// 返回 null 时查询与导出都回答“该报表尚未提供查询”。
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            return null; // 报表 SQL 待写
        }
    }
}
