using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 营业员付款方式汇总的一行
    /// </summary>
    public class RptSaleManPayWaySumDTO
    {
        public string sale_id { get; set; }
        public string sale_name { get; set; }
        public string pay_way { get; set; }
        public string pay_name { get; set; }
        public decimal? pay_amount { get; set; }
    }

    /// <summary>
    /// 营业员付款方式汇总
    /// </summary>
    public class RptSaleManPayWaySumAppService : BaseReportAppService<RptSaleManPayWaySumDTO>
    {
        /// <summary>
        /// 报表 SQL：尚未编写。后续的报表查询任务在此返回 ReportSql（列名与 RptSaleManPayWaySumDTO 的属性同名，条件值用参数）；
        /// 返回 null 时查询与导出都回答“该报表尚未提供查询”。
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            return null; // 报表 SQL 待写
        }
    }
}
