using System;
using System.Data;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 礼券
    /// </summary>
    public class RMGiftCertificateDAL
    {
        /// <summary>
        /// 单号发给会员的券（t_rm_gift_certificate.send_flow_no），券类别的说明与类型取自 t_rm_giftcert_baseinfo；
        /// 可用星期与最低消费额没有限制（为空）
        /// </summary>
        public DataTable GetGiftCertInfoList(string flowNo, string cardId)
        {
            DataTable dt = DbHelperSQL.Query("select c.giftcert_no, g.memo, c.gift_money, g.cert_type, c.end_date, " +
                "cast(null as varchar(20)) as week, cast(null as numeric(18,2)) as consume_amt from t_rm_gift_certificate c " +
                "left join t_rm_giftcert_baseinfo g on g.cert_code = c.cert_code where c.send_flow_no = @flow_no and c.card_id = @card_id order by c.giftcert_no",
                new SqlParameter("@flow_no", flowNo ?? ""), new SqlParameter("@card_id", cardId ?? ""));
            dt.Columns.Add("giftcert_day", typeof(string));
            foreach (DataRow row in dt.Rows)
            {
                row["giftcert_day"] = row["end_date"] == DBNull.Value ? "不限" : Convert.ToDateTime(row["end_date"]).ToString("yyyy-MM-dd");
            }
            return dt;
        }

        /// <summary>
        /// 券类别是否存在
        /// </summary>
        public bool CertInfoExists(string certCode)
        {
            return Convert.ToInt32(DbHelperSQL.GetSingle("select count(1) from t_rm_giftcert_baseinfo where cert_code = @cert_code",
                new SqlParameter("@cert_code", (certCode ?? "").Trim()))) > 0;
        }

        /// <summary>
        /// 券包是否存在
        /// </summary>
        public bool CertbagsInfoExists(string certbagsId)
        {
            return Convert.ToInt32(DbHelperSQL.GetSingle("select count(1) from t_vip_certbags_set where certbags_id = @certbags_id",
                new SqlParameter("@certbags_id", (certbagsId ?? "").Trim()))) > 0;
        }
    }
}
