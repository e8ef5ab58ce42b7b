/*
 * Runs a report's SQL, supplied by a subclass through GetReportSql, as a sorted and optionally
 * paged query plus a second aggregate query for the record count and column sums. Query and
 * QueryAll build a ReportArgs and go through Run, which calls Load and maps the tables to DTOs.
 * Export also calls Load, then writes every row and a totals footer to an xlsx file. Load wraps
 * the report SQL in a ROW_NUMBER subquery. The sort column is used only when it names a TDTO
 * property; otherwise the report's default order applies.
 */
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;

namespace EVMETOR.ESHOP5.Application.Core
{
    /// <summary>
    /// 报表应用服务的基类：取子类给出的报表 SQL，按 GridPager 分页、排序，
    /// 合计数值列并统计总记录数；导出把全部行写成 xlsx。
    /// </summary>
    public abstract class BaseReportAppService<TDTO> : BaseAppService where TDTO : new()
    {
        /// <summary>
        /// 报表还没有查询（GetReportSql 返回 null）时的说明
        /// </summary>
        public const string NoQueryMessage = "该报表尚未提供查询";

        /// <summary>
        /// Alias of the ROW_NUMBER column that Load adds for paging and then drops from the rows.
        /// </summary>
        private const string RowNoColumn = "rpt_row_no";
        /// <summary>
        /// Alias of the COUNT(1) column in the sum query; Run and Export read the record total from
        /// it.
        /// </summary>
        private const string TotalColumn = "rpt_total";

        /// <summary>
        /// 报表的查询（SQL 与参数）。每个报表在这里写它的 SQL；返回 null 表示报表还没有查询，
        /// 此时查询与导出都失败并返回 NoQueryMessage。
        /// </summary>
        protected abstract ReportSql GetReportSql(ReportArgs args);

        /// <summary>
        /// 查询一页：pager.Page/Rows 定页，pager.Sort/Order 定排序；返回该页的行、全部行的合计与总记录数
        /// </summary>
        public virtual ResultResponse<TDTO> Query(GridPager pager, Dictionary<string, JToken> searchParas, string operId,
            string branchNo, string tradeType, bool isAreaLogin, string areaNo)
        {
            pager.PageType = PageType.InitFrist;
            var args = CreateArgs(searchParas, operId, branchNo, tradeType, isAreaLogin, areaNo);
            // Any Order other than "desc" sorts ascending, and the pager's RowFrom and RowTo give
            // the 1-based row window.
            return Run(args, pager.Sort, pager.Order != "desc", pager.RowFrom, pager.RowTo);
        }

        /// <summary>
        /// 查询全部行（不分页），并给出合计与总记录数
        /// </summary>
        public virtual ResultResponse<TDTO> QueryAll(string sort, bool isAsc, Dictionary<string, JToken> searchParas,
            string operId, string branchNo, string tradeType, bool isAreaLogin, string areaNo)
        {
            var args = CreateArgs(searchParas, operId, branchNo, tradeType, isAreaLogin, areaNo);
            return Run(args, sort, isAsc, null, null);
        }

        /// <summary>
        /// 导出全部行到 ExportFiles 下的 xlsx：columns 给出列（para 为属性名，title 为表头），为空时导出全部列；
        /// 末行为合计。reportSum 填入合计与记录数。成功时 filePath 为下载地址（ExportFiles/文件名）、
        /// remoteFilePath 为服务器上的文件；失败时 filePath 为空、remoteFilePath 为错误信息。
        /// </summary>
        public virtual bool Export(string sort, bool isAsc, ReportSumDTO<TDTO> reportSum, List<ExcelColumn> columns,
            Dictionary<string, JToken> searchParas, string operId, string branchNo, string tradeType, bool isAreaLogin,
            string areaNo, out string filePath, out string remoteFilePath)
        {
            filePath = string.Empty;
            remoteFilePath = string.Empty;
            var args = CreateArgs(searchParas, operId, branchNo, tradeType, isAreaLogin, areaNo);
            DataTable rows, sum;
            string err;
            // Export always loads every row. A failed load leaves filePath empty and puts the
            // message in remoteFilePath.
            if (!Load(args, sort, isAsc, null, null, out rows, out sum, out err))
            {
                remoteFilePath = err;
                return false;
            }
            // An empty result counts as a failure, so no file is written that holds only a totals
            // row.
            if (rows.Rows.Count == 0)
            {
                remoteFilePath = "没有查询到任何数据";
                return false;
            }
            if (reportSum != null)
            {
                reportSum.Summary = ToDTO<TDTO>(sum.Rows[0]);
                reportSum.Total = Convert.ToInt32(sum.Rows[0][TotalColumn]);
            }

            DataTable table = BuildExportTable(rows, sum.Rows[0], columns);
            // The name is the class name without "AppService", an underscore and a millisecond
            // local timestamp; for example, StockReportAppService gives StockReport_ followed by
            // 17 digits and .xlsx.
            string fileName = string.Format("{0}_{1:yyyyMMddHHmmssfff}.xlsx", GetType().Name.Replace("AppService", ""), DateTime.Now);
            string fullPath = Path.Combine(GenerateExportDir(), fileName);
            ExcelHelper.GenerateExcel(table, fullPath);
            // filePath is the relative download path with a forward slash, and remoteFilePath is
            // the full path on the server.
            filePath = ExportDirName + "/" + fileName;
            remoteFilePath = fullPath;
            return true;
        }

