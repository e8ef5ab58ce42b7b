/*
 * Builds a monthly report with one row per month, branch and item from the monthly inventory
 * summary. CheckFilter replaces the base check with month rules, and GetReportSql calls it again,
 * throwing if it fails, before turning the months into a half-open date range. ReadMonth does all
 * month parsing: a month key in one of three formats, else a full date under the month key, else
 * the fallback date key, each reduced to day 1 of its month.
 */
using EVMETOR.ESHOP5.Application.Core;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 门店进销存分析[月份款号]的一行
    /// </summary>
    public class RptMonthJXCBranchSumAnalysisDTO
    {
        /// <summary>月份 yyyy-MM</summary>
        public string query_month { get; set; }
        public string branch_no { get; set; }
        public string branch_name { get; set; }
        public string item_no { get; set; }
        public string item_name { get; set; }
        public string item_subno { get; set; }
        public string unit_no { get; set; }
        public string item_size { get; set; }
        /// <summary>期初数量</summary>
        public decimal? begin_qty { get; set; }
        /// <summary>入库：采购（净退货）、配送入、调入、其他入</summary>
        public decimal? in_qty { get; set; }
        /// <summary>出库：配送出、调出、其他出（不含销售）</summary>
        public decimal? out_qty { get; set; }
        /// <summary>销售：批发与零售（净退货）</summary>
        public decimal? sale_qty { get; set; }
        /// <summary>期末数量</summary>
        public decimal? end_qty { get; set; }
        public decimal? sale_amt { get; set; }
        /// <summary>销售毛利</summary>
        public decimal? profit_amt { get; set; }
        /// <summary>期末金额</summary>
        public decimal? end_amt { get; set; }
    }

    /// <summary>
    /// 门店进销存分析[月份款号]：每月每个机构每个商品（款号）一行，取进销存月汇总 t_da_jxc_month。
    /// 条件：start_month、end_month（必填，yyyy-MM，含两端；也可用 start_date、end_date 给出，取其月份）、branch_no、
    /// item_clsno、item_brand、supcust_no、item_no。
    /// </summary>
    public class RptMonthJXCBranchSumAnalysisAppService : RptStockReportAppService<RptMonthJXCBranchSumAnalysisDTO>
    {
        public const string MonthRangeMissing = "请选择查询的开始月份和结束月份！";
        public const string MonthRangeInvalid = "开始月份不能晚于结束月份！";

        /// <summary>
        /// Both ends are required; an equal start and end month is allowed and covers a single
        /// month.
        /// </summary>
        public override string CheckFilter(Dictionary<string, JToken> searchParas)
        {
            DateTime? start = ReadMonth(searchParas, "start_month", "start_date");
            DateTime? end = ReadMonth(searchParas, "end_month", "end_date");
            if (start == null || end == null)
            {
                return MonthRangeMissing;
            }
            return start > end ? MonthRangeInvalid : null;
        }

        protected override ReportSql GetReportSql(ReportArgs args)
        {
            // Rechecked here so a bad filter raises ArgumentException with the message, rather
            // than failing on .Value of a null month below.
            string err = CheckFilter(args.SearchParas);
            if (err != null)
            {
                throw new ArgumentException(err);
            }
            var report = new ReportSql { DefaultOrderBy = "t.[query_month], t.[branch_no], t.[item_no]" };
            report.Parameters.Add(new SqlParameter("@start_month", ReadMonth(args.SearchParas, "start_month", "start_date").Value));
            // The end bound is the first day of the month after end_month, used with <: start M1
            // and end M3 give oper_date from day 1 of M1 up to, but not including, day 1 of M4.
            report.Parameters.Add(new SqlParameter("@end_month", ReadMonth(args.SearchParas, "end_month", "end_date").Value.AddMonths(1)));
            var where = new StringBuilder("d.oper_date >= @start_month AND d.oper_date < @end_month");
            AddBranchFilter(where, report, args, "d.branch_no");
            AddItemFilter(where, report, args);
            // CONVERT style 120 to varchar(7) yields yyyy-mm text, so all rows of one month merge
            // under query_month; profit_amt sums avg_profit_amt.
            report.Sql = "SELECT CONVERT(varchar(7), d.oper_date, 120) AS query_month, d.branch_no, br.branch_name,"
                + " i.item_no, i.item_name, i.item_subno, i.unit_no, i.item_size,"
                + " SUM(ISNULL(d.init_qty, 0)) AS begin_qty, SUM(" + JxcInQty + ") AS in_qty, SUM(" + JxcOutQty + ") AS out_qty,"
                + " SUM(" + JxcSaleQty + ") AS sale_qty, SUM(ISNULL(d.end_qty, 0)) AS end_qty,"
                + " SUM(" + JxcSaleAmt + ") AS sale_amt, SUM(ISNULL(d.avg_profit_amt, 0)) AS profit_amt,"
                + " SUM(ISNULL(d.end_amt, 0)) AS end_amt"
                + " FROM t_da_jxc_month d"
                + " INNER JOIN t_bd_item_info i ON i.item_no = d.item_no"
                + " LEFT JOIN t_bd_branch_info br ON br.branch_no = d.branch_no"
                + " WHERE " + where
                + " GROUP BY CONVERT(varchar(7), d.oper_date, 120), d.branch_no, br.branch_name,"
                + " i.item_no, i.item_name, i.item_subno, i.unit_no, i.item_size";
            return report;
        }

        /// <summary>月份条件（该月 1 日）：monthKey 为 yyyy-MM 或日期，缺少时取 dateKey 的日期所在月</summary>
        private static DateTime? ReadMonth(Dictionary<string, JToken> searchParas, string monthKey, string dateKey)
        {
            string text = Text(searchParas, monthKey);
            DateTime value;
            // Exact formats are tried first, so year-and-month text without a day parses here and
            // becomes day 1 of its month.
            if (text != null && DateTime.TryParseExact(text, new[] { "yyyy-MM", "yyyyMM", "yyyy/MM" },
                CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
            {
                return new DateTime(value.Year, value.Month, 1);
            }
            // Month text that matches none of these formats is read as a date; the date key is
            // consulted only when the month key is absent, so unparseable month text gives null
            // even if a date key is set.
            DateTime? date = ReadDate(searchParas, monthKey) ?? (text == null ? ReadDate(searchParas, dateKey) : null);
            return date == null ? (DateTime?)null : new DateTime(date.Value.Year, date.Value.Month, 1);
        }
    }
}
