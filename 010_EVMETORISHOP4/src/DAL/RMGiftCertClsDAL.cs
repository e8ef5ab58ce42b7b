/*
 * Reads every gift certificate category as code and name, sorted by code, in a single
 * parameterless query.
 */
using System.Data;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 卡券类别（t_rm_giftcert_cls）
    /// </summary>
    public class RMGiftCertClsDAL
    {
        /// <summary>
        /// 全部卡券类别（列 cert_clsno、cert_clsname），按编码排序
        /// </summary>
        public DataTable Select()
        {
            return DbHelperSQL.Query("select cert_clsno, cert_clsname from t_rm_giftcert_cls order by cert_clsno");
        }
    }
}
