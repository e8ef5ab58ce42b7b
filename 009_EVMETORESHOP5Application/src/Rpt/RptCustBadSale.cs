using EVMETOR.ESHOP5.Application.Core;
using System;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 会员滞销的一行
    /// </summary>
    public class RptCustBadSaleDTO
    {
        public string card_id { get; set; }
        public string vip_name { get; set; }
        public string mobile { get; set; }
        public DateTime? last_sale_date { get; set; }
        public decimal? sale_amt { get; set; }
    }

    /// <summary>
    /// 会员滞销
    /// </summary>
    public class RptCustBadSaleAppService : BaseReportAppService<RptCustBadSaleDTO>
    {
        /// <summary>
        /// 报表 SQL：尚未编写。后续的报表查询任务在此返回 ReportSql（列名与 RptCustBadSaleDTO 的属性同名，条件值用参数）；
        /// 返回 null 时查询与导出都回答“该报表尚未提供查询”。
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            return null; // 报表 SQL 待写
        }
    }
}
