using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 礼券：券类型与发放门店
    /// </summary>
    public class RMGiftCertificateBll
    {
        private readonly RMGiftCertificateDAL _dal = new RMGiftCertificateDAL();

        /// <summary>
        /// 输入的券类型编码或券号对应的券类型编码，都不存在为空串
        /// </summary>
        public string GetCertCodeByBar(string code)
        {
            DataTable dt = _dal.GetCertType(code);
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0]["cert_code"].ToString().Trim();
            }
            return _dal.GetCertCodeByGiftNo(code);
        }

        /// <summary>
        /// 券类型是否可发放（存在且发放状态 send_status 不是 '0' 停用）
        /// </summary>
        public bool EnSend(string certCode)
        {
            DataTable dt = _dal.GetCertType(certCode);
            return dt.Rows.Count > 0 && dt.Rows[0]["send_status"].ToString().Trim() != "0";
        }

        /// <summary>
        /// 券类型是否存在
        /// </summary>
        public bool CertInfoExists(string certCode)
        {
            return _dal.GetCertType(certCode).Rows.Count > 0;
        }

        /// <summary>
        /// 券类型限定的发放门店，以逗号分隔；不限门店时为空串
        /// </summary>
        public string GetCertSBByCertCode(string certCode)
        {
            List<string> list = new List<string>();
            foreach (DataRow row in _dal.GetSendBranches(certCode).Rows)
            {
                list.Add(row["branch_no"].ToString().Trim());
            }
            return string.Join(",", list);
        }

        /// <summary>
        /// 促销赠券用的券类型：cert_code、memo、cert_amt；不存在为 null
        /// </summary>
        public DataRow GetPGiftCertForPromote(string certCode)
        {
            DataTable dt = _dal.GetCertType(certCode);
            return dt.Rows.Count == 0 ? null : dt.Rows[0];
        }
    }
}
