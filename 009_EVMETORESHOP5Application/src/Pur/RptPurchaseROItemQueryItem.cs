/*
 * Item report for purchase returns. It has the same shape as the receipt version, but passes
 * Return and writes its sums to ret_qty and ret_amt.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Pur
{
    /// <summary>
    /// 采购退货查询[商品]的一行
    /// </summary>
    public class RptPurchaseROItemQueryItemDTO
    {
        public string item_no { get; set; }
        public string item_name { get; set; }
        public string item_subno { get; set; }
        public string unit_no { get; set; }
        public string item_size { get; set; }
        public decimal? ret_qty { get; set; }
        public decimal? ret_amt { get; set; }
    }

    /// <summary>
    /// 采购退货查询[商品]
    /// </summary>
    public class RptPurchaseROItemQueryItemAppService : PurSheetReportAppService<RptPurchaseROItemQueryItemDTO>
    {
        /// <summary>
        /// 已审核的采购退货单（RO）按商品合计数量（real_qty）与金额（sub_amt）；条件见 PurSheetReportAppService
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            // Grouping is on d.item_no rather than i.item_no, so a returned line whose item is
            // absent from t_bd_item_info still forms a row, with NULL name, sub-number, unit and
            // size. The descriptive columns go through MAX only to satisfy the GROUP BY.
            return Build(args, new[] { Return },
                "d.item_no AS item_no, MAX(i.item_name) AS item_name, MAX(i.item_subno) AS item_subno,"
                + " MAX(i.unit_no) AS unit_no, MAX(i.item_size) AS item_size,"
                + " SUM(d.real_qty) AS ret_qty, SUM(d.sub_amt) AS ret_amt",
                "d.item_no", "t.[item_no]");
        }
    }
}
