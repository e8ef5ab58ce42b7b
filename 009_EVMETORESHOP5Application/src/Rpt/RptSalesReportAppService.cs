using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Common;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 销售类报表（销售汇总、ABC 分类、区域销售、营业员付款方式）的基类。查询条件（请求 JSON 的属性）：
    /// <list type="bullet">
    /// <item>start_date、end_date（必填，yyyy-MM-dd，含两端的整天）</item>
    /// <item>branch_no 门店/仓库，branch_clsno 区域（含下级区域）</item>
    /// <item>item_clsno 类别（含下级类别），item_brand 品牌，supcust_no 主供应商，item_no 商品（货号或自编码）</item>
    /// </list>
    /// 登录机构不是总部（前四位不为 0000）时只取该机构（前四位相同）的数据；区域操作员只取其区域的门店。
    /// 销售流水 t_rm_saleflow 的数量、金额按正数存放，sell_way 为 'B'（退货）的行按负数计。
    /// </summary>
    public abstract class RptSalesReportAppService<TDTO> : BaseReportAppService<TDTO> where TDTO : new()
    {
        public const string DateRangeMissing = "请选择查询的开始日期和结束日期！";
        public const string DateRangeInvalid = "开始日期不能晚于结束日期！";

        private const string HeadOffice = "0000";

        /// <summary>销售流水 s 一行的数量（退货为负）</summary>
        protected const string FlowQty = "(CASE WHEN s.sell_way = 'B' THEN -ISNULL(s.sale_qnty, 0) ELSE ISNULL(s.sale_qnty, 0) END)";

        /// <summary>销售流水 s 一行的金额（退货为负）</summary>
        protected const string FlowAmt = "(CASE WHEN s.sell_way = 'B' THEN -ISNULL(s.sale_money, 0) ELSE ISNULL(s.sale_money, 0) END)";

        /// <summary>销售流水 s 一行的毛利：金额减数量乘成本价</summary>
        protected const string FlowProfit = "(CASE WHEN s.sell_way = 'B' THEN -1 ELSE 1 END * (ISNULL(s.sale_money, 0) - ISNULL(s.sale_qnty, 0) * ISNULL(s.cost_price, 0)))";

        /// <summary>日汇总 d 一行的销售数量：批发加零售</summary>
        protected const string DaysumQty = "(ISNULL(d.wholesale_qty, 0) + ISNULL(d.retail_qty, 0))";

        /// <summary>日汇总 d 一行的销售金额：批发加零售</summary>
        protected const string DaysumAmt = "(ISNULL(d.wholesale_amt, 0) + ISNULL(d.retail_amt, 0))";

        /// <summary>日汇总 d 一行的毛利</summary>
        protected const string DaysumProfit = "ISNULL(d.avg_profit_amt, 0)";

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
        public virtual string CheckFilter(Dictionary<string, JToken> searchParas)
        {
            DateTime start, end;
            if (!ReadDate(searchParas, "start_date", out start) || !ReadDate(searchParas, "end_date", out end))
            {
                return DateRangeMissing;
            }
            return start > end ? DateRangeInvalid : null;
        }

        /// <summary>
        /// 新的查询条件：dateColumn 在起止日期内（含结束日的整天）。缺少日期时抛出 ArgumentException（Query 等已先检查）。
        /// </summary>
        protected SqlFilter DateFilter(ReportArgs args, string dateColumn)
        {
            string err = CheckFilter(args.SearchParas);
            if (err != null)
            {
                throw new ArgumentException(err);
            }
            DateTime start, end;
            ReadDate(args.SearchParas, "start_date", out start);
            ReadDate(args.SearchParas, "end_date", out end);
            var f = new SqlFilter();
            f.Add(dateColumn + " >= @start_date", "@start_date", start);
            f.Add(dateColumn + " < @end_date", "@end_date", end.AddDays(1));
            return f;
        }

        /// <summary>
        /// 机构条件：登录机构、区域操作员的范围，branch_no 与 branch_clsno。branchColumn 为数据的机构列，
        /// areaColumn 为其机构档案（t_bd_branch_info）的区域列。
        /// </summary>
        protected static void AddBranchFilters(SqlFilter f, ReportArgs args, string branchColumn, string areaColumn)
        {
            string loginBranch = (args.BranchNo ?? "").Trim();
            if (loginBranch.Length >= 4 && loginBranch.Substring(0, 4) != HeadOffice)
            {
                f.Add(branchColumn + " LIKE @login_branch", "@login_branch", loginBranch.Substring(0, 4) + "%");
            }
            if (args.IsAreaLogin && !string.IsNullOrWhiteSpace(args.AreaNo))
            {
                f.Add(areaColumn + " LIKE @login_area", "@login_area", args.AreaNo.Trim() + "%");
            }
            string branch = Text(args.SearchParas, "branch_no");
            if (branch != null)
            {
                f.Add(branchColumn + " = @branch_no", "@branch_no", branch);
            }
            string area = Text(args.SearchParas, "branch_clsno");
            if (area != null)
            {
                f.Add(areaColumn + " LIKE @branch_clsno", "@branch_clsno", area + "%");
            }
        }

        /// <summary>
        /// 商品条件：item_clsno（含下级类别）、item_brand、supcust_no（主供应商）、item_no（货号或自编码）。
        /// itemColumn 为数据的货号列，i 为其商品档案（t_bd_item_info）。
        /// </summary>
        protected static void AddItemFilters(SqlFilter f, ReportArgs args, string itemColumn)
        {
            string cls = Text(args.SearchParas, "item_clsno");
            if (cls != null)
            {
                f.Add("i.item_clsno LIKE @item_clsno", "@item_clsno", cls + "%");
            }
            string brand = Text(args.SearchParas, "item_brand");
            if (brand != null)
            {
                f.Add("i.item_brand = @item_brand", "@item_brand", brand);
            }
            string sup = Text(args.SearchParas, "supcust_no");
            if (sup != null)
            {
                f.Add("i.main_supcust = @supcust_no", "@supcust_no", sup);
            }
            string item = Text(args.SearchParas, "item_no");
            if (item != null)
            {
                f.Add("(" + itemColumn + " = @item_no OR i.item_subno = @item_no)", "@item_no", item);
            }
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
            string text = token.Type == JTokenType.Date
                ? token.Value<DateTime>().ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
                : token.ToString().Trim();
            return text.Length == 0 ? null : text;
        }

        /// <summary>数值条件；缺少、为空或不是数值时返回 defaultValue</summary>
        protected static decimal Number(Dictionary<string, JToken> searchParas, string name, decimal defaultValue)
        {
            string text = Text(searchParas, name);
            decimal value;
            return text != null && decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out value)
                ? value : defaultValue;
        }

        /// <summary>日期条件（只取日期部分）；缺少或不是日期时返回 false</summary>
        protected static bool ReadDate(Dictionary<string, JToken> searchParas, string name, out DateTime value)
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

        /// <summary>
        /// WHERE 条件与其参数
        /// </summary>
        protected sealed class SqlFilter
        {
            private readonly StringBuilder where = new StringBuilder("1 = 1");

            public SqlFilter()
            {
                this.Parameters = new List<SqlParameter>();
            }

            public List<SqlParameter> Parameters { get; private set; }

            /// <summary>加一个条件（AND）与它的参数</summary>
            public void Add(string condition, string parameterName, object value)
            {
                where.Append(" AND ").Append(condition);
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
                report.Parameters.AddRange(this.Parameters);
                return report;
            }

            public override string ToString()
            {
                return where.ToString();
            }
        }
    }
}
