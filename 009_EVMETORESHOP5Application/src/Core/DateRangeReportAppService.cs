/*
 * Adds condition checks and SQL filter helpers on top of the base report service. Query, QueryAll
 * and Export run CheckFilter first and call the base versions only when it returns null. A
 * subclass's GetReportSql reads condition values through Text, Number or ReadDate, appends AND
 * conditions to a SqlFilter through the Add helpers, and turns the collected parameters into a
 * ReportSql with ToReport. Every condition value travels as a SqlParameter; column names come from
 * the calling code.
 */
using EVMETOR.ESHOP5.Common;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;

namespace EVMETOR.ESHOP5.Application.Core
{
    /// <summary>
    /// 按查询条件（请求 JSON 的属性）取数的报表的共用规则：采购、销售、库存报表的基类都由此派生。
    /// <list type="bullet">
    /// <item>Query、QueryAll、Export 先做 CheckFilter，不通过时以其提示失败；默认要求 start_date、end_date
    /// （yyyy-MM-dd，含两端的整天）且开始不晚于结束</item>
    /// <item>条件的读取：Text 文本、Number 数值、ReadDate 日期</item>
    /// <item>条件的写法（SqlFilter）：登录机构不是总部（前四位不为 0000）时只取该机构（前四位相同），区域操作员的区域，
    /// 等值条件，以值开头的条件（类别含下级类别），商品（货号或自编码），商品类别、品牌、主供应商</item>
    /// </list>
    /// </summary>
    public abstract class DateRangeReportAppService<TDTO> : BaseReportAppService<TDTO> where TDTO : new()
    {
        public const string DateRangeMissing = "请选择查询的开始日期和结束日期！";
        public const string DateRangeInvalid = "开始日期不能晚于结束日期！";

        /// <summary>
        /// A login branch whose first four characters equal this prefix sees all branches.
        /// </summary>
        private const string HeadOffice = "0000";

        /// <summary>
        /// 条件检查：通过时返回 null，否则返回提示（查询与导出都以此提示失败）。默认要求日期范围（CheckDateRange）。
        /// </summary>
        public virtual string CheckFilter(Dictionary<string, JToken> searchParas)
        {
            // Subclasses override this to add or replace checks. Returning null lets the query
            // run.
            return CheckDateRange(searchParas);
        }

        public override ResultResponse<TDTO> Query(GridPager pager, Dictionary<string, JToken> searchParas, string operId,
            string branchNo, string tradeType, bool isAreaLogin, string areaNo)
        {
            string err = CheckFilter(searchParas);
            // A failed check returns its message without running any SQL.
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
                // Both out values must be set before returning: an empty path, with the message in
                // remoteFilePath as the base Export does.
                filePath = string.Empty;
                remoteFilePath = err;
                return false;
            }
            return base.Export(sort, isAsc, reportSum, columns, searchParas, operId, branchNo, tradeType, isAreaLogin,
                areaNo, out filePath, out remoteFilePath);
        }

        /// <summary>起止日期（start_date、end_date）必填且开始不晚于结束；通过时返回 null，否则返回提示</summary>
        public static string CheckDateRange(Dictionary<string, JToken> searchParas)
        {
            // Both dates are reduced to their date part, so a start equal to the end passes and
            // covers that one whole day.
            DateTime? start = ReadDate(searchParas, "start_date");
            DateTime? end = ReadDate(searchParas, "end_date");
            if (start == null || end == null)
            {
                return DateRangeMissing;
            }
            return start > end ? DateRangeInvalid : null;
        }

        /// <summary>
        /// 日期范围：start 为开始日 0 点，endExclusive 为结束日的次日 0 点；条件不对时抛出带提示的 ArgumentException
        /// （Query、QueryAll、Export 已先检查；直接调用 GetReportSql 时同样拒绝）
        /// </summary>
        protected static void DateRange(ReportArgs args, out DateTime start, out DateTime endExclusive)
        {
            string err = CheckDateRange(args.SearchParas);
            if (err != null)
            {
                // GetReportSql usually returns a ReportSql and has no message channel, so a bad
                // range is raised here to stop SQL from being built without dates.
                throw new ArgumentException(err);
            }
            start = ReadDate(args.SearchParas, "start_date").Value;
            // The end moves to the next midnight so the filter can use < and still include every
            // time on the end day.
            endExclusive = ReadDate(args.SearchParas, "end_date").Value.AddDays(1);
        }

