using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// ABC分类统计[利润]的一行
    /// </summary>
    public class RptABCSaleSummaryProfitDTO
    {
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
    /// ABC分类统计[利润]
    /// </summary>
    public class RptABCSaleSummaryProfitAppService : RptABCSaleAppService<RptABCSaleSummaryProfitDTO>
    {
        /// <summary>
        /// ABC分类统计[利润]：按商品的毛利分 A、B、C 类（见 RptABCSaleAppService）
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            return BuildABC(args, true, false);
        }
    }
}
