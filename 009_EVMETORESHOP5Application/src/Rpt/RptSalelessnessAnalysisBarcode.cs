using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 滞销分析[条码]的一行
    /// </summary>
    public class RptSalelessnessAnalysisBarcodeDTO
    {
        public string item_no { get; set; }
        public string item_name { get; set; }
        public string item_subno { get; set; }
        public string unit_no { get; set; }
        public string item_size { get; set; }
        public string item_barcode { get; set; }
        public string color_name { get; set; }
        public string size_name { get; set; }
        public decimal? stock_qty { get; set; }
        public decimal? sale_qty { get; set; }
    }

    /// <summary>
    /// 滞销分析[条码]
    /// </summary>
    public class RptSalelessnessAnalysisBarcodeAppService : BaseReportAppService<RptSalelessnessAnalysisBarcodeDTO>
    {
        /// <summary>
        /// 报表 SQL：尚未编写。后续的报表查询任务在此返回 ReportSql（列名与 RptSalelessnessAnalysisBarcodeDTO 的属性同名，条件值用参数）；
        /// 返回 null 时查询与导出都回答“该报表尚未提供查询”。
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            return null; // 报表 SQL 待写
        }
    }
}
