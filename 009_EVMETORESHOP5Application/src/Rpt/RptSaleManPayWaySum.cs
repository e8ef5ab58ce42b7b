/*
 * Builds the summary salesperson payment-method report, one row per salesperson and payment
 * method, from the shared base's filter, FROM clause and signed amount.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 营业员付款方式汇总的一行
    /// </summary>
    public class RptSaleManPayWaySumDTO
    {
        public string sale_id { get; set; }
        public string saleman_name { get; set; }
        public string pay_way { get; set; }
        public string pay_name { get; set; }
        public decimal? pay_amount { get; set; }
    }

    /// <summary>
    /// 营业员付款方式汇总
    /// </summary>
    public class RptSaleManPayWaySumAppService : RptSaleManPayAppService<RptSaleManPayWaySumDTO>
    {
        /// <summary>
        /// 营业员付款方式汇总：付款流水 t_rm_payflow 在起止日期内按营业员与付款方式汇总付款金额（退货为负）；另可按 sale_id、pay_way 过滤
        /// </summary>
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            SqlFilter f = PayFilter(args);
            // Receipts and dates collapse into each salesperson and method, e.g. cash lines of 100
            // and 40 plus a 30 return ('B') give 110.
            string sql = "SELECT p.sale_man AS sale_id, MAX(sm.saleman_name) AS saleman_name, p.pay_way, MAX(pw.pay_name) AS pay_name,"
                + " SUM(" + PayAmt + ") AS pay_amount"
                + PayFrom
                + " WHERE " + f
                + " GROUP BY p.sale_man, p.pay_way";
            return f.ToReport(sql, "t.[sale_id], t.[pay_way]");
        }
    }
}
