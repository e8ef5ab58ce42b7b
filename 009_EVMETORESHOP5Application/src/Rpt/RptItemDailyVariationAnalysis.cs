/*
 * Reports each branch's daily movement of each item from the daily inventory summary, with
 * purchases, distribution, transfers and other movements in separate columns, and serves four
 * per-item lookups. QueryNew checks the filter, builds ReportArgs stamped with the caller's time
 * and hands them to Run. GetItemInventory, GetItemPurchaseInfo and GetItemSaleInfo go through
 * Lookup, which validates item_no and the optional dates, seeds @item_no and lets a lambda write
 * SQL scoped by LoginArgs; Load then runs it on a fresh repository and Rows converts the table.
 * GetItemInfo checks item_no itself and returns one record as data instead of rows.
 */
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using EVMETOR.ESHOP5.PublicComponent;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Web;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 商品日变动分析的一行：某机构某天某商品的期初、各类进出、销售与期末
    /// </summary>
    public class RptItemDailyVariationAnalysisDTO
    {
        public DateTime? oper_date { get; set; }
        public string branch_no { get; set; }
        public string branch_name { get; set; }
        public string item_no { get; set; }
        public string item_name { get; set; }
        public string item_subno { get; set; }
        public string unit_no { get; set; }
        public string item_size { get; set; }
        /// <summary>期初数量</summary>
        public decimal? begin_qty { get; set; }
        /// <summary>采购（净退货）</summary>
        public decimal? purchase_qty { get; set; }
        /// <summary>配送入</summary>
        public decimal? dist_in_qty { get; set; }
        /// <summary>调入</summary>
        public decimal? move_in_qty { get; set; }
        /// <summary>其他入（含盘盈）</summary>
        public decimal? other_in_qty { get; set; }
        /// <summary>入库合计</summary>
        public decimal? in_qty { get; set; }
        /// <summary>配送出</summary>
        public decimal? dist_out_qty { get; set; }
        /// <summary>调出</summary>
        public decimal? move_out_qty { get; set; }
        /// <summary>其他出（报损、领用、盘亏）</summary>
        public decimal? other_out_qty { get; set; }
        /// <summary>出库合计（不含销售）</summary>
        public decimal? out_qty { get; set; }
        /// <summary>销售：批发与零售（净退货）</summary>
        public decimal? sale_qty { get; set; }
        public decimal? sale_amt { get; set; }
        /// <summary>期末数量</summary>
        public decimal? end_qty { get; set; }
        /// <summary>期末金额</summary>
        public decimal? end_amt { get; set; }
    }

    /// <summary>
    /// 商品日变动分析：每个机构每天每个商品一行，取进销存日汇总 t_da_jxc_daysum，分列各类进出。
    /// 条件：start_date、end_date（必填）、branch_no、item_clsno、item_brand、supcust_no、item_no。
    /// 另有商品的库存、进货、销售与资料查询（GetItemInventory、GetItemPurchaseInfo、GetItemSaleInfo、GetItemInfo）。
    /// </summary>
    public class RptItemDailyVariationAnalysisAppService : RptStockReportAppService<RptItemDailyVariationAnalysisDTO>
    {
        /// <summary>商品资料以外的查询最多返回的行数</summary>
        public const int MaxInfoRows = 500;

        /// <summary>
        /// Same shape as the daily variation query but grouped by branch too, so each branch keeps
        /// its own row; the INNER JOIN drops summary rows whose item is missing from
        /// t_bd_item_info, while the LEFT JOIN keeps rows of branches with no branch record,
        /// leaving branch_name NULL.
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            var report = new ReportSql { DefaultOrderBy = "t.[oper_date], t.[branch_no], t.[item_no]" };
            AddDateRange(report, args);
            var where = new StringBuilder("d.oper_date >= @start_date AND d.oper_date < @end_date");
            AddBranchFilter(where, report, args, "d.branch_no");
            AddItemFilter(where, report, args);
            // branch_name sits in GROUP BY because it is selected without an aggregate; the totals
            // use the shared Jxc expressions, while each breakdown column is summed on its own
            // with ISNULL(…, 0).
            report.Sql = "SELECT d.oper_date, d.branch_no, br.branch_name, i.item_no, i.item_name, i.item_subno, i.unit_no, i.item_size,"
                + " SUM(ISNULL(d.init_qty, 0)) AS begin_qty,"
                + " SUM(ISNULL(d.purchase_qty, 0)) AS purchase_qty, SUM(ISNULL(d.dist_in_qty, 0)) AS dist_in_qty, SUM(ISNULL(d.move_in_qty, 0)) AS move_in_qty,"
                + " SUM(ISNULL(d.other_in_qty, 0)) AS other_in_qty, SUM(" + JxcInQty + ") AS in_qty,"
                + " SUM(ISNULL(d.dist_out_qty, 0)) AS dist_out_qty, SUM(ISNULL(d.move_out_qty, 0)) AS move_out_qty, SUM(ISNULL(d.other_out_qty, 0)) AS other_out_qty,"
                + " SUM(" + JxcOutQty + ") AS out_qty,"
                + " SUM(" + JxcSaleQty + ") AS sale_qty, SUM(" + JxcSaleAmt + ") AS sale_amt,"
                + " SUM(ISNULL(d.end_qty, 0)) AS end_qty, SUM(ISNULL(d.end_amt, 0)) AS end_amt"
                + " FROM t_da_jxc_daysum d"
                + " INNER JOIN t_bd_item_info i ON i.item_no = d.item_no"
                + " LEFT JOIN t_bd_branch_info br ON br.branch_no = d.branch_no"
                + " WHERE " + where
                + " GROUP BY d.oper_date, d.branch_no, br.branch_name, i.item_no, i.item_name, i.item_subno, i.unit_no, i.item_size";
            return report;
        }

        /// <summary>
        /// 按行号区间 minRowNum..maxRowNum 查询；now 为查询所用的当前时间
        /// </summary>
        public ResultResponse<RptItemDailyVariationAnalysisDTO> QueryNew(int minRowNum, int maxRowNum, string sort, bool isAsc,
            Dictionary<string, JToken> searchParas, string operId, string branchNo, string tradeType, bool isAreaLogin,
            string areaNo, DateTime now)
        {
            // A non-null message means the filter is unusable, so no query is built and the
            // message goes back as a failed response.
            string err = CheckFilter(searchParas);
            if (err != null)
            {
                return ResultResponse<RptItemDailyVariationAnalysisDTO>.Fail(err);
            }
            ReportArgs args = CreateArgs(searchParas, operId, branchNo, tradeType, isAreaLogin, areaNo);
            // Now comes from the caller rather than the clock, so the query works against the time
            // the caller chose.
            args.Now = now;
            // The row range, sort column and direction pass unchanged to Run.
            return Run(args, sort, isAsc, minRowNum, maxRowNum);
        }

        /// <summary>
        /// 商品的库存信息：item_no（必填）在各机构的当前库存、成本价与库存金额（t_im_branch_stock）；branch_no 只取该机构。
        /// 返回 { success, message, rows }。
        /// </summary>
        public object GetItemInventory(JObject args)
        {
            // Current stock per branch with no date filter: MAX picks one cost price when a branch
            // has several rows, and stock_amt treats a missing cost as 0, e.g. rows 10 at 2.5 and
            // 4 at NULL give stock_qty 14 and stock_amt 25.
            return Lookup(args, (report, ctx) =>
            {
                var where = new StringBuilder("st.item_no = @item_no");
                // ctx carries the request's values together with the current login's branch and
                // area, and is what AddBranchFilter receives here.
                AddBranchFilter(where, report, ctx, "st.branch_no");
                report.Sql = "SELECT st.branch_no, br.branch_name, SUM(st.stock_qty) AS stock_qty, MAX(st.cost_price) AS cost_price,"
                    + " SUM(st.stock_qty * ISNULL(st.cost_price, 0)) AS stock_amt"
                    + " FROM t_im_branch_stock st"
                    + " LEFT JOIN t_bd_branch_info br ON br.branch_no = st.branch_no"
                    + " WHERE " + where
                    + " GROUP BY st.branch_no, br.branch_name ORDER BY st.branch_no";
            });
        }

        /// <summary>
        /// 商品的进货信息：item_no（必填）已审核的采购收货（PI）与采购退货（RO）明细，新的在前（最多 MaxInfoRows 行）；
        /// 可选 start_date、end_date、branch_no。返回 { success, message, rows }。
        /// </summary>
        public object GetItemPurchaseInfo(JObject args)
        {
            return Lookup(args, (report, ctx) =>
            {
                // Only approved purchase receipts (PI) and purchase returns (RO) are listed; the
                // supplier join also requires supcust_flag 'S', so a record with another flag
                // leaves sup_name NULL.
                var where = new StringBuilder("d.item_no = @item_no AND m.trans_no IN ('PI', 'RO') AND m.approve_flag = '1'");
                AddOptionalDates(where, report, ctx, "m.oper_date");
                AddBranchFilter(where, report, ctx, "m.branch_no");
                // TOP applies after ORDER BY, so the newest MaxInfoRows lines are kept, with lines
                // of the same date ordered by sheet_no.
                report.Sql = "SELECT TOP " + MaxInfoRows + " m.sheet_no, m.trans_no, m.oper_date, m.branch_no, br.branch_name,"
                    + " m.supcust_no, s.sup_name, d.real_qty, d.valid_price, d.sub_amt"
                    + " FROM t_pm_sheet_master m"
                    + " INNER JOIN t_pm_sheet_detail d ON d.sheet_no = m.sheet_no"
                    + " LEFT JOIN t_bd_branch_info br ON br.branch_no = m.branch_no"
                    + " LEFT JOIN t_bd_supcust_info s ON s.supcust_no = m.supcust_no AND s.supcust_flag = 'S'"
                    + " WHERE " + where
                    + " ORDER BY m.oper_date DESC, m.sheet_no";
            });
        }

        /// <summary>
        /// 商品的销售信息：item_no（必填）每天每个机构的销量、销售金额（退货记负）与单数，新的在前（最多 MaxInfoRows 行）；
        /// 可选 start_date、end_date、branch_no。返回 { success, message, rows }。
        /// </summary>
        public object GetItemSaleInfo(JObject args)
        {
            return Lookup(args, (report, ctx) =>
            {
                var where = new StringBuilder("f.item_no = @item_no");
                // Dates restrict f.oper_date here and m.oper_date in the purchase query, which is
                // why AddOptionalDates takes the column name.
                AddOptionalDates(where, report, ctx, "f.oper_date");
                AddBranchFilter(where, report, ctx, "f.branch_no");
                // CONVERT style 120 to varchar(10) yields yyyy-mm-dd text, so all sales of one
                // calendar day merge and the descending sort on that text is chronological;
                // COUNT(DISTINCT f.flow_no) counts a receipt once however many lines it has.
                report.Sql = "SELECT TOP " + MaxInfoRows + " CONVERT(varchar(10), f.oper_date, 120) AS sale_date, f.branch_no, br.branch_name,"
                    + " SUM(" + SignedSaleQty + ") AS sale_qty, SUM(" + SignedSaleAmt + ") AS sale_amt,"
                    + " COUNT(DISTINCT f.flow_no) AS bill_count"
                    + " FROM t_rm_saleflow f"
                    + " LEFT JOIN t_bd_branch_info br ON br.branch_no = f.branch_no"
                    + " WHERE " + where
                    + " GROUP BY CONVERT(varchar(10), f.oper_date, 120), f.branch_no, br.branch_name"
                    + " ORDER BY CONVERT(varchar(10), f.oper_date, 120) DESC, f.branch_no";
            });
        }

        /// <summary>
        /// 商品资料信息：item_no（必填）的资料与类别、品牌、主供应商名称。返回 { success, message, data }（没有该商品时 success 为 false）。
        /// </summary>
        public object GetItemInfo(JObject args)
        {
            // A null args object takes the same failure path as a missing item_no.
            string itemNo = args == null ? null : Text(ToDic(args), "item_no");
            if (itemNo == null)
            {
                return new { success = false, message = string.Format(Message.ArgNull, "item_no") };
            }
            // ItemJoins supplies the c, b and s aliases used for class, brand and supplier names;
            // the item number travels as a parameter, not spliced into the SQL.
            DataTable table = Load("SELECT i.item_no, i.item_subno, i.item_name, i.item_subname, i.unit_no, i.item_size,"
                + " i.item_clsno, c.item_clsname, i.item_brand, b.item_brandname, i.main_supcust AS supcust_no, s.sup_name,"
                + " i.price, i.base_price, i.sale_price, i.vip_price, i.status, i.build_date, i.product_area, i.memo"
                + " FROM t_bd_item_info i" + ItemJoins
                + " WHERE i.item_no = @item_no",
                new List<SqlParameter> { new SqlParameter("@item_no", itemNo) });
            // No matching item gives success false with a message naming the item number, rather
            // than an empty data value.
            if (table.Rows.Count == 0)
            {
                return new { success = false, message = "商品【" + itemNo + "】不存在！" };
            }
            // data is the first row, as a column-to-value dictionary with DBNull turned into null.
            return new { success = true, message = string.Empty, data = Rows(table)[0] };
        }

        /// <summary>
        /// 以 item_no（必填）为条件的查询：fill 写出 SQL（@item_no 已在参数中），机构范围取当前登录
        /// </summary>
        private static object Lookup(JObject args, Action<ReportSql, ReportArgs> fill)
        {
            // Lookup returns early, without touching the database, when item_no is missing or the
            // dates are reversed.
            Dictionary<string, JToken> dic = ToDic(args);
            string itemNo = Text(dic, "item_no");
            if (itemNo == null)
            {
                return new { success = false, message = string.Format(Message.ArgNull, "item_no") };
            }
            // The order check runs only when both dates are given; either one alone is accepted
            // and limits just its own side.
            DateTime? start = ReadDate(dic, "start_date"), end = ReadDate(dic, "end_date");
            if (start != null && end != null && start > end)
            {
                return new { success = false, message = DateRangeInvalid };
            }
            var report = new ReportSql();
            // @item_no is added before fill runs, so every lambda can write its WHERE against
            // @item_no without adding the parameter.
            report.Parameters.Add(new SqlParameter("@item_no", itemNo));
            // fill writes report.Sql and may add parameters; the filled report is then run and its
            // rows returned.
            fill(report, LoginArgs(dic));
            return new { success = true, message = string.Empty, rows = Rows(Load(report.Sql, report.Parameters)) };
        }

        /// <summary>给出的 start_date、end_date（含两端的整天）作为条件</summary>
        private static void AddOptionalDates(StringBuilder where, ReportSql report, ReportArgs args, string column)
        {
            // Each bound is optional and independent of the other; Lookup has already rejected a
            // start later than the end.
            DateTime? start = ReadDate(args.SearchParas, "start_date"), end = ReadDate(args.SearchParas, "end_date");
            if (start != null)
            {
                where.Append(" AND " + column + " >= @start_date");
                report.Parameters.Add(new SqlParameter("@start_date", start.Value));
            }
            if (end != null)
            {
                where.Append(" AND " + column + " < @end_date");
                // The bound is the day after end_date used with <, making end_date inclusive: a
                // record at 18:30 on day D passes when end_date is D, since the bound is midnight
                // starting D+1.
                report.Parameters.Add(new SqlParameter("@end_date", end.Value.AddDays(1)));
            }
        }

        /// <summary>查询条件与当前登录的机构、区域</summary>
        private static ReportArgs LoginArgs(Dictionary<string, JToken> dic)
        {
            // Outside an HTTP request HttpContext.Current is null, so GlobalContext.Gvar is not
            // read and every login value becomes null, with the area flag false.
            GlobalVar gvar = HttpContext.Current == null ? null : GlobalContext.Gvar;
            return CreateArgs(dic, gvar == null ? null : gvar.OperId, gvar == null ? null : gvar.LoginBranchNo,
                gvar == null ? null : gvar.TradeType, gvar != null && gvar.IsAreaOper, gvar == null ? null : gvar.CBranchAearNo);
        }

        private static Dictionary<string, JToken> ToDic(JObject args)
        {
            // A null JObject becomes an empty dictionary, so the key lookups that follow find
            // nothing rather than fail.
            return args == null ? new Dictionary<string, JToken>() : args.Properties().ToDictionary(p => p.Name, p => p.Value);
        }

        private static DataTable Load(string sql, IEnumerable<SqlParameter> parameters)
        {
            // A repository is opened and disposed for each query, and only the first result set is
            // returned.
            using (var rep = new EvmetorRepository())
            {
                return rep.SqlQueryForDataTable(sql, parameters.ToArray()).Tables[0];
            }
        }

        private static List<Dictionary<string, object>> Rows(DataTable table)
        {
            // Each row becomes a dictionary keyed by column name; DBNull values become null so
            // serialized results show null instead of a DBNull object.
            return table.Rows.Cast<DataRow>()
                .Select(r => table.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => r[c] is DBNull ? null : r[c]))
                .ToList();
        }
    }
}
