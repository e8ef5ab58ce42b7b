using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 礼券：券类别（t_rm_giftcert_baseinfo）、券包（t_vip_certbags_set）与发出的券（t_rm_gift_certificate）
    /// </summary>
    public class RMGiftCertificateBll
    {
        private readonly RMGiftCertificateDAL _dal = new RMGiftCertificateDAL();

        /// <summary>
        /// 单号 flowNo 发给会员 cardId 的券：giftcert_no、memo、gift_money、cert_type、giftcert_day（有效期至）、week（可用星期）、
        /// consume_amt（最低消费额）
        /// </summary>
        public DataTable GetGiftCertInfoList(string flowNo, string cardId)
        {
            return _dal.GetGiftCertInfoList(flowNo, cardId);
        }

        /// <summary>
        /// 券类别是否存在
        /// </summary>
        public bool CertInfoExists(string certCode)
        {
            return _dal.CertInfoExists(certCode);
        }

        /// <summary>
        /// 券包是否存在
        /// </summary>
        public bool CertbagsInfoExists(string certbagsId)
        {
            return _dal.CertbagsInfoExists(certbagsId);
        }
    }
}
