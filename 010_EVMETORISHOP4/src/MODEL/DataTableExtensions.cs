/*
 * Converts DataTable query results into forms the web layer uses. ToJson turns them into per-row
 * dictionaries for serialization, and ToList<T> turns them into typed objects through a Json.NET
 * round trip.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// DataTable 的转换：转为可序列化成 JSON 的行集合、转为对象列表
    /// </summary>
    public static class DataTableExtensions
    {
        /// <summary>
        /// 每行转为“列名-值”字典（日期转为字符串），供 WebMethod 以 JSON 返回
        /// </summary>
        public static object ToJson(this DataTable table)
        {
            // DateTime values become their ToString text in the current culture, DBNull becomes
            // null, and other values pass through unchanged. The result has one dictionary per
            // row, in row order.
            return table.Rows.Cast<DataRow>().Select(row => table.Columns.Cast<DataColumn>().ToDictionary(
                column => column.ColumnName,
                column => row[column] is DateTime ? row[column].ToString() : (row[column] == DBNull.Value ? null : row[column]))).ToList();
        }

        /// <summary>
        /// 每行转为一个 T 对象：列按名称对应 T 的属性，T 没有的列与 NULL 值略去（属性保持缺省值）；空表为空列表
        /// </summary>
        public static List<T> ToList<T>(this DataTable table)
        {
            if (table == null || table.Rows.Count == 0)
            {
                return new List<T>();
            }
            // DataTableConverter writes an array of row objects. Deserializing then skips null
            // members, which is why such properties keep their defaults.
            return JsonConvert.DeserializeObject<List<T>>(JsonConvert.SerializeObject(table, new DataTableConverter()),
                new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
        }
    }
}
