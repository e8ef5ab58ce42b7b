/*
 * Builds a DataTable from a typed sequence by reflection. It makes one column per public instance
 * property, then one row per item filled by property name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace EVMETOR.ESHOP5.Common
{
    /// <summary>
    /// 集合转换为 DataTable：每个公共属性一列，列名为属性名
    /// </summary>
    public static class DataTableExtensions
    {
        public static DataTable ToDataTable<T>(IEnumerable<T> list)
        {
            var table = new DataTable(typeof(T).Name);
            var props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (var prop in props)
            {
                // DataColumn cannot take Nullable<T>, so an int? property becomes an int column,
                // and nulls are handled per cell.
                table.Columns.Add(prop.Name, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
            }
            foreach (var item in list)
            {
                var row = table.NewRow();
                foreach (var prop in props)
                {
                    // Null property values are stored as DBNull. An empty list gives a table with
                    // columns but no rows.
                    row[prop.Name] = prop.GetValue(item, null) ?? DBNull.Value;
                }
                table.Rows.Add(row);
            }
            return table;
        }
    }
}
