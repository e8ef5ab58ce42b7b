using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// DataTable 的扩展方法
    /// </summary>
    public static class DataTableExtensions
    {
        /// <summary>
        /// 转为可序列化为 JSON 的行集合：每行一个“列名 → 值”字典，日期值转为字符串
        /// </summary>
        public static object ToJson(this DataTable table)
        {
            return table.Rows.Cast<DataRow>().Select(row => table.Columns.Cast<DataColumn>().ToDictionary(col => col.ColumnName,
                col => row[col] is DateTime ? row[col].ToString() : (row[col] == DBNull.Value ? null : row[col]))).ToList();
        }
    }
}
