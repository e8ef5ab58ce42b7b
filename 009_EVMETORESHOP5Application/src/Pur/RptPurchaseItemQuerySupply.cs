using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Pur
{
    /// <summary>
    /// 采购进货查询[供应商]的一行
    /// </summary>
    public class RptPurchaseItemQuerySupplyDTO
    {
        public string supcust_no { get; set; }
        public string sup_name { get; set; }
        public decimal? in_qty { get; set; }
        public decimal? in_amt { get; set; }
    }

    /// <summary>
    /// 采购进货查询[供应商]
    /// </summary>
    public class RptPurchaseItemQuerySupplyAppService : BaseReportAppService<RptPurchaseItemQuerySupplyDTO>
    {
        /// <summary>
        /// 报表 SQL：尚未编写。后续的报表查询任务在此返回 ReportSql（列名与 RptPurchaseItemQuerySupplyDTO 的属性同名，条件值用参数）；
        /// 返回 null 时查询与导出都回答“该报表尚未提供查询”。
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            return null; // 报表 SQL 待写
        }
    }
}
