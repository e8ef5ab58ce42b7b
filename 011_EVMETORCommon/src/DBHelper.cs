/*
 * Runs parameterised scalar queries on a new SQL Server connection per call, decoding the
 * connection string from web.config every time it is read.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Text;

namespace EVMETOR.Common
{
    /// <summary>
    /// 数据库访问（旧 EVMETOR.Common 程序集）：连接串取 web.config 的 issESHOP5（Base64 存放）
    /// </summary>
    public static class DBHelper
    {
        /// <summary>
        /// 解码后的连接串
        /// </summary>
        public static string ConnectString
        {
            // The Base64 text is decoded as ASCII; a missing issESHOP5 entry fails here with a
            // NullReferenceException.
            get { return Encoding.ASCII.GetString(Convert.FromBase64String(ConfigurationManager.ConnectionStrings["issESHOP5"].ConnectionString)); }
        }

        /// <summary>
        /// 查询第一行第一列，没有或为 DBNull 时为 null
        /// </summary>
        public static object GetSingle(string sql, params SqlParameter[] parameters)
        {
            using (SqlConnection conn = new SqlConnection(ConnectString))
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                cmd.Parameters.AddRange(parameters);
                conn.Open();
                object obj = cmd.ExecuteScalar();
                // ExecuteScalar already returns null when there are no rows, so mapping DBNull
                // makes both cases null.
                return obj == DBNull.Value ? null : obj;
            }
        }
    }
}
