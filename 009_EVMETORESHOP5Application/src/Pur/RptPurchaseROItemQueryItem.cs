using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Pur
{
    /// <summary>
    /// 采购退货查询[商品]的一行
    /// </summary>
    public class RptPurchaseROItemQueryItemDTO
    {
        public string item_no { get; set; }
        public string item_name { get; set; }
        public string item_subno { get; set; }
        public string unit_no { get; set; }
        public string item_size { get; set; }
        public decimal? ret_qty { get; set; }
        public decimal? ret_amt { get; set; }
    }

    /// <summary>
    /// 采购退货查询[商品]
    /// </summary>
    public class RptPurchaseROItemQueryItemAppService : BaseReportAppService<RptPurchaseROItemQueryItemDTO>
    {
        /// <summary>
        /// 报表 SQL：尚未编写。后续的报表查询任务在此返回 ReportSql（列名与 RptPurchaseROItemQueryItemDTO 的属性同名，条件值用参数）；
        /// 返回 null 时查询与导出都回答“该报表尚未提供查询”。
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            return null; // 报表 SQL 待写
        }
    }
}
