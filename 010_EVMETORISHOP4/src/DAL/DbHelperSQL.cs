using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// SQL Server 访问：连接串取 web.config 的 issESHOP5（Base64 存放，解码同 EvmetorRepository）
    /// </summary>
    public static class DbHelperSQL
    {
        private static readonly string _connectString = Encoding.ASCII.GetString(Convert.FromBase64String(ConfigurationManager.ConnectionStrings["issESHOP5"].ConnectionString));

        public static DataTable Query(string sql, params SqlParameter[] parameters)
        {
            using (SqlConnection conn = new SqlConnection(_connectString))
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                cmd.Parameters.AddRange(parameters);
                DataTable dt = new DataTable();
                new SqlDataAdapter(cmd).Fill(dt);
                return dt;
            }
        }

        public static object GetSingle(string sql, params SqlParameter[] parameters)
        {
            using (SqlConnection conn = new SqlConnection(_connectString))
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                cmd.Parameters.AddRange(parameters);
                conn.Open();
                object obj = cmd.ExecuteScalar();
                return obj == DBNull.Value ? null : obj;
            }
        }

        public static int ExecuteSql(string sql, params SqlParameter[] parameters)
        {
            using (SqlConnection conn = new SqlConnection(_connectString))
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                cmd.Parameters.AddRange(parameters);
                conn.Open();
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
