using System.Collections.Generic;
using System.Data.SqlClient;

namespace EVMETOR.ESHOP5.Application.Core
{
    /// <summary>
    /// 一个报表的查询：Sql 为一条 SELECT（列名与报表 DTO 的属性同名），条件值全部经 Parameters 传入；
    /// DefaultOrderBy 为未指定排序列时的排序（列名，可带 desc）
    /// </summary>
    public class ReportSql
    {
        public ReportSql()
        {
            this.Parameters = new List<SqlParameter>();
        }

        public string Sql { get; set; }
        public List<SqlParameter> Parameters { get; set; }
        public string DefaultOrderBy { get; set; }
    }
}
