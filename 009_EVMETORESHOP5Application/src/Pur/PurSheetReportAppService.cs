using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Common;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;

namespace EVMETOR.ESHOP5.Application.Pur
{
    /// <summary>
    /// 采购报表（采购收货 PI、采购退货 RO）的基类：读取已审核（approve_flag = '1'）的
    /// t_pm_sheet_master / t_pm_sheet_detail，按单据日期 oper_date 与下列条件取行：
    /// <list type="bullet">
    /// <item>start_date、end_date（必填，yyyy-MM-dd，含两端的整天）</item>
    /// <item>branch_no 仓库/机构，supcust_no 供应商，sheet_no 单号</item>
    /// <item>item_clsno 类别（含下级类别），item_brand 品牌，item_no 商品（货号或自编码），year_no 年份，season_no 季节</item>
    /// </list>
    /// 登录机构不是总部（前四位不为 0000）时只取该机构（前四位相同）的单据。
    /// </summary>
    public abstract class PurSheetReportAppService<TDTO> : BaseReportAppService<TDTO> where TDTO : new()
    {
        /// <summary>采购收货单</summary>
        public const string Receipt = "PI";

        /// <summary>采购退货单</summary>
        public const string Return = "RO";

        public const string DateRangeMissing = "请选择查询的开始日期和结束日期！";
        public const string DateRangeInvalid = "开始日期不能晚于结束日期！";

        private const string HeadOffice = "0000";

        /// <summary>
        /// 报表的 SELECT 列、GROUP BY 与默认排序；Build 给出 FROM（主表 m、明细 d、商品 i、类别 c、品牌 b、
        /// 季节 sc、供应商 s、机构 br）与 WHERE
        /// </summary>
        protected ReportSql Build(ReportArgs args, string[] transNos, string select, string groupBy, string defaultOrderBy)
        {
            DateTime start, end;
            if (!TryDateRange(args.SearchParas, out start, out end))
            {
                // Query/QueryAll/Export 已先检查；直接调用 GetReportSql 时同样拒绝
                throw new ArgumentException(CheckFilter(args.SearchParas));
            }

            var report = new ReportSql { DefaultOrderBy = defaultOrderBy };
            var where = new StringBuilder();
            var names = new List<string>();
            for (int i = 0; i < transNos.Length; i++)
            {
                names.Add("@trans_no" + i);
                report.Parameters.Add(new SqlParameter("@trans_no" + i, transNos[i]));
            }
            where.Append("m.trans_no IN (" + string.Join(", ", names) + ") AND m.approve_flag = '1'");
            where.Append(" AND m.oper_date >= @start_date AND m.oper_date < @end_date");
            report.Parameters.Add(new SqlParameter("@start_date", start));
            report.Parameters.Add(new SqlParameter("@end_date", end.AddDays(1)));

            string loginBranch = (args.BranchNo ?? "").Trim();
            if (loginBranch.Length >= 4 && loginBranch.Substring(0, 4) != HeadOffice)
            {
                where.Append(" AND m.branch_no LIKE @login_branch");
                report.Parameters.Add(new SqlParameter("@login_branch", loginBranch.Substring(0, 4) + "%"));
            }

            AddEqual(where, report, args, "branch_no", "m.branch_no");
            AddEqual(where, report, args, "supcust_no", "m.supcust_no");
            AddEqual(where, report, args, "sheet_no", "m.sheet_no");
            AddEqual(where, report, args, "item_brand", "i.item_brand");
            AddEqual(where, report, args, "year_no", "i.year_no");
            AddEqual(where, report, args, "season_no", "i.season_no");
            string cls = Text(args.SearchParas, "item_clsno");
            if (cls != null)
            {
                where.Append(" AND i.item_clsno LIKE @item_clsno");
                report.Parameters.Add(new SqlParameter("@item_clsno", cls + "%"));
            }
            string item = Text(args.SearchParas, "item_no");
            if (item != null)
            {
                where.Append(" AND (d.item_no = @item_no OR i.item_subno = @item_no)");
                report.Parameters.Add(new SqlParameter("@item_no", item));
            }

            report.Sql = "SELECT " + select
                + " FROM t_pm_sheet_master m"
                + " INNER JOIN t_pm_sheet_detail d ON d.sheet_no = m.sheet_no"
                + " LEFT JOIN t_bd_item_info i ON i.item_no = d.item_no"
                + " LEFT JOIN t_bd_item_cls c ON c.item_clsno = i.item_clsno"
                + " LEFT JOIN t_bd_item_brand b ON b.item_brand = i.item_brand"
                + " LEFT JOIN t_bd_season_code sc ON sc.season_id = i.season_no"
                + " LEFT JOIN t_bd_supcust_info s ON s.supcust_no = m.supcust_no AND s.supcust_flag = 'S'"
                + " LEFT JOIN t_bd_branch_info br ON br.branch_no = m.branch_no"
                + " WHERE " + where
                + " GROUP BY " + groupBy;
            return report;
        }

