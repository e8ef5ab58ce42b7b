/*
 * Shared SQL builder for the approved purchase-sheet reports. Each derived report passes its sheet
 * types, select list, grouping and default order. Build adds the fixed FROM/JOIN text and a WHERE
 * clause assembled from the request arguments. The WHERE text and the parameter list grow together
 * through one SqlFilter, and the sheet types reach SQL only as parameters.
 */
using EVMETOR.ESHOP5.Application.Core;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;

namespace EVMETOR.ESHOP5.Application.Pur
{
    /// <summary>
    /// 采购报表（采购收货 PI、采购退货 RO）的基类：读取已审核（approve_flag = '1'）的
    /// t_pm_sheet_master / t_pm_sheet_detail，按单据日期 oper_date 与下列条件取行：
    /// <list type="bullet">
    /// <item>start_date、end_date（必填，yyyy-MM-dd，含两端的整天）</item>
    /// <item>branch_no 仓库/机构，supcust_no 供应商，sheet_no 单号</item>
    /// <item>item_clsno 类别（含下级类别），item_brand 品牌，item_no 商品（货号或自编码），year_no 年份，season_no 季节</item>
    /// </list>
    /// 登录机构不是总部（前四位不为 0000）时只取该机构（前四位相同）的单据。
    /// </summary>
    public abstract class PurSheetReportAppService<TDTO> : DateRangeReportAppService<TDTO> where TDTO : new()
    {
        /// <summary>采购收货单</summary>
        public const string Receipt = "PI";

        /// <summary>采购退货单</summary>
        public const string Return = "RO";

        /// <summary>
        /// 报表的 SELECT 列、GROUP BY 与默认排序；Build 给出 FROM（主表 m、明细 d、商品 i、类别 c、品牌 b、
        /// 季节 sc、供应商 s、机构 br）与 WHERE
        /// </summary>
        protected ReportSql Build(ReportArgs args, string[] transNos, string select, string groupBy, string defaultOrderBy)
        {
            var report = new ReportSql { DefaultOrderBy = defaultOrderBy };
            var where = new StringBuilder();
            var names = new List<string>();
            // Each sheet type gets its own numbered parameter; for example, {PI, RO} gives
            // m.trans_no IN (@trans_no0, @trans_no1).
            for (int i = 0; i < transNos.Length; i++)
            {
                names.Add("@trans_no" + i);
                report.Parameters.Add(new SqlParameter("@trans_no" + i, transNos[i]));
            }
            where.Append("m.trans_no IN (" + string.Join(", ", names) + ") AND m.approve_flag = '1'");
            // f wraps this same builder and parameter list, so conditions added through it end up
            // in where and report.Parameters, which are read when the SQL is assembled below.
            var f = new SqlFilter(where, report.Parameters);
            // Query/QueryAll/Export 已先检查日期范围；直接调用 GetReportSql 时同样拒绝
            AddDateFilter(f, args, "m.oper_date");
            // The login-branch scope is applied without any condition and before the optional
            // filters, so an explicit branch_no must also fall inside it.
            AddLoginBranchScope(f, args, "m.branch_no");

            AddEqual(f, args, "branch_no", "m.branch_no");
            AddEqual(f, args, "supcust_no", "m.supcust_no");
            AddEqual(f, args, "sheet_no", "m.sheet_no");
            AddEqual(f, args, "item_brand", "i.item_brand");
            AddEqual(f, args, "year_no", "i.year_no");
            AddEqual(f, args, "season_no", "i.season_no");
            AddPrefix(f, args, "item_clsno", "i.item_clsno");
            AddItemNo(f, args, "d.item_no");

            // The INNER JOIN to details drops headers that have no lines. The other joins are LEFT
            // joins, so a line whose item, class, brand, season, supplier or branch record is
            // missing still counts, although a filter on an i column will then exclude it. The
            // supplier join matches only records flagged 'S'.
            report.Sql = "SELECT " + select
                + " FROM t_pm_sheet_master m"
                + " INNER JOIN t_pm_sheet_detail d ON d.sheet_no = m.sheet_no"
                + " LEFT JOIN t_bd_item_info i ON i.item_no = d.item_no"
                + " LEFT JOIN t_bd_item_cls c ON c.item_clsno = i.item_clsno"
                + " LEFT JOIN t_bd_item_brand b ON b.item_brand = i.item_brand"
                + " LEFT JOIN t_bd_season_code sc ON sc.season_id = i.season_no"
                + " LEFT JOIN t_bd_supcust_info s ON s.supcust_no = m.supcust_no AND s.supcust_flag = 'S'"
                + " LEFT JOIN t_bd_branch_info br ON br.branch_no = m.branch_no"
                + " WHERE " + where
                + " GROUP BY " + groupBy;
            return report;
        }
    }
}
