/*
 * Per-sheet report for purchase receipts. Build receives the select list, grouping and order, and
 * the SELECT aliases match the properties of RptPurchaseItemQuerySheetDTO.
 */
using EVMETOR.ESHOP5.Application.Core;
using System;

namespace EVMETOR.ESHOP5.Application.Pur
{
    /// <summary>
    /// 采购进货查询[单据]的一行
    /// </summary>
    public class RptPurchaseItemQuerySheetDTO
    {
        public string sheet_no { get; set; }
        public DateTime? oper_date { get; set; }
        public string branch_no { get; set; }
        public string branch_name { get; set; }
        public string supcust_no { get; set; }
        public string sup_name { get; set; }
        /// <summary>
        /// 来源单号（采购订单）
        /// </summary>
        public string voucher_no { get; set; }
        public decimal? in_qty { get; set; }
        public decimal? in_amt { get; set; }
    }

    /// <summary>
    /// 采购进货查询[单据]
    /// </summary>
    public class RptPurchaseItemQuerySheetAppService : PurSheetReportAppService<RptPurchaseItemQuerySheetDTO>
    {
        /// <summary>
        /// 已审核的采购收货单（PI）按收货单合计数量（real_qty）与金额（sub_amt）；条件见 PurSheetReportAppService
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            // Only m.sheet_no is grouped, so the header fields (date, branch, supplier, voucher)
            // still pass through MAX to satisfy the GROUP BY. Branch and supplier names come from
            // LEFT JOINs and are NULL when there is no match. The supplier record must also be
            // flagged 'S'. Default order is date, then sheet number.
            return Build(args, new[] { Receipt },
                "m.sheet_no AS sheet_no, MAX(m.oper_date) AS oper_date, MAX(m.branch_no) AS branch_no, MAX(br.branch_name) AS branch_name,"
                + " MAX(m.supcust_no) AS supcust_no, MAX(s.sup_name) AS sup_name, MAX(m.voucher_no) AS voucher_no,"
                + " SUM(d.real_qty) AS in_qty, SUM(d.sub_amt) AS in_amt",
                "m.sheet_no", "t.[oper_date], t.[sheet_no]");
        }
    }
}
