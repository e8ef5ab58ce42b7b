/*
 * Supplier report for purchase receipts. Build receives the select list, grouping and order, and
 * the SELECT aliases match the properties of RptPurchaseItemQuerySupplyDTO.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Pur
{
    /// <summary>
    /// 采购进货查询[供应商]的一行
    /// </summary>
    public class RptPurchaseItemQuerySupplyDTO
    {
        public string supcust_no { get; set; }
        public string sup_name { get; set; }
        public decimal? in_qty { get; set; }
        public decimal? in_amt { get; set; }
    }

    /// <summary>
    /// 采购进货查询[供应商]
    /// </summary>
    public class RptPurchaseItemQuerySupplyAppService : PurSheetReportAppService<RptPurchaseItemQuerySupplyDTO>
    {
        /// <summary>
        /// 已审核的采购收货单（PI）按供应商合计数量（real_qty）与金额（sub_amt）；条件见 PurSheetReportAppService
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            // Grouping is on the header's supplier code. sup_name comes from a LEFT JOIN limited
            // to supcust_flag 'S', so a code with no supplier-flagged record still forms a row,
            // with a NULL name.
            return Build(args, new[] { Receipt },
                "m.supcust_no AS supcust_no, MAX(s.sup_name) AS sup_name,"
                + " SUM(d.real_qty) AS in_qty, SUM(d.sub_amt) AS in_amt",
                "m.supcust_no", "t.[supcust_no]");
        }
    }
}