        protected static ReportArgs CreateArgs(Dictionary<string, JToken> searchParas, string operId, string branchNo,
            string tradeType, bool isAreaLogin, string areaNo)
        {
            // A null search dictionary becomes an empty one, so the condition readers can look
            // keys up directly.
            return new ReportArgs
            {
                SearchParas = searchParas ?? new Dictionary<string, JToken>(),
                OperId = operId,
                BranchNo = branchNo,
                TradeType = tradeType,
                IsAreaLogin = isAreaLogin,
                AreaNo = areaNo,
                Now = DateTime.Now
            };
        }

        /// <summary>
        /// 执行报表查询：rowFrom、rowTo 都有值时只取这些行（从 1 起，含两端）
        /// </summary>
        protected ResultResponse<TDTO> Run(ReportArgs args, string sort, bool isAsc, int? rowFrom, int? rowTo)
        {
            DataTable rows, sum;
            string err;
            if (!Load(args, sort, isAsc, rowFrom, rowTo, out rows, out sum, out err))
            {
                return ResultResponse<TDTO>.Fail(err);
            }
            // The sum query is an aggregate with no GROUP BY, so it returns exactly one row even
            // when nothing matches, and Rows[0] is always present.
            return new ResultResponse<TDTO>
            {
                Rows = ToDTOs<TDTO>(rows),
                Summary = ToDTO<TDTO>(sum.Rows[0]),
                Total = Convert.ToInt32(sum.Rows[0][TotalColumn])
            };
        }

        /// <summary>
        /// 执行报表 SQL：rows 为（rowFrom..rowTo 的）数据行，sum 为一行：rpt_total 记录数与各数值列的合计
        /// </summary>
        private bool Load(ReportArgs args, string sort, bool isAsc, int? rowFrom, int? rowTo,
            out DataTable rows, out DataTable sum, out string err)
        {
            rows = null;
            sum = null;
            err = null;
            ReportSql report = GetReportSql(args);
            if (report == null || string.IsNullOrWhiteSpace(report.Sql))
            {
                err = NoQueryMessage;
                return false;
            }

            string orderBy = BuildOrderBy(sort, isAsc, report.DefaultOrderBy);
            // Numbers every row of the report SQL in the chosen order. For example, with rowFrom
            // 21 and rowTo 40, the WHERE keeps the second page of 20 rows.
            string pageSql = "SELECT * FROM (SELECT t.*, ROW_NUMBER() OVER (ORDER BY " + orderBy + ") AS " + RowNoColumn
                + " FROM (" + report.Sql + ") t) p";
            // The parameters are cloned because a SqlParameter can belong to only one command's
            // collection, and the report's parameters are used again for the sum query.
            var pageParams = CloneParameters(report.Parameters);
            // Both bounds are needed; with only one of them, every row is returned.
            if (rowFrom.HasValue && rowTo.HasValue)
            {
                pageSql += " WHERE p." + RowNoColumn + " BETWEEN @rpt_row_from AND @rpt_row_to";
                pageParams.Add(new SqlParameter("@rpt_row_from", rowFrom.Value));
                pageParams.Add(new SqlParameter("@rpt_row_to", rowTo.Value));
            }
            // The outer ORDER BY on the row number keeps the returned rows in ROW_NUMBER order.
            pageSql += " ORDER BY p." + RowNoColumn;

            using (var rep = new EvmetorRepository())
            {
                rows = rep.SqlQueryForDataTable(pageSql, pageParams.ToArray()).Tables[0];
                rows.Columns.Remove(RowNoColumn);

                // The numeric columns are taken from the page result's schema, but the sums run
                // over the whole report SQL, not only the page.
                var numeric = rows.Columns.Cast<DataColumn>().Where(c => IsNumeric(c.DataType)).Select(c => c.ColumnName);
                // Example: with numeric columns qty and amt this builds SELECT COUNT(1) AS
                // rpt_total, SUM(t.[qty]) AS [qty], SUM(t.[amt]) AS [amt] FROM (report SQL) t, run
                // with fresh clones of the same parameters.
                string sumSql = "SELECT COUNT(1) AS " + TotalColumn
                    + string.Concat(numeric.Select(c => ", SUM(t.[" + c + "]) AS [" + c + "]"))
                    + " FROM (" + report.Sql + ") t";
                sum = rep.SqlQueryForDataTable(sumSql, CloneParameters(report.Parameters).ToArray()).Tables[0];
            }
            return true;
        }

