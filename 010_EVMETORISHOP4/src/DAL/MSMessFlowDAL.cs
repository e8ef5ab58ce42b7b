/*
 * Writes one row to the SMS send log through a parameterized insert. Text columns given as null
 * are stored as empty strings, while send_date and oper_date are bound unchanged.
 */
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 短信发送记录（t_ms_mess_flow）
    /// </summary>
    public class MSMessFlowDAL
    {
        /// <summary>
        /// 记一条短信
        /// </summary>
        public int Insert(t_ms_mess_flow model)
        {
            // The result is whatever DbHelperSQL.ExecuteSql reports for this single insert. It is
            // meant to be the affected row count.
            return DbHelperSQL.ExecuteSql("insert into t_ms_mess_flow (memo, mess, mobile, send_date, oper_date, oper_id, region) " +
                "values (@memo, @mess, @mobile, @send_date, @oper_date, @oper_id, @region)",
                new SqlParameter("@memo", model.memo ?? ""), new SqlParameter("@mess", model.mess ?? ""), new SqlParameter("@mobile", model.mobile ?? ""),
                new SqlParameter("@send_date", model.send_date), new SqlParameter("@oper_date", model.oper_date),
                new SqlParameter("@oper_id", model.oper_id ?? ""), new SqlParameter("@region", model.region ?? ""));
        }
    }
}
