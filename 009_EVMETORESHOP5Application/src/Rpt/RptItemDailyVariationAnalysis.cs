using EVMETOR.ESHOP5.Application.Core;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 商品日变动分析的一行
    /// </summary>
    public class RptItemDailyVariationAnalysisDTO
    {
        public DateTime? oper_date { get; set; }
        public string item_no { get; set; }
        public string item_name { get; set; }
        public string item_subno { get; set; }
        public string unit_no { get; set; }
        public string item_size { get; set; }
        public decimal? begin_qty { get; set; }
        public decimal? in_qty { get; set; }
        public decimal? out_qty { get; set; }
        public decimal? sale_qty { get; set; }
        public decimal? end_qty { get; set; }
    }

    /// <summary>
    /// 商品日变动分析
    /// </summary>
    public class RptItemDailyVariationAnalysisAppService : BaseReportAppService<RptItemDailyVariationAnalysisDTO>
    {
        /// <summary>
        /// 报表 SQL：尚未编写。后续的报表查询任务在此返回 ReportSql（列名与 RptItemDailyVariationAnalysisDTO 的属性同名，条件值用参数）；
        /// 返回 null 时查询与导出都回答“该报表尚未提供查询”。
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            return null; // 报表 SQL 待写
        }

        /// <summary>
        /// 按行号区间 minRowNum..maxRowNum 查询；now 为查询所用的当前时间
        /// </summary>
        public ResultResponse<RptItemDailyVariationAnalysisDTO> QueryNew(int minRowNum, int maxRowNum, string sort, bool isAsc,
            Dictionary<string, JToken> searchParas, string operId, string branchNo, string tradeType, bool isAreaLogin,
            string areaNo, DateTime now)
        {
            ReportArgs args = CreateArgs(searchParas, operId, branchNo, tradeType, isAreaLogin, areaNo);
            args.Now = now;
            return Run(args, sort, isAsc, minRowNum, maxRowNum);
        }

        /// <summary>
        /// 商品的库存信息（尚未提供查询）
        /// </summary>
        public object GetItemInventory(JObject args)
        {
            return NotYet();
        }

        /// <summary>
        /// 商品的进货信息（尚未提供查询）
        /// </summary>
        public object GetItemPurchaseInfo(JObject args)
        {
            return NotYet();
        }

        /// <summary>
        /// 商品的销售信息（尚未提供查询）
        /// </summary>
        public object GetItemSaleInfo(JObject args)
        {
            return NotYet();
        }

        /// <summary>
        /// 商品资料信息（尚未提供查询）
        /// </summary>
        public object GetItemInfo(JObject args)
        {
            return NotYet();
        }

        private static object NotYet()
        {
            return new { success = false, message = NoQueryMessage };
        }
    }
}
