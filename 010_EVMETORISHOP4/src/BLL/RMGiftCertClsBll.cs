/*
 * Passes the voucher class list straight through from the data layer as a DataTable of class codes
 * and names, in the order the data layer returns them.
 */
using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 卡券类别（礼券券套挂在类别下）
    /// </summary>
    public class RMGiftCertClsBll
    {
        private readonly RMGiftCertClsDAL _dal = new RMGiftCertClsDAL();

        /// <summary>
        /// 全部卡券类别（列 cert_clsno、cert_clsname），按编码排序
        /// </summary>
        public DataTable Select()
        {
            return _dal.Select();
        }
    }
}
