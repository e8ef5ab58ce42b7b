/*
 * Shared helpers for application services: locating the export directory and turning query data
 * into DTOs by property name. ToDTO copies a DataRow column by column, Map converts objects
 * through JSON, SortBy builds an OrderBy call by reflection, and IsNumeric tests for numeric
 * property types.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Web.Hosting;
using Newtonsoft.Json.Linq;

namespace EVMETOR.ESHOP5.Application.Core
{
    /// <summary>
    /// 应用服务的基类：导出目录与查询结果到 DTO 的转换
    /// </summary>
    public abstract class BaseAppService
    {
        /// <summary>
        /// 导出文件所在的网站目录名，也是下载地址的前缀
        /// </summary>
        public const string ExportDirName = "ExportFiles";

        /// <summary>
        /// 导出文件的服务器目录（网站下 ~/ExportFiles，不在网站中运行时为程序目录下的 ExportFiles），不存在时创建
        /// </summary>
        public virtual string GenerateExportDir()
        {
            // MapPath yields null outside ASP.NET hosting. In that case the path falls back to the
            // application base directory.
            string dir = HostingEnvironment.MapPath("~/" + ExportDirName)
                ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ExportDirName);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            return dir;
        }

        /// <summary>
        /// 按列名（不分大小写）把一行数据填入新的 T；DBNull 与不能转换的值保持默认
        /// </summary>
        protected static T ToDTO<T>(DataRow row) where T : new()
        {
            T dto = new T();
            foreach (PropertyInfo prop in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // DataTable column lookup ignores case by default, so a column ITEM_NO fills a
                // property item_no. Read-only properties and properties without a column are
                // skipped.
                if (!prop.CanWrite || !row.Table.Columns.Contains(prop.Name))
                {
                    continue;
                }
                object value = row[prop.Name];
                if (value == null || value is DBNull)
                {
                    continue;
                }
                // Nullable types are unwrapped so an int? property converts to int. For example, a
                // decimal 3 becomes 3, while the string "abc" throws FormatException, is ignored,
                // and leaves the property at its default.
                Type type = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                try
                {
                    prop.SetValue(dto, type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type), null);
                }
                catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException)
                {
                }
            }
            return dto;
        }

        /// <summary>
        /// 按同名属性把 source 转成 T（经 JSON，T 不需要无参构造约束）
        /// </summary>
        protected static T Map<T>(object source)
        {
            // A null source gives default(T). Otherwise properties are matched by name as Json.NET
            // matches them on deserialization.
            return source == null ? default(T) : JObject.FromObject(source).ToObject<T>();
        }

        protected static List<T> ToDTOs<T>(DataTable table) where T : new()
        {
            // Rows keep the table's order.
            return table.Rows.Cast<DataRow>().Select(r => ToDTO<T>(r)).ToList();
        }

        /// <summary>
        /// 按属性名（不分大小写）排序；T 没有该属性时返回 null
        /// </summary>
        protected static IQueryable<T> SortBy<T>(IQueryable<T> query, string field, bool isAsc)
        {
            // A blank field, or a name T lacks, returns null rather than the unsorted query, so
            // callers must test for null. " item_no " is trimmed and matched to item_no ignoring
            // case.
            PropertyInfo prop = string.IsNullOrWhiteSpace(field) ? null
                : typeof(T).GetProperty(field.Trim(), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (prop == null)
            {
                return null;
            }
            ParameterExpression p = Expression.Parameter(typeof(T), "t");
            LambdaExpression key = Expression.Lambda(Expression.Property(p, prop), p);
            // Builds Queryable.OrderBy or OrderByDescending with the generic arguments T and the
            // property type, so the query provider can translate the key selector.
            MethodCallExpression call = Expression.Call(typeof(Queryable), isAsc ? "OrderBy" : "OrderByDescending",
                new[] { typeof(T), prop.PropertyType }, query.Expression, Expression.Quote(key));
            return query.Provider.CreateQuery<T>(call);
        }

        protected static bool IsNumeric(Type type)
        {
            // Nullable types count, so decimal? is numeric. Unsigned types and sbyte are not in
            // the list.
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type == typeof(decimal) || type == typeof(double) || type == typeof(float)
                || type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte);
        }
    }
}
