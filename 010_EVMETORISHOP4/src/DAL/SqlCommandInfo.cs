/*
 * Holds one SQL statement, its parameters and a MustAffect flag, the form in which SendGuideDAL
 * hands commands to DbHelperSQL.ExecuteSqlTran.
 */
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 事务中的一条 SQL
    /// </summary>
    public class SqlCommandInfo
    {
        public string Sql;
        public SqlParameter[] Parameters;
        public bool MustAffect;

        public SqlCommandInfo(string sql, bool mustAffect, params SqlParameter[] parameters)
        {
            Sql = sql;
            MustAffect = mustAffect;
            Parameters = parameters;
        }
    }
}
