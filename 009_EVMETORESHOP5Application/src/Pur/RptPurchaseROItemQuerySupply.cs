/*
 * Supplier report for purchase returns. It has the same shape as the receipt version, but passes
 * Return and writes its sums to ret_qty and ret_amt.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Pur
{
    /// <summary>
    /// 采购退货查询[供应商]的一行
    /// </summary>
    public class RptPurchaseROItemQuerySupplyDTO
    {
        public string supcust_no { get; set; }
        public string sup_name { get; set; }
        public decimal? ret_qty { get; set; }
        public decimal? ret_amt { get; set; }
    }

    /// <summary>
    /// 采购退货查询[供应商]
    /// </summary>
    public class RptPurchaseROItemQuerySupplyAppService : PurSheetReportAppService<RptPurchaseROItemQuerySupplyDTO>
    {
        /// <summary>
        /// 已审核的采购退货单（RO）按供应商合计数量（real_qty）与金额（sub_amt）；条件见 PurSheetReportAppService
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            // Grouping is on the header's supplier code. The name join is limited to supcust_flag
            // 'S', so a code with no supplier-flagged record still forms a row, with a NULL name.
            return Build(args, new[] { Return },
                "m.supcust_no AS supcust_no, MAX(s.sup_name) AS sup_name,"
                + " SUM(d.real_qty) AS ret_qty, SUM(d.sub_amt) AS ret_amt",
                "m.supcust_no", "t.[supcust_no]");
        }
    }
}