        /// <summary>
        /// 日期范围的条件：dateColumn 在起止日期内（含结束日的整天），参数 @start_date、@end_date（结束日次日 0 点）。
        /// 条件不对时抛出 ArgumentException（见 DateRange）。
        /// </summary>
        protected static void AddDateFilter(SqlFilter f, ReportArgs args, string dateColumn)
        {
            DateTime start, endExclusive;
            DateRange(args, out start, out endExclusive);
            // The parameter names are fixed, so this is added at most once per filter.
            f.Add(dateColumn + " >= @start_date", "@start_date", start);
            f.Add(dateColumn + " < @end_date", "@end_date", endExclusive);
        }

        /// <summary>日期条件（只取日期部分）；缺少或不是日期时为 null</summary>
        public static DateTime? ReadDate(Dictionary<string, JToken> searchParas, string name)
        {
            JToken token;
            if (searchParas == null || !searchParas.TryGetValue(name, out token) || token == null)
            {
                return null;
            }
            // A token that Json.NET already parsed as a date is used directly. Other tokens count
            // only as strings, parsed with the invariant culture; numbers, booleans and other
            // types give null.
            if (token.Type == JTokenType.Date)
            {
                return token.Value<DateTime>().Date;
            }
            string text = token.Type == JTokenType.String ? token.Value<string>() : null;
            DateTime value;
            if (string.IsNullOrWhiteSpace(text)
                || !DateTime.TryParse(text.Trim(), CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
            {
                return null;
            }
            return value.Date;
        }

        /// <summary>日期条件（只取日期部分）；缺少或不是日期时返回 false，value 为 DateTime.MinValue</summary>
        protected static bool ReadDate(Dictionary<string, JToken> searchParas, string name, out DateTime value)
        {
            DateTime? date = ReadDate(searchParas, name);
            // A missing date still sets value, so callers can test the return value and use value
            // without a second lookup.
            value = date ?? DateTime.MinValue;
            return date != null;
        }

        /// <summary>文本条件（去掉首尾空白）；缺少或为空时为 null。日期值取其 ToString()。</summary>
        public static string Text(Dictionary<string, JToken> searchParas, string name)
        {
            return Text(searchParas, name, null);
        }

        /// <summary>
        /// 文本条件（去掉首尾空白）；缺少、为空、为对象或数组时为 null。dateFormat 不为 null 时日期值按它（不变区域）成文，
        /// 否则取其 ToString()。
        /// </summary>
        protected static string Text(Dictionary<string, JToken> searchParas, string name, string dateFormat)
        {
            JToken token;
            // Null, object and array tokens count as missing, so only scalar values become text.
            if (searchParas == null || !searchParas.TryGetValue(name, out token) || token == null
                || token.Type == JTokenType.Null || token.Type == JTokenType.Object || token.Type == JTokenType.Array)
            {
                return null;
            }
            string text = dateFormat != null && token.Type == JTokenType.Date
                ? token.Value<DateTime>().ToString(dateFormat, CultureInfo.InvariantCulture)
                : token.ToString().Trim();
            // A value that is only whitespace counts as missing.
            return text.Length == 0 ? null : text;
        }

        /// <summary>数值条件；缺少或不是数值时为 null</summary>
        public static decimal? Number(Dictionary<string, JToken> searchParas, string name)
        {
            string text = Text(searchParas, name);
            decimal value;
            // NumberStyles.Number with the invariant culture allows a sign, thousands separators
            // and a point. For example, "1,234.5" gives 1234.5 and "abc" gives null.
            return text != null && decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out value)
                ? value : (decimal?)null;
        }

        /// <summary>数值条件；缺少、为空或不是数值时返回 defaultValue</summary>
        protected static decimal Number(Dictionary<string, JToken> searchParas, string name, decimal defaultValue)
        {
            return Number(searchParas, name) ?? defaultValue;
        }

        /// <summary>登录机构的范围：登录机构不是总部（前四位不为 0000）时，branchColumn 以其前四位开头（参数 @login_branch）</summary>
        protected static void AddLoginBranchScope(SqlFilter f, ReportArgs args, string branchColumn)
        {
            string loginBranch = (args.BranchNo ?? "").Trim();
            // Example: login 00010002 is the head office and adds no condition, while 01020003
            // adds LIKE '0102%'. A branch number shorter than four characters adds no condition.
            if (loginBranch.Length >= 4 && loginBranch.Substring(0, 4) != HeadOffice)
            {
                f.Add(branchColumn + " LIKE @login_branch", "@login_branch", loginBranch.Substring(0, 4) + "%");
            }
        }

        /// <summary>区域操作员的区域号（去掉首尾空白）；不是区域操作员或没有区域号时为 null</summary>
        protected static string LoginArea(ReportArgs args)
        {
            string area = (args.AreaNo ?? "").Trim();
            // Returns null for a non-area login even when an area number is present.
            return args.IsAreaLogin && area.Length > 0 ? area : null;
        }

        /// <summary>等值条件：name 给出时 column = @name</summary>
        protected static void AddEqual(SqlFilter f, ReportArgs args, string name, string column, string dateFormat = null)
        {
            string value = Text(args.SearchParas, name, dateFormat);
            if (value != null)
            {
                // The parameter is named after the condition key, so each key adds at most one
                // condition per filter.
                f.Add(column + " = @" + name, "@" + name, value);
            }
        }

        /// <summary>以值开头的条件（类别、区域含下级）：name 给出时 column LIKE @name（值加 %）</summary>
        protected static void AddPrefix(SqlFilter f, ReportArgs args, string name, string column, string dateFormat = null)
        {
            string value = Text(args.SearchParas, name, dateFormat);
            if (value != null)
            {
                // For example, item_clsno 01 matches 01, 0101 and 0102, so subcategories are
                // included.
                f.Add(column + " LIKE @" + name, "@" + name, value + "%");
            }
        }

        /// <summary>商品条件：item_no 给出时，itemColumn 或商品档案 i 的自编码 item_subno 等于它</summary>
        protected static void AddItemNo(SqlFilter f, ReportArgs args, string itemColumn, string dateFormat = null)
        {
            string item = Text(args.SearchParas, "item_no", dateFormat);
            if (item != null)
            {
                // Matches either the data's item column or the item master's item_subno, so the
                // report SQL must join the item table as alias i.
                f.Add("(" + itemColumn + " = @item_no OR i.item_subno = @item_no)", "@item_no", item);
            }
        }

        /// <summary>
        /// 商品条件（商品档案 i）：item_clsno 类别（含下级类别）、item_brand 品牌、supcust_no 主供应商、
        /// item_no 商品（itemColumn 为数据的货号列，或自编码）
        /// </summary>
        protected static void AddItemFilters(SqlFilter f, ReportArgs args, string itemColumn, string dateFormat)
        {
            // Each helper reads its own key from args.SearchParas and adds nothing when that key
            // is absent, so any subset of the four conditions may apply.
            AddPrefix(f, args, "item_clsno", "i.item_clsno", dateFormat);
            AddEqual(f, args, "item_brand", "i.item_brand", dateFormat);
            AddEqual(f, args, "supcust_no", "i.main_supcust", dateFormat);
            AddItemNo(f, args, itemColumn, dateFormat);
        }

        /// <summary>
        /// WHERE 条件与其参数
        /// </summary>
        protected sealed class SqlFilter
        {
            /// <summary>
            /// Starting from 1 = 1 lets every Add prefix " AND " without treating the first
            /// condition differently.
            /// </summary>
            private readonly StringBuilder where;

            /// <summary>新的条件（从 1 = 1 起）</summary>
            public SqlFilter()
                : this(new StringBuilder("1 = 1"), new List<SqlParameter>())
            {
            }

            /// <summary>接着已有的条件 where 写，参数加入 parameters（如报表的 ReportSql.Parameters）</summary>
            public SqlFilter(StringBuilder where, List<SqlParameter> parameters)
            {
                // The caller's builder and list are kept by reference, so conditions and
                // parameters added here appear in the caller's objects.
                this.where = where;
                this.Parameters = parameters;
            }

            public List<SqlParameter> Parameters { get; private set; }

            /// <summary>加一个条件（AND）与它的参数</summary>
            public void Add(string condition, string parameterName, object value)
            {
                where.Append(" AND ").Append(condition);
                // A null parameter name appends the condition alone, for conditions that need no
                // value.
                if (parameterName != null)
                {
                    AddParameter(parameterName, value);
                }
            }

            public void AddParameter(string parameterName, object value)
            {
                this.Parameters.Add(new SqlParameter(parameterName, value));
            }

            /// <summary>报表查询：sql 为 SELECT，参数为这里加入的参数</summary>
            public ReportSql ToReport(string sql, string defaultOrderBy)
            {
                var report = new ReportSql { Sql = sql, DefaultOrderBy = defaultOrderBy };
                // Only the parameters are copied. The sql passed in must already contain this
                // filter's ToString() text after its WHERE.
                report.Parameters.AddRange(this.Parameters);
                return report;
            }

            public override string ToString()
            {
                // Gives the condition text for the WHERE clause, for example 1 = 1 AND d.oper_date
                // >= @start_date.
                return where.ToString();
            }
        }
    }
}
