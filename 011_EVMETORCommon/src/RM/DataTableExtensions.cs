using System;
using System.Collections.Generic;
using System.Data;

namespace RM.Common
{
    /// <summary>
    /// DataTable 转为可序列化为 JSON 的对象
    /// </summary>
    public static class DataTableExtensions
    {
        /// <summary>
        /// 每行一个“列名 -> 值”的字典（日期为文本，DBNull 为 null），供 [WebMethod] 返回
        /// </summary>
        public static object ToJson(this DataTable table)
        {
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            foreach (DataRow row in table.Rows)
            {
                Dictionary<string, object> item = new Dictionary<string, object>();
                foreach (DataColumn column in table.Columns)
                {
                    object value = row[column];
                    item[column.ColumnName] = value == DBNull.Value ? null : value is DateTime ? value.ToString() : value;
                }
                rows.Add(item);
            }
            return rows;
        }
    }
}
