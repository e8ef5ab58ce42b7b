using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace EVMETOR.ESHOP5.Common
{
    /// <summary>
    /// DataTable 转 JSON 的扩展方法
    /// </summary>
    public static class DataTableJsonExtension
    {
        /// <summary>
        /// 数据行转为可序列化为 JSON 的列表：每行一个“列名 -> 值”的字典，日期值转为字符串，DBNull 为 null
        /// </summary>
        public static object ToJson(this DataTable table)
        {
            return table.Rows.Cast<DataRow>().Select(row => table.Columns.Cast<DataColumn>().ToDictionary(col => col.ColumnName, col =>
            {
                object value = row[col];
                if (value is DateTime)
                {
                    return (object)value.ToString();
                }
                return value == DBNull.Value ? null : value;
            })).ToList();
        }
    }
}
