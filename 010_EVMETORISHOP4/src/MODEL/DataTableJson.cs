using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// DataTable 转为 JSON 文本（页面打印时由 WebMethod 交给客户端脚本）
    /// </summary>
    public static class DataTableJson
    {
        /// <summary>
        /// 行的数组，每行一个以列名为键的对象；日期列转为文本，DBNull 为 null
        /// </summary>
        public static string ToJson(this DataTable table)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(table.Rows.Cast<DataRow>().Select(row => table.Columns.Cast<DataColumn>().ToDictionary(col => col.ColumnName,
                col => row[col] is System.DateTime ? row[col].ToString() : (row[col] == System.DBNull.Value ? null : row[col]))).ToList());
        }
    }
}
