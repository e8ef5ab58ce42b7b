/*
 * Shared base for the salesperson payment-method reports: a signed amount expression, a FROM
 * clause and PayFilter, which subclasses call before adding their own conditions, grouping and
 * sort. Payment names are pre-grouped by pay_way inside PayFrom, so each payment line joins at
 * most one name row and no amount is counted twice.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 营业员付款方式报表（汇总、明细）的基类：付款流水 t_rm_payflow p（营业员 p.sale_man，付款方式 p.pay_way），
    /// 付款金额按正数存放，sell_way 为 'B'（退货）的按负数计。条件：start_date、end_date（必填）、branch_no、
    /// branch_clsno（区域）、sale_id（营业员）、pay_way（付款方式）。
    /// </summary>
    public abstract class RptSaleManPayAppService<TDTO> : RptSalesReportAppService<TDTO> where TDTO : new()
    {
        /// <summary>付款流水 p 一行的金额（退货为负）</summary>
        protected const string PayAmt = "(CASE WHEN p.sell_way = 'B' THEN -ISNULL(p.pay_amount, 0) ELSE ISNULL(p.pay_amount, 0) END)";

        /// <summary>FROM：付款流水 p、机构 br、营业员 sm、付款方式名称 pw（同一付款方式有多行时取一个名称）</summary>
        protected const string PayFrom = " FROM t_rm_payflow p"
            + " LEFT JOIN t_bd_branch_info br ON br.branch_no = p.branch_no"
            + " LEFT JOIN t_rm_saleman sm ON sm.sale_id = p.sale_man"
            + " LEFT JOIN (SELECT pay_way, MAX(pay_name) AS pay_name FROM t_bd_payment_info GROUP BY pay_way) pw ON pw.pay_way = p.pay_way";

        /// <summary>日期、机构、营业员与付款方式条件</summary>
        protected SqlFilter PayFilter(ReportArgs args)
        {
            SqlFilter f = DateFilter(args, "p.oper_date");
            // The area condition refers to br, which exists only because PayFrom joins it, so SQL
            // using this filter needs that join.
            AddBranchFilters(f, args, "p.branch_no", "br.branch_clsno");
            // sale_id wins when both are given; sale_man is read only as a fallback and binds to
            // the same @sale_id.
            string saleId = Text(args.SearchParas, "sale_id") ?? Text(args.SearchParas, "sale_man");
            if (saleId != null)
            {
                f.Add("p.sale_man = @sale_id", "@sale_id", saleId);
            }
            string payWay = Text(args.SearchParas, "pay_way");
            if (payWay != null)
            {
                f.Add("p.pay_way = @pay_way", "@pay_way", payWay);
            }
            return f;
        }
    }
}
