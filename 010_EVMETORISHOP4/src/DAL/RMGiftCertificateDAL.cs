using System.Data;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 礼券（券类型 t_rm_giftcert_baseinfo、发放门店 t_rm_giftcert_sendbranch、券 t_rm_gift_certificate）
    /// </summary>
    public class RMGiftCertificateDAL
    {
        /// <summary>
        /// 券类型：cert_code、cert_type、cert_amt、memo、send_status；不存在时没有行
        /// </summary>
        public DataTable GetCertType(string certCode)
        {
            return DbHelperSQL.Query("select cert_code, cert_type, cert_amt, memo, send_status from t_rm_giftcert_baseinfo where cert_code = @cert_code",
                new SqlParameter("@cert_code", (certCode ?? "").Trim()));
        }

        /// <summary>
        /// 券号所属的券类型，券号不存在为空串
        /// </summary>
        public string GetCertCodeByGiftNo(string giftNo)
        {
            object obj = DbHelperSQL.GetSingle("select cert_code from t_rm_gift_certificate where giftcert_no = @giftcert_no",
                new SqlParameter("@giftcert_no", (giftNo ?? "").Trim()));
            return obj == null || obj == System.DBNull.Value ? "" : obj.ToString().Trim();
        }

        /// <summary>
        /// 券类型的发放门店，按门店编码
        /// </summary>
        public DataTable GetSendBranches(string certCode)
        {
            return DbHelperSQL.Query("select branch_no from t_rm_giftcert_sendbranch where cert_code = @cert_code order by branch_no",
                new SqlParameter("@cert_code", (certCode ?? "").Trim()));
        }
    }
}
