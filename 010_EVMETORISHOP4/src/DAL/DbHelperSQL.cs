/*
 * Runs SQL Server commands with a connection string decoded once from Base64. Methods that take no
 * SqlTransaction open a fresh connection for a single call; the others use the transaction's own
 * connection. QueryPaging wraps a caller's query to count its rows and then fetch one page. The
 * transaction methods group several statements and commit only when none throws; the
 * SqlCommandInfo form also requires that no must-affect statement touches zero rows.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// SQL Server 访问：连接串取 web.config 的 issESHOP5（Base64 存放，解码同 EvmetorRepository）
    /// </summary>
    public static class DbHelperSQL
    {
        /// <summary>
        /// The string is decoded in a static initializer, so a missing or malformed issESHOP5 entry
        /// fails the first use of the class with a type-initialization error.
        /// </summary>
        private static readonly string _connectString = Encoding.ASCII.GetString(Convert.FromBase64String(ConfigurationManager.ConnectionStrings["issESHOP5"].ConnectionString));

        public static DataTable Query(string sql, params SqlParameter[] parameters)
        {
            using (SqlConnection conn = new SqlConnection(_connectString))
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                cmd.Parameters.AddRange(parameters);
                DataTable dt = new DataTable();
                // Fill opens and closes the connection itself, so no Open call is needed here.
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
                // ExecuteScalar returns null when there are no rows and DBNull when the first
                // column is NULL; both come out as null, so callers test only for null.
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

        /// <summary>
        /// 分页查询：sql 为不带 order by 的查询；按 page.OrderStr（空则 defaultOrder）排序，page.FiltrateWhere 为结果上的附加条件；
        /// page.GeAllData 时取全部行，否则取第 PageIndex 页。结果行放 page.ResultDt，总行数放 page.RowCount
        /// </summary>
        public static PagingBase QueryPaging(string sql, string defaultOrder, PagingBase page, params SqlParameter[] parameters)
        {
            // FiltrateWhere and the sort string are applied outside the wrapped query, aliased pg,
            // so they must use that query's output column names.
            string where = string.IsNullOrWhiteSpace(page.FiltrateWhere) ? "" : " where " + page.FiltrateWhere;
            string order = string.IsNullOrWhiteSpace(page.OrderStr) ? defaultOrder : page.OrderStr;
            // Each command gets cloned parameters, because a SqlParameter stays attached to the
            // first command's collection and cannot be added to a second one.
            object count = GetSingle("select count(1) from (" + sql + ") pg" + where, Clone(parameters));
            page.RowCount = count == null ? 0 : Convert.ToInt32(count);
            string query = "select * from (" + sql + ") pg" + where + " order by " + order;
            if (!page.GeAllData && page.PageSize > 0)
            {
                // An index past the last page is pulled back to the last page, and the corrected
                // PageIndex is written back to page. Example: 25 rows, size 10, index 3 gives 30
                // >= 25, so the index becomes 24 / 10 = 2 and the fetch starts at row 20. Zero
                // rows gives index 0.
                if (page.PageIndex * page.PageSize >= page.RowCount)
                {
                    page.PageIndex = page.RowCount == 0 ? 0 : (page.RowCount - 1) / page.PageSize;
                }
                // offset/fetch requires an order by, which is always present because order falls
                // back to defaultOrder.
                query += " offset " + page.PageIndex * page.PageSize + " rows fetch next " + page.PageSize + " rows only";
            }
            page.ResultDt = Query(query, Clone(parameters));
            return page;
        }

        private static SqlParameter[] Clone(SqlParameter[] parameters)
        {
            SqlParameter[] copy = new SqlParameter[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                copy[i] = (SqlParameter)((ICloneable)parameters[i]).Clone();
            }
            return copy;
        }

        /// <summary>
        /// 在一个事务中依次执行多条 SQL（每条带自己的参数），全部成功则提交并返回影响的总行数，任一条出错则回滚并抛出
        /// </summary>
        public static int ExecuteSqlTran(System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, SqlParameter[]>> commands)
        {
            int rows = 0;
            ExecuteTran(trans =>
            {
                foreach (var command in commands)
                {
                    // rows is captured by the lambda and summed across statements. If any
                    // statement throws, ExecuteTran rolls back and rethrows, so no total is
                    // returned.
                    rows += ExecuteSql(trans, command.Key, command.Value);
                }
            });
            return rows;
        }

        /// <summary>
        /// 在一个事务里依次执行多条 SQL；某条标为必须影响行的语句未影响任何行时回滚并返回 false
        /// </summary>
        /// <param name="commands">SQL、参数及是否必须影响行</param>
        public static bool ExecuteSqlTran(params SqlCommandInfo[] commands)
        {
            using (SqlConnection conn = new SqlConnection(_connectString))
            {
                conn.Open();
                using (SqlTransaction tran = conn.BeginTransaction())
                {
                    foreach (SqlCommandInfo info in commands)
                    {
                        // Zero affected rows on a MustAffect statement rolls back and stops. An
                        // exception instead leaves the method, and the using block disposes the
                        // uncommitted transaction, which rolls it back.
                        if (ExecuteSql(tran, info.Sql, info.Parameters) == 0 && info.MustAffect)
                        {
                            tran.Rollback();
                            return false;
                        }
                    }
                    tran.Commit();
                    return true;
                }
            }
        }

        /// <summary>
        /// 在一个事务中执行 work：work 正常返回时提交，抛出异常时回滚后再抛出
        /// </summary>
        public static void ExecuteTran(Action<SqlTransaction> work)
        {
            using (SqlConnection conn = new SqlConnection(_connectString))
            {
                conn.Open();
                using (SqlTransaction trans = conn.BeginTransaction())
                {
                    try
                    {
                        // Commit runs only after work returns, so anything work throws skips the
                        // commit and reaches the rollback.
                        work(trans);
                        trans.Commit();
                    }
                    catch
                    {
                        trans.Rollback();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// 在事务 trans 中执行 SQL，返回影响的行数
        /// </summary>
        public static int ExecuteSql(SqlTransaction trans, string sql, params SqlParameter[] parameters)
        {
            // SqlClient requires any command run on a connection with a pending local transaction
            // to carry that transaction, so it is set here together with the transaction's open
            // connection.
            using (SqlCommand cmd = new SqlCommand(sql, trans.Connection, trans))
            {
                cmd.Parameters.AddRange(parameters);
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 在事务 trans 中查询第一行第一列，NULL 为 null
        /// </summary>
        public static object GetSingle(SqlTransaction trans, string sql, params SqlParameter[] parameters)
        {
            using (SqlCommand cmd = new SqlCommand(sql, trans.Connection, trans))
            {
                cmd.Parameters.AddRange(parameters);
                object obj = cmd.ExecuteScalar();
                return obj == DBNull.Value ? null : obj;
            }
        }
    }
}
