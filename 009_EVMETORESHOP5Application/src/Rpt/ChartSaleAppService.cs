/*
 * Three SQL builders for sale-flow charts. SaleFlowChart is the common query, and ClassChart and
 * PeriodChart call it with their own select list, joins, grouping and default order. The filters
 * come from the date, branch and item helpers of the sales-report base. All of them are added to
 * one SqlFilter, which carries the parameters into the returned ReportSql.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 销售分布图表（门店、大类、中类、品牌、会员/非会员）与消费时段图表的基类：读取销售流水 t_rm_saleflow（s），
    /// 关联商品档案 i（t_bd_item_info）与机构档案 br（t_bd_branch_info）。条件与销售报表相同
    /// （RptSalesReportAppService）：start_date、end_date 必填；branch_no、branch_clsno、item_clsno、item_brand、
    /// supcust_no、item_no 可选。退货行（sell_way 'B'）按负数计。图表不分页：控制器取全部数据点。
    /// </summary>
    public abstract class ChartSaleAppService<TDTO> : RptSalesReportAppService<TDTO> where TDTO : new()
    {
        /// <summary>
        /// 一条分组查询：SELECT select FROM 销售流水 s（含 i、br 与 joins）WHERE 条件 GROUP BY groupBy
        /// </summary>
        protected ReportSql SaleFlowChart(ReportArgs args, string select, string joins, string groupBy, string defaultOrderBy)
        {
            // The date filter creates the SqlFilter that the branch and item conditions are then
            // added to.
            SqlFilter f = DateFilter(args, "s.oper_date");
            AddBranchFilters(f, args, "s.branch_no", "br.branch_clsno");
            AddItemFilters(f, args, "s.item_no");
            // Extra joins are concatenated directly after br, so they must begin with a space, and
            // null adds nothing. The select list and filters may use i and br because both are
            // always joined.
            string sql = "SELECT " + select
                + " FROM t_rm_saleflow s"
                + " LEFT JOIN t_bd_item_info i ON i.item_no = s.item_no"
                + " LEFT JOIN t_bd_branch_info br ON br.branch_no = s.branch_no"
                + (joins ?? "")
                + " WHERE " + f
                + " GROUP BY " + groupBy;
            return f.ToReport(sql, defaultOrderBy);
        }

        /// <summary>
        /// 按类别编码的前 codeLength 位（类别编码每级两位：大类 2 位、中类 4 位）分组的销售数量
        /// </summary>
        protected ReportSql ClassChart(ReportArgs args, int codeLength)
        {
            // LEFT of a NULL class code stays NULL, so items without a class form a single group
            // labelled '未分类'. For example, codeLength 2 turns '0103' into '01', and the name comes
            // from the class whose code is that prefix.
            string code = "LEFT(i.item_clsno, " + codeLength + ")";
            return SaleFlowChart(args,
                "ISNULL(MAX(c.item_clsname), ISNULL(" + code + ", '未分类')) AS name, SUM(" + FlowQty + ") AS value",
                " LEFT JOIN t_bd_item_cls c ON c.item_clsno = " + code,
                code, "value DESC, name");
        }

        /// <summary>会员（流水带会员卡号）与非会员两块</summary>
        protected const string VipOrNot = "CASE WHEN ISNULL(s.card_id, '') = '' THEN '非会员' ELSE '会员' END";

        /// <summary>
        /// 消费时段：每个门店（category）一组，每个小时（name，如 09:00-10:00）一个点，value 为 figure 的合计
        /// </summary>
        protected ReportSql PeriodChart(ReportArgs args, string figure)
        {
            // Hour 9 gives the label '09:00-10:00' and hour 23 gives '23:00-24:00'. The
            // zero-padding keeps the text order of the labels the same as the hour order. Grouping
            // is by branch code and hour, so two branches with the same name stay separate.
            const string hour = "DATEPART(hh, s.oper_date)";
            return SaleFlowChart(args,
                "ISNULL(MAX(br.branch_name), s.branch_no) AS category,"
                + " RIGHT('0' + CAST(" + hour + " AS varchar(2)), 2) + ':00-'"
                + " + RIGHT('0' + CAST(" + hour + " + 1 AS varchar(2)), 2) + ':00' AS name,"
                + " SUM(" + figure + ") AS value",
                null, "s.branch_no, " + hour, "category, name");
        }
    }
}
