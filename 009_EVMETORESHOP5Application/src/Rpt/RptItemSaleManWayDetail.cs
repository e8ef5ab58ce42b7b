/*
 * Builds the detail salesperson payment-method report: one row per salesperson, receipt and
 * payment method from the payment flow. GetReportSql starts from PayFilter's shared conditions,
 * adds an optional receipt number, and passes the SQL and default sort to the filter's ToReport.
 */
using EVMETOR.ESHOP5.Application.Core;
using System;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 营业员付款方式明细的一行
    /// </summary>
    public class RptSaleManPayWayDetailDTO
    {
        public string sale_id { get; set; }
        public string saleman_name { get; set; }
        public string flow_no { get; set; }
        public DateTime? oper_date { get; set; }
        public string pay_way { get; set; }
        public string pay_name { get; set; }
        public decimal? pay_amount { get; set; }
    }

    /// <summary>
    /// 营业员付款方式明细
    /// </summary>
    public class RptItemSaleManWayDetailAppService : RptSaleManPayAppService<RptSaleManPayWayDetailDTO>
    {
        /// <summary>
        /// 营业员付款方式明细：付款流水 t_rm_payflow 在起止日期内每个营业员每张小票每种付款方式的付款金额（退货为负）；另可按 sale_id、pay_way、flow_no 过滤
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            SqlFilter f = PayFilter(args);
            string flow = Text(args.SearchParas, "flow_no");
            if (flow != null)
            {
                // The receipt condition and its parameter are carried by f together with the
                // shared ones.
                f.Add("p.flow_no = @flow_no", "@flow_no", flow);
            }
            // Several payment lines of one method on one receipt sum into one row with returns
            // ('B') subtracted, e.g. 50 paid and 20 returned give 30; names and time come from MAX
            // because they are not grouped.
            string sql = "SELECT p.sale_man AS sale_id, MAX(sm.saleman_name) AS saleman_name, p.flow_no, MAX(p.oper_date) AS oper_date,"
                + " p.pay_way, MAX(pw.pay_name) AS pay_name, SUM(" + PayAmt + ") AS pay_amount"
                + PayFrom
                + " WHERE " + f
                + " GROUP BY p.sale_man, p.flow_no, p.pay_way";
            return f.ToReport(sql, "t.[sale_id], t.[oper_date], t.[flow_no], t.[pay_way]");
        }
    }
}
