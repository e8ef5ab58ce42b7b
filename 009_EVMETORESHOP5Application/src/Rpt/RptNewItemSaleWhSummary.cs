/*
 * Builds a report of new items, those whose build date falls in a range, with their sales in the
 * period and current stock per branch. Sales rows from the daily summary and stock rows from
 * branch stock are stacked with UNION ALL and grouped; filter f holds the period and produces the
 * report, while filter g holds build-date, branch and item conditions and its parameters are
 * appended afterwards.
 */
using EVMETOR.ESHOP5.Application.Core;
using System;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 新商品销售统计-仓库的一行
    /// </summary>
    public class RptNewItemSaleWhSummaryDTO
    {
        public string branch_no { get; set; }
        public string branch_name { get; set; }
        public string item_no { get; set; }
        public string item_name { get; set; }
        public string item_subno { get; set; }
        public string unit_no { get; set; }
        public string item_size { get; set; }
        public DateTime? build_date { get; set; }
        public decimal? sale_qty { get; set; }
        public decimal? sale_amt { get; set; }
        public decimal? stock_qty { get; set; }
    }

    /// <summary>
    /// 新商品销售统计-仓库
    /// </summary>
    public class RptNewItemSaleWhSummaryAppService : RptSalesReportAppService<RptNewItemSaleWhSummaryDTO>
    {
        /// <summary>
        /// 新商品销售统计-仓库：建档日期在 build_start_date～build_end_date（缺省为查询的起止日期）内的新商品，在每个机构（门店/仓库）的
        /// 销售数量、金额（日汇总 t_da_jxc_daysum 在起止日期内的批发加零售）与当前库存（t_im_branch_stock）；只列有销售或有库存的行
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            SqlFilter f = DateFilter(args, "d.oper_date");
            // inPeriod is the period condition as text, used only inside the sales side of the
            // union, so stock rows are not limited by date.
            string inPeriod = f.ToString();

            DateTime start, end, buildStart, buildEnd;
            ReadDate(args.SearchParas, "start_date", out start);
            ReadDate(args.SearchParas, "end_date", out end);
            // When no build range is given, the query period's start and end are used in its
            // place.
            if (!ReadDate(args.SearchParas, "build_start_date", out buildStart))
            {
                buildStart = start;
            }
            if (!ReadDate(args.SearchParas, "build_end_date", out buildEnd))
            {
                buildEnd = end;
            }
            SqlFilter g = new SqlFilter();
            g.Add("i.build_date >= @build_start_date", "@build_start_date", buildStart);
            // Adding a day makes build_end_date inclusive of that whole day.
            g.Add("i.build_date < @build_end_date", "@build_end_date", buildEnd.AddDays(1));
            // Branch and item conditions apply to the union's output x, so they narrow sales and
            // stock rows alike.
            AddBranchFilters(g, args, "x.branch_no", "br.branch_clsno");
            AddItemFilters(g, args, "x.item_no");

            // Each side fills the other's columns with 0, so 3 sold with 7 in stock becomes rows
            // (3, amount, 0) and (0, 0, 7) and groups to 3, amount, 7; HAVING drops groups where
            // all three sums are 0.
            string sql = "SELECT x.branch_no, br.branch_name, x.item_no, i.item_name, i.item_subno, i.unit_no, i.item_size, i.build_date,"
                + " SUM(x.sale_qty) AS sale_qty, SUM(x.sale_amt) AS sale_amt, SUM(x.stock_qty) AS stock_qty"
                + " FROM (SELECT d.branch_no, d.item_no, " + DaysumQty + " AS sale_qty, " + DaysumAmt + " AS sale_amt, 0 AS stock_qty"
                + " FROM t_da_jxc_daysum d WHERE " + inPeriod
                + " UNION ALL SELECT b.branch_no, b.item_no, 0, 0, ISNULL(b.stock_qty, 0) FROM t_im_branch_stock b) x"
                + " INNER JOIN t_bd_item_info i ON i.item_no = x.item_no"
                + " LEFT JOIN t_bd_branch_info br ON br.branch_no = x.branch_no"
                + " WHERE " + g
                + " GROUP BY x.branch_no, br.branch_name, x.item_no, i.item_name, i.item_subno, i.unit_no, i.item_size, i.build_date"
                + " HAVING SUM(x.sale_qty) <> 0 OR SUM(x.sale_amt) <> 0 OR SUM(x.stock_qty) <> 0";
            ReportSql report = f.ToReport(sql, "t.[branch_no], t.[sale_amt] DESC, t.[item_no]");
            // g's conditions reference @build_start_date and @build_end_date, so its parameters
            // must join those f placed in the report.
            report.Parameters.AddRange(g.Parameters);
            return report;
        }
    }
}
