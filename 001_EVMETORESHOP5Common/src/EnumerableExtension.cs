/*
 * Converts lists into DataTables, either by handing off to a DataTableExtensions helper or by a
 * JSON round trip through Json.NET.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace EVMETOR.ESHOP5.Common
{
    /// <summary>
    /// DataTable 扩展类
    /// </summary>
    public static class EnumerableExtension
    {
        /// <summary>
        /// 列表转换为DataTable
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static DataTable ToDataTable<T>(this List<T> list)
        {
            return DataTableExtensions.ToDataTable<T>(list.AsEnumerable());
        }

        /// <summary>
        /// 列表经JSON序列化后转换为DataTable
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static DataTable ToDataTableFromJToken<T>(this List<T> list)
        {
            // A null or empty list gives a table named after T with no columns, since there is no
            // JSON to infer columns from.
            if (list == null || list.Count == 0)
            {
                return new DataTable(typeof(T).Name);
            }
            // The columns come from the JSON property names of the serialized items.
            var json = JsonConvert.SerializeObject(list);
            return JsonConvert.DeserializeObject<DataTable>(json, new DataTableConverter());
        }
    }
}
