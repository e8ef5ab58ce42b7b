/*
 * Runs raw SQL text or stored procedures through an Entity Framework database or an open EF
 * transaction, and returns a filled DataTable or a single value. The Database overload manages its
 * own connection and a read-uncommitted transaction around one query. The two DbContextTransaction
 * overloads use the caller's transaction and connection and leave their lifetime to the caller.
 * Every command gets a 360-second timeout.
 */
using System;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Dynamic;
namespace EVMETOR.ESHOP5.Common
{
    /// <summary>
    /// Entity扩展类
    /// </summary>
    public static class EFExtensions
    {
        /// <summary>
        /// 扩展sql语句查询 在不共享时间事务中执行，返回 datatable
        /// </summary>
        /// <param name="db"></param>
        /// <param name="sql">sql or proc name</param>
        /// <param name="type">CommandType : proc or text</param>
        /// <param name="param">传入参数</param>
        /// <returns>DataTable</returns>
        public static DataTable SqlQueryForDatatable(this System.Data.Entity.Database db, string sql, CommandType type = CommandType.Text, params SqlParameter[] param)
        {
            var dt = new DataTable();
            // The cast requires the context to be backed by SqlClient; a connection from any other
            // provider makes it throw.
            var conn = (SqlConnection)db.Connection;

            // The connection is opened only when needed, but every successful run closes it below,
            // so a connection the caller had opened is left closed afterwards.
            if (conn.State != ConnectionState.Open)
            {
                conn.Open();
            }

            // ReadUncommitted lets the read go ahead without waiting on other transactions' locks,
            // at the cost of possibly seeing their uncommitted rows. This transaction wraps only
            // this one fill and is committed straight after it.
            using (var transaction = conn.BeginTransaction(IsolationLevel.ReadUncommitted))
            {
                try
                {
                    var comm = new SqlCommand
                    {
                        Connection = conn,
                        CommandType = type,
                        CommandText = sql,
                        Transaction = transaction,
                        CommandTimeout = 360
                    };

                    if (param != null && param.Count() > 0)
                    {
                        comm.Parameters.AddRange(param.ToArray());
                    }
                    var adapter = new SqlDataAdapter(comm);
                    adapter.Fill(dt);
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    // On any failure the transaction is rolled back before the exception is
                    // rethrown.
                    transaction.Rollback();
                    throw ex;
                }
            }

            if (conn.State == ConnectionState.Open)
            {
                conn.Close();
            }

            return dt;
        }

        /// <summary>
        /// 扩展sql语句查询 在共享时间事务中执行，返回 datatable
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="sql">sql or proc name</param>
        /// <param name="type">CommandType : proc or text</param>
        /// <param name="param">传入参数</param>
        /// <returns>DataTable</returns>
        public static DataTable SqlQueryForDatatable(this DbContextTransaction transaction, string sql, CommandType type = CommandType.Text, params SqlParameter[] param)
        {
            var dt = new DataTable();
            // The command is created on the connection that owns the EF transaction, so it sees
            // that transaction's uncommitted work. That connection must already be open, and it is
            // not closed here.
            var command = transaction.UnderlyingTransaction.Connection.CreateCommand();
            command.CommandText = sql;
            command.CommandType = type;
            command.Parameters.Clear();
            command.Transaction = transaction.UnderlyingTransaction;
            // When no parameters are passed, params supplies an empty array, so AddRange adds
            // nothing.
            command.Parameters.AddRange(param);
            command.CommandTimeout = 360;
            // The cast to SqlCommand means the underlying connection must be a SqlConnection.
            var reader = new SqlDataAdapter((SqlCommand)command);
            reader.Fill(dt);
            return dt;
        }


        /// <summary>
        /// 扩展sql语句查询 在共享时间事务中执行，返回单个值
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="sql">sql or proc name</param>
        /// <param name="type">CommandType : proc or text</param>
        /// <param name="param">传入参数</param>
        /// <returns>第一行第一列的值</returns>
        public static object SqlQueryForSingle(this DbContextTransaction transaction, string sql, CommandType type = CommandType.Text, params SqlParameter[] param)
        {
            var command = transaction.UnderlyingTransaction.Connection.CreateCommand();
            command.CommandText = sql;
            command.CommandType = type;
            command.Parameters.Clear();
            command.Transaction = transaction.UnderlyingTransaction;
            command.Parameters.AddRange(param);
            command.CommandTimeout = 360;
            // ExecuteScalar returns the first column of the first row. It returns null when no
            // rows come back and DBNull.Value when that cell is NULL.
            var reader = command.ExecuteScalar();
            return reader;
        }
    }
}
