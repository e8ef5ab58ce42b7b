using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Domain.Admin.Implement;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 历史库存分析的一行
    /// </summary>
    public class RptHistoricalStockAnalyDTO
    {
        public string branch_no { get; set; }
        public string branch_name { get; set; }
        public string item_no { get; set; }
        public string item_name { get; set; }
        public string item_subno { get; set; }
        public string unit_no { get; set; }
        public string item_size { get; set; }
        public decimal? stock_qty { get; set; }
        public decimal? stock_amt { get; set; }
    }

    /// <summary>
    /// 历史库存分析
    /// </summary>
    public class RptHistoricalStockAnalyAppService : BaseReportAppService<RptHistoricalStockAnalyDTO>
    {
        /// <summary>
        /// 报表 SQL：尚未编写。后续的报表查询任务在此返回 ReportSql（列名与 RptHistoricalStockAnalyDTO 的属性同名，条件值用参数）；
        /// 返回 null 时查询与导出都回答“该报表尚未提供查询”。
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            return null; // 报表 SQL 待写
        }

        /// <summary>
        /// 商品扩展属性 n 的名称：系统参数 item_pro_code{n} 的值为“1,名称”时启用，未启用为空串
        /// </summary>
        private static string ProCodeName(int n)
        {
            string value = new SysSettingService().GetSystemValByVarId("item_pro_code" + n, null) ?? string.Empty;
            return value.StartsWith("1") && value.Length > 2 ? value.Substring(2) : string.Empty;
        }

        public string ProCode1 { get { return ProCodeName(1); } }
        public string ProCode2 { get { return ProCodeName(2); } }
        public string ProCode3 { get { return ProCodeName(3); } }
        public string ProCode4 { get { return ProCodeName(4); } }
        public string ProCode5 { get { return ProCodeName(5); } }
        public string ProCode6 { get { return ProCodeName(6); } }
        public string ProCode7 { get { return ProCodeName(7); } }
        public string ProCode8 { get { return ProCodeName(8); } }
        public string ProCode9 { get { return ProCodeName(9); } }
        public string ProCode10 { get { return ProCodeName(10); } }
        public string ProCode11 { get { return ProCodeName(11); } }
        public string ProCode12 { get { return ProCodeName(12); } }
        public string ProCode13 { get { return ProCodeName(13); } }
        public string ProCode14 { get { return ProCodeName(14); } }
        public string ProCode15 { get { return ProCodeName(15); } }
    }
}
