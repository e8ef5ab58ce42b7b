using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 会员积分兑换礼品（t_rm_giftgoods）
    /// </summary>
    public class RMVipGoodBll
    {
        private readonly PosServiceDAL _dal = new PosServiceDAL();

        /// <summary>
        /// 门店可用 vipNum 积分兑换的礼品
        /// </summary>
        public DataTable GetScoreGoods(string branchNo, decimal vipNum)
        {
            return _dal.GetScoreGoods(branchNo, vipNum, false);
        }
    }
}
