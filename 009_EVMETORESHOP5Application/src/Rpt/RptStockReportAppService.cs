/*
 * Builds the SQL for stock-and-sales reports. StockSaleReport registers the date parameters and
 * renders the branch scope once as text with a {b} placeholder. It splices that text into both
 * arms of a UNION ALL subquery, which adds current stock rows to signed sales rows per branch and
 * item or barcode. The outer query joins item, class, brand, supplier and branch tables, applies
 * the slow-only or nonzero filter plus the item conditions, and groups by the caller's columns.
 * All values share one ReportSql.Parameters list, so the placeholder text can repeat without
 * duplicating parameters.
 */
using EVMETOR.ESHOP5.Application.Core;
using System;
using System.Data.SqlClient;
using System.Text;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 库存类报表（滞销、销售与库存、历史库存、商品日变动、月进销存）的基类。
    /// 查询条件取自请求 JSON，值一律作参数：
    /// <list type="bullet">
    /// <item>start_date、end_date：日期范围（yyyy-MM-dd，含两端的整天），需要它的报表在 CheckFilter 中要求</item>
    /// <item>branch_no 机构/仓库，item_clsno 类别（含下级类别），item_brand 品牌，supcust_no 主供应商，
    /// item_no 商品（货号或自编码）</item>
    /// </list>
    /// 区域操作员只看本区域（branch_clsno 以区域号开头）的机构，登录机构不是总部（前四位不为 0000）时只看
    /// 本机构（前四位相同）的数据。销售取 t_rm_saleflow（退货 sell_way = 'B' 记负），库存取 t_im_branch_stock。
    /// </summary>
    public abstract class RptStockReportAppService<TDTO> : DateRangeReportAppService<TDTO> where TDTO : new()
    {
        /// <summary>
        /// 机构范围：区域操作员限本区域的机构，非总部登录限本机构（前四位相同）；branch_no 条件给出时再限该机构
        /// </summary>
        protected static void AddBranchFilter(StringBuilder where, ReportSql report, ReportArgs args, string column)
        {
            // Wraps the caller's StringBuilder and the report's parameter list. Conditions added
            // here land in where, and their values land in report.Parameters.
            var f = new SqlFilter(where, report.Parameters);
            string area = LoginArea(args);
            // A regional operator is limited by area alone. The login-branch scope in the else
            // branch applies only when LoginArea returns null.
            if (area != null)
            {
                // For example, area 01 matches every branch whose branch_clsno starts with 01,
                // including sub-areas, through the parameter value 01%.
                f.Add(column + " IN (SELECT ba.branch_no FROM t_bd_branch_info ba WHERE ba.branch_clsno LIKE @area_no)", "@area_no", area + "%");
            }
            else
            {
                AddLoginBranchScope(f, args, column);
            }
            // branch_no narrows the result further inside whichever scope was chosen above.
            AddEqual(f, args, "branch_no", column);
        }

        /// <summary>
        /// 商品条件（商品表别名 i）：item_clsno 类别（含下级）、item_brand 品牌、supcust_no 主供应商、item_no 货号或自编码
        /// </summary>
        protected static void AddItemFilter(StringBuilder where, ReportSql report, ReportArgs args)
        {
            // The item conditions refer to alias i, so the calling SQL must join t_bd_item_info as
            // i. Null is passed where the sales base class passes its date format.
            AddItemFilters(new SqlFilter(where, report.Parameters), args, "i.item_no", null);
        }

        /// <summary>等值条件：name 给出时 column = @name</summary>
        protected static void AddEqual(StringBuilder where, ReportSql report, ReportArgs args, string name, string column)
        {
            AddEqual(new SqlFilter(where, report.Parameters), args, name, column);
        }

        /// <summary>带符号的销售数量与金额（退货记负），t_rm_saleflow 别名 f</summary>
        protected const string SignedSaleQty = "CASE WHEN f.sell_way = 'B' THEN -f.sale_qnty ELSE f.sale_qnty END";
        /// <summary>
        /// Neither expression uses ISNULL. A null sale_qnty or sale_money gives NULL, which SUM in
        /// the grouping query skips.
        /// </summary>
        protected const string SignedSaleAmt = "CASE WHEN f.sell_way = 'B' THEN -f.sale_money ELSE f.sale_money END";

        /// <summary>进销存汇总（t_da_jxc_daysum / t_da_jxc_month，别名 d）的入库：采购、配送入、调入、其他入</summary>
        protected const string JxcInQty = "ISNULL(d.purchase_qty, 0) + ISNULL(d.dist_in_qty, 0) + ISNULL(d.move_in_qty, 0) + ISNULL(d.other_in_qty, 0)";
        /// <summary>进销存汇总的出库（不含销售）：配送出、调出、其他出</summary>
        protected const string JxcOutQty = "ISNULL(d.dist_out_qty, 0) + ISNULL(d.move_out_qty, 0) + ISNULL(d.other_out_qty, 0)";
        /// <summary>进销存汇总的销售：批发与零售</summary>
        protected const string JxcSaleQty = "ISNULL(d.wholesale_qty, 0) + ISNULL(d.retail_qty, 0)";
        protected const string JxcSaleAmt = "ISNULL(d.wholesale_amt, 0) + ISNULL(d.retail_amt, 0)";

        /// <summary>商品的维表：类别 c、品牌 b、主供应商 s（商品表别名 i）</summary>
        protected const string ItemJoins =
              " LEFT JOIN t_bd_item_cls c ON c.item_clsno = i.item_clsno"
            + " LEFT JOIN t_bd_item_brand b ON b.item_brand = i.item_brand"
            + " LEFT JOIN t_bd_supcust_info s ON s.supcust_no = i.main_supcust AND s.supcust_flag = 'S'";

        /// <summary>
        /// 每个机构、商品在 [@start_date, @end_date) 的销售与当前库存（列 branch_no、item_no、stock_qty、stock_amt、
        /// sale_qty、sale_amt），机构范围条件 branchWhere 作用于两边（列名 branch_no）
        /// </summary>
        protected static string StockAndSaleByBranchItem(string branchWhere)
        {
            // Both arms return the same six columns. Stock rows carry zero sales and sales rows
            // carry zero stock, and GROUP BY adds them. Example: stock 10 at cost 2.5, plus a sale
            // of 3 and a return of 1, becomes stock_qty 10, stock_amt 25 and sale_qty 2. A null
            // cost_price counts as 0. The CASTs give the zero columns fixed decimal types for the
            // union, and WHERE 1 = 1 gives the spliced branch text a clause to follow.
            return "SELECT k.branch_no, k.item_no, SUM(k.stock_qty) AS stock_qty, SUM(k.stock_amt) AS stock_amt,"
                + " SUM(k.sale_qty) AS sale_qty, SUM(k.sale_amt) AS sale_amt FROM ("
                + " SELECT st.branch_no, st.item_no, st.stock_qty, st.stock_qty * ISNULL(st.cost_price, 0) AS stock_amt,"
                + " CAST(0 AS decimal(18, 4)) AS sale_qty, CAST(0 AS decimal(18, 2)) AS sale_amt"
                + " FROM t_im_branch_stock st WHERE 1 = 1" + branchWhere.Replace("{b}", "st.branch_no")
                + " UNION ALL"
                + " SELECT f.branch_no, f.item_no, CAST(0 AS decimal(18, 4)), CAST(0 AS decimal(18, 2)), "
                + SignedSaleQty + ", " + SignedSaleAmt
                + " FROM t_rm_saleflow f WHERE f.oper_date >= @start_date AND f.oper_date < @end_date"
                + branchWhere.Replace("{b}", "f.branch_no")
                + ") k GROUP BY k.branch_no, k.item_no";
        }

        /// <summary>机构范围条件的文本，机构列写作 {b}（供 StockAndSaleByBranchItem 等子查询套用）</summary>
        protected static string BranchWhere(ReportSql report, ReportArgs args)
        {
            var where = new StringBuilder();
            // Renders the branch conditions once, using {b} as the column. Their parameters are
            // added to report.Parameters here, so the same text can be pasted into several
            // subqueries that share them.
            AddBranchFilter(where, report, args, "{b}");
            return where.ToString();
        }

        /// <summary>
        /// 销售与库存类报表：每个机构、商品（byBarcode 时为机构、商品、条码）在日期范围内的销售与当前库存（子查询 x，
        /// 列 stock_qty、stock_amt（条码时无）、sale_qty、sale_amt），连商品 i、类别 c、品牌 b、供应商 s、机构 br，
        /// 条码时再连条码 ib、颜色 co、尺码 sz；按 select、groupBy 汇总。
        /// slowOnly 时只取滞销的行：库存大于 0 且期间销量不超过 max_sale_qty（缺省 0），否则取有库存或有销售的行。
        /// </summary>
        protected static ReportSql StockSaleReport(ReportArgs args, bool byBarcode, bool slowOnly, string select,
            string groupBy, string defaultOrderBy)
        {
            var report = new ReportSql { DefaultOrderBy = defaultOrderBy };
            // Registers @start_date and @end_date, which the sales arm of the source subquery
            // compares oper_date against.
            AddDateRange(report, args);
            string branchWhere = BranchWhere(report, args);
            var where = new StringBuilder();
            if (slowOnly)
            {
                where.Append("x.stock_qty > 0 AND x.sale_qty <= @max_sale_qty");
                // A missing max_sale_qty becomes 0. With 0, stock 5 and net sales 0 is kept and
                // net sales 1 is dropped. Net sales of -2, where returns exceed sales, is also
                // kept.
                report.Parameters.Add(new SqlParameter("@max_sale_qty", Number(args.SearchParas, "max_sale_qty") ?? 0m));
            }
            else
            {
                where.Append("(x.stock_qty <> 0 OR x.sale_qty <> 0 OR x.sale_amt <> 0)");
            }
            // The item conditions go on alias i of the outer query, after the source has been
            // grouped per branch and item.
            AddItemFilter(where, report, args);

            // The barcode source has no stock_amt column, so select lists for barcode reports must
            // not sum it.
            string source = byBarcode ? StockAndSaleByBranchBarcode(branchWhere) : StockAndSaleByBranchItem(branchWhere);
            // The INNER JOIN drops source rows whose item_no has no t_bd_item_info record. The
            // LEFT JOINs keep rows with no class, brand, supplier, branch or barcode record and
            // leave those names null. WHERE runs before GROUP BY, so the slow-only test applies
            // per branch and item, not per output group.
            report.Sql = "SELECT " + select + " FROM (" + source + ") x"
                + " INNER JOIN t_bd_item_info i ON i.item_no = x.item_no" + ItemJoins
                + " LEFT JOIN t_bd_branch_info br ON br.branch_no = x.branch_no"
                + (byBarcode
                    ? " LEFT JOIN t_bd_item_barcode ib ON ib.item_no = x.item_no AND ib.item_barcode = x.item_barcode"
                      + " LEFT JOIN t_bd_color_code co ON co.color_id = ib.color_id"
                      + " LEFT JOIN t_bd_size_code sz ON sz.size_id = ib.size_id"
                    : "")
                + " WHERE " + where
                + " GROUP BY " + groupBy;
            return report;
        }

        /// <summary>
        /// 每个机构、商品、条码在 [@start_date, @end_date) 的销售与当前条码库存 t_im_barcode_stock（列 branch_no、item_no、
        /// item_barcode、stock_qty、sale_qty、sale_amt）；只取有条码的销售行
        /// </summary>
        protected static string StockAndSaleByBranchBarcode(string branchWhere)
        {
            // Has the same union shape as StockAndSaleByBranchItem but is keyed by barcode and has
            // no stock amount. Sales with a null or empty item_barcode are excluded, while barcode
            // stock is included regardless.
            return "SELECT k.branch_no, k.item_no, k.item_barcode, SUM(k.stock_qty) AS stock_qty,"
                + " SUM(k.sale_qty) AS sale_qty, SUM(k.sale_amt) AS sale_amt FROM ("
                + " SELECT bs.branch_no, bs.item_no, bs.item_barcode, bs.stock_qty,"
                + " CAST(0 AS decimal(18, 4)) AS sale_qty, CAST(0 AS decimal(18, 2)) AS sale_amt"
                + " FROM t_im_barcode_stock bs WHERE 1 = 1" + branchWhere.Replace("{b}", "bs.branch_no")
                + " UNION ALL"
                + " SELECT f.branch_no, f.item_no, f.item_barcode, CAST(0 AS decimal(18, 4)), "
                + SignedSaleQty + ", " + SignedSaleAmt
                + " FROM t_rm_saleflow f WHERE f.oper_date >= @start_date AND f.oper_date < @end_date"
                + " AND f.item_barcode IS NOT NULL AND f.item_barcode <> ''"
                + branchWhere.Replace("{b}", "f.branch_no")
                + ") k GROUP BY k.branch_no, k.item_no, k.item_barcode";
        }

        /// <summary>把日期范围作为 @start_date、@end_date（结束日次日 0 点）加入参数</summary>
        protected static void AddDateRange(ReportSql report, ReportArgs args)
        {
            DateTime start, endExclusive;
            // The end is exclusive, so a sale at 23:59 on the end day is counted, while one at
            // midnight after it is not.
            DateRange(args, out start, out endExclusive);
            report.Parameters.Add(new SqlParameter("@start_date", start));
            report.Parameters.Add(new SqlParameter("@end_date", endExclusive));
        }
    }
}
