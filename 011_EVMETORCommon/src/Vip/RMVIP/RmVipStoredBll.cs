/*
 * Counts t_rm_vip_stored rows for a plan number with a raw parameterised query through
 * EvmetorRepository; only serverNo reaches the query.
 */
using System.Data.SqlClient;
using System.Linq;
using EVMETOR.ESHOP5.Infrastructure.Repositories;

namespace EVMETOR.Common.Vip.RMVIP
{
    /// <summary>
    /// 会员计次卡充值记录（t_rm_vip_stored：会员按计次方案充值的次数与有效期）
    /// </summary>
    public class RmVipStoredBll
    {
        /// <summary>
        /// 计次方案是否已有会员充值记录（有则方案不能删除）
        /// </summary>
        /// <param name="serverNo">方案编号</param>
        /// <param name="branchNo">方案的适用门店（方案编号唯一，不参与判断）</param>
        public bool IsJCPlanExist(string serverNo, string branchNo)
        {
            using (EvmetorRepository rep = new EvmetorRepository())
            {
                // A null number becomes an empty string before trimming; count(1) without grouping
                // always yields one row, so First() has a value to return.
                return rep.Database.SqlQuery<int>("select count(1) from t_rm_vip_stored where server_no = @server_no",
                    new SqlParameter("@server_no", (serverNo ?? "").Trim())).First() > 0;
            }
        }
    }
}
