using EVMETOR.ESHOP5.Application.Core;
using System;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 商品滞销分析的一行
    /// </summary>
    public class RptBadsaleItemDTO
    {
        public string item_no { get; set; }
        public string item_name { get; set; }
        public string item_subno { get; set; }
        public string unit_no { get; set; }
        public string item_size { get; set; }
        public string item_clsno { get; set; }
        public string item_clsname { get; set; }
        public string item_brand { get; set; }
        public string item_brandname { get; set; }
        public decimal? stock_qty { get; set; }
        public decimal? sale_qty { get; set; }
        public DateTime? last_sale_date { get; set; }
    }

    /// <summary>
    /// 商品滞销分析
    /// </summary>
    public class RptBadsaleItemAppService : BaseReportAppService<RptBadsaleItemDTO>
    {
        /// <summary>
        /// 报表 SQL：尚未编写。后续的报表查询任务在此返回 ReportSql（列名与 RptBadsaleItemDTO 的属性同名，条件值用参数）；
        /// 返回 null 时查询与导出都回答“该报表尚未提供查询”。
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            return null; // 报表 SQL 待写
        }
    }
}
