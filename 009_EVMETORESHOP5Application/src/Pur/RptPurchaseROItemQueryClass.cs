using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Pur
{
    /// <summary>
    /// 采购退货查询[类别]的一行
    /// </summary>
    public class RptPurchaseROItemQueryClassDTO
    {
        public string item_clsno { get; set; }
        public string item_clsname { get; set; }
        public decimal? ret_qty { get; set; }
        public decimal? ret_amt { get; set; }
    }

    /// <summary>
    /// 采购退货查询[类别]
    /// </summary>
    public class RptPurchaseROItemQueryClassAppService : BaseReportAppService<RptPurchaseROItemQueryClassDTO>
    {
        /// <summary>
        /// 报表 SQL：尚未编写。后续的报表查询任务在此返回 ReportSql（列名与 RptPurchaseROItemQueryClassDTO 的属性同名，条件值用参数）；
        /// 返回 null 时查询与导出都回答“该报表尚未提供查询”。
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            return null; // 报表 SQL 待写
        }
    }
}