        public override ResultResponse<TDTO> Query(GridPager pager, Dictionary<string, JToken> searchParas, string operId,
            string branchNo, string tradeType, bool isAreaLogin, string areaNo)
        {
            string err = CheckFilter(searchParas);
            return err != null ? ResultResponse<TDTO>.Fail(err)
                : base.Query(pager, searchParas, operId, branchNo, tradeType, isAreaLogin, areaNo);
        }

        public override ResultResponse<TDTO> QueryAll(string sort, bool isAsc, Dictionary<string, JToken> searchParas,
            string operId, string branchNo, string tradeType, bool isAreaLogin, string areaNo)
        {
            string err = CheckFilter(searchParas);
            return err != null ? ResultResponse<TDTO>.Fail(err)
                : base.QueryAll(sort, isAsc, searchParas, operId, branchNo, tradeType, isAreaLogin, areaNo);
        }

        public override bool Export(string sort, bool isAsc, ReportSumDTO<TDTO> reportSum, List<ExcelColumn> columns,
            Dictionary<string, JToken> searchParas, string operId, string branchNo, string tradeType, bool isAreaLogin,
            string areaNo, out string filePath, out string remoteFilePath)
        {
            string err = CheckFilter(searchParas);
            if (err != null)
            {
                filePath = string.Empty;
                remoteFilePath = err;
                return false;
            }
            return base.Export(sort, isAsc, reportSum, columns, searchParas, operId, branchNo, tradeType, isAreaLogin,
                areaNo, out filePath, out remoteFilePath);
        }

        /// <summary>
        /// 条件检查：起止日期必填且开始不晚于结束；通过时返回 null，否则返回提示
        /// </summary>
        public static string CheckFilter(Dictionary<string, JToken> searchParas)
        {
            DateTime start, end;
            if (!ReadDate(searchParas, "start_date", out start) || !ReadDate(searchParas, "end_date", out end))
            {
                return DateRangeMissing;
            }
            return start > end ? DateRangeInvalid : null;
        }

        private static bool TryDateRange(Dictionary<string, JToken> searchParas, out DateTime start, out DateTime end)
        {
            end = DateTime.MinValue;
            return ReadDate(searchParas, "start_date", out start) && ReadDate(searchParas, "end_date", out end) && start <= end;
        }

        /// <summary>日期条件（只取日期部分）；缺少或不是日期时返回 false</summary>
        private static bool ReadDate(Dictionary<string, JToken> searchParas, string name, out DateTime value)
        {
            value = DateTime.MinValue;
            JToken token;
            if (searchParas == null || !searchParas.TryGetValue(name, out token) || token == null)
            {
                return false;
            }
            if (token.Type == JTokenType.Date)
            {
                value = token.Value<DateTime>().Date;
                return true;
            }
            string text = token.Type == JTokenType.String ? token.Value<string>() : null;
            if (string.IsNullOrWhiteSpace(text)
                || !DateTime.TryParse(text.Trim(), CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
            {
                return false;
            }
            value = value.Date;
            return true;
        }

        /// <summary>文本条件（去掉首尾空白）；缺少或为空时返回 null</summary>
        protected static string Text(Dictionary<string, JToken> searchParas, string name)
        {
            JToken token;
            if (searchParas == null || !searchParas.TryGetValue(name, out token) || token == null
                || token.Type == JTokenType.Null || token.Type == JTokenType.Object || token.Type == JTokenType.Array)
            {
                return null;
            }
            string text = token.ToString().Trim();
            return text.Length == 0 ? null : text;
        }

        private static void AddEqual(StringBuilder where, ReportSql report, ReportArgs args, string name, string column)
        {
            string value = Text(args.SearchParas, name);
            if (value != null)
            {
                where.Append(" AND " + column + " = @" + name);
                report.Parameters.Add(new SqlParameter("@" + name, value));
            }
        }
    }
}
