/*
 * Counts gift certificates per day with one UNION ALL query. Each half has its own WHERE text, and
 * both share the parameter set of the date filter. The login-branch, branch and cert-code
 * conditions are added to both halves in step, so the two series always cover the same branches
 * and certificate sets.
 */
using EVMETOR.ESHOP5.Application.Core;
using System.Text;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 优惠券统计[销售数量分析]：券（t_rm_gift_certificate）按天的张数，两组（category）：
    /// “发券”按发券时间 oper_date 与发券门店 send_branch，“用券”（status '1'）按使用时间 pay_date 与使用门店 use_branch；
    /// name 为日期 yyyy-MM-dd，value 为张数。
    /// 条件：start_date、end_date 必填；branch_no 门店、cert_code 券套可选；登录机构不是总部时只取该机构。
    /// </summary>
    public class ChartCouponAnalysisAppService : RptSalesReportAppService<BaseChartWithCategoryDTO>
    {
        public const string Issued = "发券";
        public const string Used = "用券";

        protected override ReportSql GetReportSql(ReportArgs args)
        {
            // Only f's WHERE text is copied into issued, at this point. Later conditions are
            // appended to the two builders, while f still collects their parameters.
            SqlFilter f = DateFilter(args, "g.oper_date");
            var issued = new StringBuilder(f.ToString());
            // The used half repeats the date window on pay_date with the same parameter names, so
            // it needs no parameters of its own; the end bound is exclusive.
            var used = new StringBuilder("1 = 1 AND g.status = '1' AND g.pay_date >= @start_date AND g.pay_date < @end_date");

            string loginBranch = (args.BranchNo ?? "").Trim();
            // For example, login '01020001' limits both halves to branches starting '0102'. A code
            // starting '0000', or shorter than four characters, adds no limit.
            if (loginBranch.Length >= 4 && loginBranch.Substring(0, 4) != "0000")
            {
                issued.Append(" AND g.send_branch LIKE @login_branch");
                used.Append(" AND g.use_branch LIKE @login_branch");
                f.AddParameter("@login_branch", loginBranch.Substring(0, 4) + "%");
            }
            string branch = Text(args.SearchParas, "branch_no");
            if (branch != null)
            {
                issued.Append(" AND g.send_branch = @branch_no");
                used.Append(" AND g.use_branch = @branch_no");
                f.AddParameter("@branch_no", branch);
            }
            string certCode = Text(args.SearchParas, "cert_code");
            if (certCode != null)
            {
                issued.Append(" AND g.cert_code = @cert_code");
                used.Append(" AND g.cert_code = @cert_code");
                f.AddParameter("@cert_code", certCode);
            }

            // COUNT is cast to decimal to fit the value property. CONVERT style 120 cut to ten
            // characters leaves the date as the label. UNION ALL keeps each certificate in both
            // series when it was issued and used in the window.
            string sql = "SELECT x.category, x.name, CAST(COUNT(1) AS decimal(18, 2)) AS value FROM ("
                + "SELECT '" + Issued + "' AS category, CONVERT(varchar(10), g.oper_date, 120) AS name"
                + " FROM t_rm_gift_certificate g WHERE " + issued
                + " UNION ALL SELECT '" + Used + "' AS category, CONVERT(varchar(10), g.pay_date, 120) AS name"
                + " FROM t_rm_gift_certificate g WHERE " + used
                + ") x GROUP BY x.category, x.name";
            // The default order is by date, then by series.
            return f.ToReport(sql, "name, category");
        }
    }
}
