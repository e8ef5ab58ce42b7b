using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Text;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 数据库访问的简便入口：连接串（web.config 的 issESHOP5，Base64 存放）与单值查询（经 DbHelperSQL）
    /// </summary>
    public static class DBHelper
    {
        /// <summary>
        /// 解码后的连接串
        /// </summary>
        public static string ConnectString
        {
            get { return Encoding.ASCII.GetString(Convert.FromBase64String(ConfigurationManager.ConnectionStrings["issESHOP5"].ConnectionString)); }
        }

        /// <summary>
        /// 查询结果第一行第一列，没有行或为 NULL 时返回 null
        /// </summary>
        public static object GetSingle(string sql, params SqlParameter[] parameters)
        {
            return DbHelperSQL.GetSingle(sql, parameters);
        }
    }
}
