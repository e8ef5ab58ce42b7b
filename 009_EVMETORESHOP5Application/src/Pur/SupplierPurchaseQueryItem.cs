/*
 * Supplier-and-item report that covers receipts and returns in a single query. Build receives both
 * sheet types, and the conditional sums put each kind into its own pair of columns of
 * SupplierPurchaseQueryItemDTO.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Pur
{
    /// <summary>
    /// 供应商进货查询[商品]的一行
    /// </summary>
    public class SupplierPurchaseQueryItemDTO
    {
        public string supcust_no { get; set; }
        public string sup_name { get; set; }
        public string item_no { get; set; }
        public string item_name { get; set; }
        public string item_subno { get; set; }
        public string unit_no { get; set; }
        public string item_size { get; set; }
        public decimal? in_qty { get; set; }
        public decimal? in_amt { get; set; }
        public decimal? ret_qty { get; set; }
        public decimal? ret_amt { get; set; }
    }

    /// <summary>
    /// 供应商进货查询[商品]
    /// </summary>
    public class SupplierPurchaseQueryItemAppService : PurSheetReportAppService<SupplierPurchaseQueryItemDTO>
    {
        /// <summary>
        /// 已审核的采购收货单（PI）与采购退货单（RO）按供应商、商品合计：收货数量与金额（in_qty、in_amt），
        /// 退货数量与金额（ret_qty、ret_amt）；条件见 PurSheetReportAppService
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            // Both PI and RO sheets pass the filter, and each CASE sorts a line by its header's
            // type. For example, a supplier and item with a PI line of 10 and an RO line of 2 give
            // in_qty 10 and ret_qty 2 in one row. The literals 'PI' and 'RO' must stay equal to
            // Receipt and Return, or the sums come out 0. Returns are not netted against receipts.
            return Build(args, new[] { Receipt, Return },
                "m.supcust_no AS supcust_no, MAX(s.sup_name) AS sup_name, d.item_no AS item_no, MAX(i.item_name) AS item_name,"
                + " MAX(i.item_subno) AS item_subno, MAX(i.unit_no) AS unit_no, MAX(i.item_size) AS item_size,"
                + " SUM(CASE WHEN m.trans_no = 'PI' THEN d.real_qty ELSE 0 END) AS in_qty,"
                + " SUM(CASE WHEN m.trans_no = 'PI' THEN d.sub_amt ELSE 0 END) AS in_amt,"
                + " SUM(CASE WHEN m.trans_no = 'RO' THEN d.real_qty ELSE 0 END) AS ret_qty,"
                + " SUM(CASE WHEN m.trans_no = 'RO' THEN d.sub_amt ELSE 0 END) AS ret_amt",
                "m.supcust_no, d.item_no", "t.[supcust_no], t.[item_no]");
        }
    }
}
