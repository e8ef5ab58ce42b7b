/*
 * Reports stock per branch and item as it stood at the end of a chosen day, taken from the daily
 * inventory summary. CheckFilter and the query builder both read query_date. The query picks, for
 * each branch and item, the latest summary row on or before that day and returns its closing
 * quantity and amount, with item details and fifteen extension attribute columns. Separate
 * properties read the display names of those attributes from system settings.
 */
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Domain.Admin.Implement;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 历史库存分析的一行：pro_code1..15 为商品的扩展属性（名称见 GetSystemSetting 的 procode1..15，未启用的为空串）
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
        public string item_clsno { get; set; }
        public string item_clsname { get; set; }
        public string item_brand { get; set; }
        public string item_brandname { get; set; }
        /// <summary>查询日期当天结束时的库存（进销存日汇总的期末数量）</summary>
        public decimal? stock_qty { get; set; }
        /// <summary>查询日期当天结束时的库存金额（期末金额）</summary>
        public decimal? stock_amt { get; set; }
        public string pro_code1 { get; set; }
        public string pro_code2 { get; set; }
        public string pro_code3 { get; set; }
        public string pro_code4 { get; set; }
        public string pro_code5 { get; set; }
        public string pro_code6 { get; set; }
        public string pro_code7 { get; set; }
        public string pro_code8 { get; set; }
        public string pro_code9 { get; set; }
        public string pro_code10 { get; set; }
        public string pro_code11 { get; set; }
        public string pro_code12 { get; set; }
        public string pro_code13 { get; set; }
        public string pro_code14 { get; set; }
        public string pro_code15 { get; set; }
    }

    /// <summary>
    /// 历史库存分析：每个机构、商品在查询日期 query_date（必填，yyyy-MM-dd）当天结束时的库存——取进销存日汇总
    /// t_da_jxc_daysum 中该日及以前最后一天的期末数量 end_qty 与金额 end_amt；只列库存不为 0 的行。
    /// 条件：query_date、branch_no、item_clsno、item_brand、supcust_no、item_no。
    /// </summary>
    public class RptHistoricalStockAnalyAppService : RptStockReportAppService<RptHistoricalStockAnalyDTO>
    {
        /// <summary>
        /// The same message is returned by CheckFilter and thrown by GetReportSql.
        /// </summary>
        public const string QueryDateMissing = "请选择查询日期！";

        /// <summary>
        /// Returns the message when query_date is missing or cannot be read, and null to let the
        /// query run.
        /// </summary>
        public override string CheckFilter(Dictionary<string, JToken> searchParas)
        {
            return ReadDate(searchParas, "query_date") == null ? QueryDateMissing : null;
        }

        protected override ReportSql GetReportSql(ReportArgs args)
        {
            // The date is read again here; without a valid date the method throws
            // ArgumentException instead of building SQL.
            DateTime? date = ReadDate(args.SearchParas, "query_date");
            if (date == null)
            {
                throw new ArgumentException(QueryDateMissing);
            }
            var report = new ReportSql { DefaultOrderBy = "t.[branch_no], t.[item_no]" };
            // The bound is the following midnight, used with a strict less-than, so for day D
            // every row dated at any time on D counts and nothing from D+1 does.
            report.Parameters.Add(new SqlParameter("@query_end", date.Value.AddDays(1)));
            // The {b} placeholder is later filled with ds.branch_no, so branch filtering happens
            // inside the latest-date subquery.
            string branchWhere = BranchWhere(report, args);
            // Pairs whose closing quantity is zero are left out; negative stock is kept.
            var where = new StringBuilder("d.end_qty <> 0");
            AddItemFilter(where, report, args);

            // Appends ", i.pro_code1" through ", i.pro_code15"; each piece starts with a comma so
            // it can follow stock_amt directly.
            var proCodes = new StringBuilder();
            for (int n = 1; n <= 15; n++)
            {
                proCodes.Append(", i.pro_code" + n);
            }
            // Derived table l holds the latest summary date per branch and item before @query_end.
            // Joining back on that date returns that day's row, so an item with no movement on
            // query_date still shows its last closing stock. The inner join to the item master
            // drops summary rows whose item is missing.
            report.Sql = "SELECT d.branch_no, br.branch_name, i.item_no, i.item_name, i.item_subno, i.unit_no, i.item_size,"
                + " i.item_clsno, c.item_clsname, i.item_brand, b.item_brandname,"
                + " d.end_qty AS stock_qty, d.end_amt AS stock_amt" + proCodes
                + " FROM t_da_jxc_daysum d"
                + " INNER JOIN (SELECT ds.branch_no, ds.item_no, MAX(ds.oper_date) AS last_date FROM t_da_jxc_daysum ds"
                + " WHERE ds.oper_date < @query_end" + branchWhere.Replace("{b}", "ds.branch_no")
                + " GROUP BY ds.branch_no, ds.item_no) l"
                + " ON l.branch_no = d.branch_no AND l.item_no = d.item_no AND l.last_date = d.oper_date"
                + " INNER JOIN t_bd_item_info i ON i.item_no = d.item_no" + ItemJoins
                + " LEFT JOIN t_bd_branch_info br ON br.branch_no = d.branch_no"
                + " WHERE " + where;
            return report;
        }

        /// <summary>
        /// 商品扩展属性 n 的名称：系统参数 item_pro_code{n} 的值为“1,名称”时启用，未启用为空串
        /// </summary>
        private static string ProCodeName(int n)
        {
            // A missing setting becomes an empty string, so the checks below never see null.
            string value = new SysSettingService().GetSystemValByVarId("item_pro_code" + n, null) ?? string.Empty;
            // Only a value that starts with "1" and is longer than two characters is enabled, and
            // the name is everything after the first two characters. Example: "1,Colour" gives
            // "Colour", while "1," or "0,Colour" gives an empty string.
            return value.StartsWith("1") && value.Length > 2 ? value.Substring(2) : string.Empty;
        }

        /// <summary>
        /// Each getter creates a SysSettingService and reads the setting again on every access;
        /// together they give the names for the pro_code1..15 columns.
        /// </summary>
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
