/*
 * Item report for purchase receipts. Build receives the select list, grouping and order, and the
 * SELECT aliases match the properties of RptPurchaseItemQueryItemDTO.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Pur
{
    /// <summary>
    /// 采购进货查询[商品]的一行
    /// </summary>
    public class RptPurchaseItemQueryItemDTO
    {
        public string item_no { get; set; }
        public string item_name { get; set; }
        public string item_subno { get; set; }
        public string unit_no { get; set; }
        public string item_size { get; set; }
        public decimal? in_qty { get; set; }
        public decimal? in_amt { get; set; }
    }

    /// <summary>
    /// 采购进货查询[商品]
    /// </summary>
    public class RptPurchaseItemQueryItemAppService : PurSheetReportAppService<RptPurchaseItemQueryItemDTO>
    {
        /// <summary>
        /// 已审核的采购收货单（PI）按商品合计数量（real_qty）与金额（sub_amt）；条件见 PurSheetReportAppService
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            // Grouping is on d.item_no rather than i.item_no, so a detail line whose item is
            // absent from t_bd_item_info still forms its own row, with NULL name, sub-number, unit
            // and size. Those descriptive columns go through MAX only to satisfy the GROUP BY.
            return Build(args, new[] { Receipt },
                "d.item_no AS item_no, MAX(i.item_name) AS item_name, MAX(i.item_subno) AS item_subno,"
                + " MAX(i.unit_no) AS unit_no, MAX(i.item_size) AS item_size,"
                + " SUM(d.real_qty) AS in_qty, SUM(d.sub_amt) AS in_amt",
                "d.item_no", "t.[item_no]");
        }
    }
}
