/*
 * Reads a sheet's detail rows through the repository and builds a one-row totals footer.
 * GetDetails filters by sheet number, counts the rows, then sorts, pages and maps each entity to
 * TDetailDTO in memory. GetFooterDTO uses reflection to sum each writable numeric property over a
 * list such as the one GetDetails returns.
 */
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Reflection;

namespace EVMETOR.ESHOP5.Application.Core
{
    /// <summary>
    /// 单据应用服务的基类：按单号读取明细，计算明细合计行
    /// </summary>
    public abstract class BaseSheetAppService<TMasterDTO, TDetailDTO, TOrderDTO, TMaster, TDetail> : BaseAppService
        where TDetailDTO : new()
        where TMaster : BaseSheetMaster
        where TDetail : BaseSheetDetail
    {
        /// <summary>
        /// 合计行不累加的数值列：主键、行号、排序号（单价、比率列另按名称排除）
        /// </summary>
        private static readonly string[] NotSummed = { "flow_id", "row_id", "sort_no" };

        /// <summary>
        /// 单号 sheetNo 的明细（标准形式：每个明细行一条）。sortField 为明细的属性名时按其排序，否则按 row_id；
        /// page、rows 都有值时只取该页。totalCount 为明细总行数。param、branchNo 供子类进一步筛选。
        /// </summary>
        public virtual List<TDetailDTO> GetDetails(Dictionary<string, object> param, string sheetNo, string branchNo,
            int? page, int? rows, string sortField, bool isAsc, out int totalCount)
        {
            using (var rep = new EvmetorRepository())
            {
                IQueryable<TDetail> query = rep.Set<TDetail>().AsNoTracking().Where(d => d.sheet_no == sheetNo);
                // The count is taken before paging, so totalCount is the full detail count, not
                // the page size.
                totalCount = query.Count();
                // When SortBy gives null, the order falls back to row_id, with flow_id breaking
                // ties.
                query = SortBy(query, sortField, isAsc) ?? query.OrderBy(d => d.row_id).ThenBy(d => d.flow_id);
                if (page.HasValue && rows.HasValue)
                {
                    // A page number below 1 is treated as 1. For example, page 3 with 20 rows
                    // skips 40 rows and takes 20.
                    query = query.Skip((Math.Max(page.Value, 1) - 1) * rows.Value).Take(rows.Value);
                }
                return query.ToList().Select(d => Map<TDetailDTO>(d)).ToList();
            }
        }

        /// <summary>
        /// 明细的合计行（只含一行）：数值列求和，主键、行号、排序号与单价、比率列不累加
        /// </summary>
        public virtual List<TDetailDTO> GetFooterDTO(List<TDetailDTO> details)
        {
            var footer = new TDetailDTO();
            foreach (PropertyInfo prop in typeof(TDetailDTO).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                string name = prop.Name.ToLower();
                // Properties whose lower-cased name contains "price" or "rate" are skipped along
                // with NotSummed.
                if (!prop.CanWrite || !IsNumeric(prop.PropertyType) || NotSummed.Contains(name)
                    || name.Contains("price") || name.Contains("rate"))
                {
                    continue;
                }
                // Null values are skipped, and a null or empty list sums to 0.
                decimal sum = (details ?? new List<TDetailDTO>())
                    .Select(d => prop.GetValue(d, null)).Where(v => v != null).Sum(v => Convert.ToDecimal(v));
                // The decimal sum is converted back to the property's underlying type, so an int?
                // property receives an int.
                Type type = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                prop.SetValue(footer, Convert.ChangeType(sum, type), null);
            }
            return new List<TDetailDTO> { footer };
        }
    }
}