        /// <summary>
        /// 排序列只接受报表 DTO 的属性名（不分大小写），否则用报表的默认排序
        /// </summary>
        private static string BuildOrderBy(string sort, bool isAsc, string defaultOrderBy)
        {
            // The sort text is matched against TDTO's public instance properties, ignoring case,
            // and the property's declared name is what goes into the SQL. For example, "QTY" on a
            // DTO with qty and isAsc false gives t.[qty] DESC; an unknown name falls back to the
            // default order.
            PropertyInfo prop = string.IsNullOrWhiteSpace(sort) ? null
                : typeof(TDTO).GetProperty(sort.Trim(), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (prop != null)
            {
                return "t.[" + prop.Name + "]" + (isAsc ? " ASC" : " DESC");
            }
            // ROW_NUMBER requires an ORDER BY. When the report gives no default order, (SELECT
            // NULL) satisfies it, and the row order is then undefined.
            return string.IsNullOrWhiteSpace(defaultOrderBy) ? "(SELECT NULL)" : defaultOrderBy;
        }

        private static List<SqlParameter> CloneParameters(IEnumerable<SqlParameter> parameters)
        {
            return (parameters ?? Enumerable.Empty<SqlParameter>())
                .Select(p => (SqlParameter)((ICloneable)p).Clone()).ToList();
        }

        /// <summary>
        /// 导出表：按 columns 取列并以 title 为表头（columns 为空时取全部列），末尾加合计行
        /// </summary>
        private static DataTable BuildExportTable(DataTable rows, DataRow sumRow, List<ExcelColumn> columns)
        {
            if (columns == null || columns.Count == 0)
            {
                columns = rows.Columns.Cast<DataColumn>()
                    .Select(c => new ExcelColumn { para = c.ColumnName, title = c.ColumnName }).ToList();
            }
            var table = new DataTable();
            var sources = new List<string>();
            foreach (ExcelColumn col in columns)
            {
                // A para that is missing from the result gives a null source. The column is still
                // exported, as a string column with empty cells.
                string source = rows.Columns.Contains(col.para ?? "") ? rows.Columns[col.para].ColumnName : null;
                string title = string.IsNullOrEmpty(col.title) ? col.para : col.title;
                string name = title;
                // Duplicate titles get a number appended, starting at 2. For example, three
                // columns titled Qty become Qty, Qty2 and Qty3.
                for (int i = 2; table.Columns.Contains(name); i++)
                {
                    name = title + i;
                }
                table.Columns.Add(name, source == null ? typeof(string) : rows.Columns[source].DataType);
                sources.Add(source);
            }

            foreach (DataRow row in rows.Rows)
            {
                table.Rows.Add(sources.Select(s => s == null ? DBNull.Value : row[s]).ToArray());
            }

            // Footer cells copy the sum for source columns that the sum row contains; all other
            // cells stay DBNull.
            DataRow footer = table.NewRow();
            for (int i = 0; i < sources.Count; i++)
            {
                string s = sources[i];
                if (s != null && sumRow.Table.Columns.Contains(s))
                {
                    footer[i] = sumRow[s];
                }
            }
            // The label goes in the first cell only when that column is a string column with no
            // sum, so a numeric first column keeps its total.
            if (sources.Count > 0 && table.Columns[0].DataType == typeof(string) && footer[0] is DBNull)
            {
                footer[0] = "合计";
            }
            table.Rows.Add(footer);
            return table;
        }
    }
}
