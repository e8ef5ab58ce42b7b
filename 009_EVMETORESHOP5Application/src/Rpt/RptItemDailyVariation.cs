/*
 * Builds the query for a daily item movement report: one row per day and item, with opening, in,
 * out, sales and closing figures summed from the daily inventory summary over every branch the
 * filters admit. GetReportSql fills a ReportSql with a default sort, the date parameters, branch
 * and item conditions and a grouped SELECT whose column aliases match the DTO property names, then
 * returns it to its caller.
 */
using EVMETOR.ESHOP5.Application.Core;
using System;
using System.Text;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 商品日变动的一行
    /// </summary>
    public class RptItemDailyVariationDTO
    {
        public DateTime? oper_date { get; set; }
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
        public decimal? sale_amt { get; set; }
        /// <summary>期末数量</summary>
        public decimal? end_qty { get; set; }
    }

    /// <summary>
    /// 商品日变动：每天每个商品一行（合计所选机构），取进销存日汇总 t_da_jxc_daysum。
    /// 条件：start_date、end_date（必填）、branch_no、item_clsno、item_brand、supcust_no、item_no。
    /// </summary>
    public class RptItemDailyVariationAppService : RptStockReportAppService<RptItemDailyVariationDTO>
    {
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            // The default sort names output columns through the alias t, not the source aliases d
            // and i.
            var report = new ReportSql { DefaultOrderBy = "t.[oper_date], t.[item_no]" };
            AddDateRange(report, args);
            // Half-open range, so rows dated exactly at @end_date are excluded; this method adds
            // neither parameter itself and relies on AddDateRange above for both.
            var where = new StringBuilder("d.oper_date >= @start_date AND d.oper_date < @end_date");
            AddBranchFilter(where, report, args, "d.branch_no");
            AddItemFilter(where, report, args);
            // Branch is not grouped, so each branch's row for a day and item adds into one; ISNULL
            // makes a group whose values are all NULL sum to 0 instead of NULL, e.g. end_qty 5 and
            // NULL give 5, while NULL and NULL give 0.
            report.Sql = "SELECT d.oper_date, i.item_no, i.item_name, i.item_subno, i.unit_no, i.item_size,"
                + " SUM(ISNULL(d.init_qty, 0)) AS begin_qty, SUM(" + JxcInQty + ") AS in_qty, SUM(" + JxcOutQty + ") AS out_qty,"
                + " SUM(" + JxcSaleQty + ") AS sale_qty, SUM(" + JxcSaleAmt + ") AS sale_amt, SUM(ISNULL(d.end_qty, 0)) AS end_qty"
                + " FROM t_da_jxc_daysum d"
                + " INNER JOIN t_bd_item_info i ON i.item_no = d.item_no"
                + " WHERE " + where
                + " GROUP BY d.oper_date, i.item_no, i.item_name, i.item_subno, i.unit_no, i.item_size";
            return report;
        }
    }
}
