/*
 * Builds the SQL for the daily sales report: sale-flow lines from t_rm_saleflow grouped by branch
 * and calendar day. Quantity and amount are summed through the base class's FlowQty and FlowAmt
 * expressions. The date, branch and item conditions all go into one SqlFilter, which then turns
 * the query and its default ordering into the report.
 */
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Application.Rpt;
using System;

namespace EVMETOR.ESHOP5.Application.WeiXin
{
    /// <summary>
    /// 微信销售日报的一行：一个门店一天的销售
    /// </summary>
    public class WRptSaleDailyDTO
    {
        public string branch_no { get; set; }
        public string branch_name { get; set; }
        public DateTime? oper_date { get; set; }
        public decimal? sale_qty { get; set; }
        public decimal? sale_amt { get; set; }
    }

    /// <summary>
    /// 微信销售日报：销售流水 t_rm_saleflow 按门店、日期汇总的销售数量与金额（退货为负）。
    /// 条件：start_date、end_date 必填；branch_no、branch_clsno、item_clsno、item_brand、supcust_no、item_no 可选；
    /// 登录机构不是总部时只取该机构。默认按日期、门店排序。
    /// </summary>
    public class WRptSaleDailyAppService : RptSalesReportAppService<WRptSaleDailyDTO>
    {
        protected override ReportSql GetReportSql(ReportArgs args)
        {
            SqlFilter f = DateFilter(args, "s.oper_date");
            // The branch-class condition names br.branch_clsno, so the join to t_bd_branch_info
            // under the alias br must stay in the query.
            AddBranchFilters(f, args, "s.branch_no", "br.branch_clsno");
            AddItemFilters(f, args, "s.item_no");
            // Style 120 puts the date first as yyyy-mm-dd, so the first ten characters are the day
            // alone. Casting back to datetime drops the time, so a sale at 14:30 groups with that
            // day's midnight.
            const string day = "CAST(CONVERT(varchar(10), s.oper_date, 120) AS datetime)";
            // branch_name is taken with MAX because the query groups only by branch number and
            // day.
            string sql = "SELECT s.branch_no, MAX(br.branch_name) AS branch_name, " + day + " AS oper_date,"
                + " SUM(" + FlowQty + ") AS sale_qty, SUM(" + FlowAmt + ") AS sale_amt"
                + " FROM t_rm_saleflow s"
                + " LEFT JOIN t_bd_item_info i ON i.item_no = s.item_no"
                + " LEFT JOIN t_bd_branch_info br ON br.branch_no = s.branch_no"
                + " WHERE " + f
                + " GROUP BY s.branch_no, " + day;
            return f.ToReport(sql, "oper_date, branch_no");
        }
    }
}
