/*
 * Converts between DataTable and other shapes: rows into dictionaries for JSON output, and tables
 * to and from typed lists by round-tripping through Json.NET text. The three extension methods
 * share no state and can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace EVMETOR.ESHOP5.Web
{
    public static class ExtensonMethod
    {
        /// <summary>
        /// 转化为Json字符串
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public static object ToJson(this DataTable table)
        {
            var JsonSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();//遍历DataTable中所有的数据行 
            // Rows are projected lazily, so the result is rebuilt on each enumeration and reflects
            // the table as it is at that moment.
            var parentRow = table.Rows.Cast<DataRow>().Select(x =>
            {
                //遍历DataTable各列
                Dictionary<string, object> childRow = table.Columns.Cast<DataColumn>().ToDictionary(key => key.ColumnName, val =>
                {
                    // DateTime cells become their ToString text in the current culture, while
                    // DBNull cells come out as null through Field<object>.
                    if (x[val].GetType() == typeof(DateTime))
                        return x[val].ToString();
                    return x.Field<object>(val);
                }
); return childRow;
            });

            return parentRow;
        }
        public static List<T> ToList<T>(this DataTable dataTable)
        {
            // A null or empty table gives an empty list without calling Json.NET; otherwise
            // columns map to properties of T by name.
            if (dataTable == null || dataTable.Rows.Count == 0)
            {
                return new List<T>();
            }
            var jsonStr = JsonConvert.SerializeObject(dataTable, new DataTableConverter());
            return JsonConvert.DeserializeObject<List<T>>(jsonStr);
        }

        public static DataTable ToDataTable<T>(this List<T> list)
        {
            if (list == null || list.Count == 0)
            {
                // An empty list yields a table with no columns, named after T.
                return new DataTable(typeof(T).Name);
            }
            var jsonStr = JsonConvert.SerializeObject(list);
            return JsonConvert.DeserializeObject<DataTable>(jsonStr, new DataTableConverter());
        }
    }
}
