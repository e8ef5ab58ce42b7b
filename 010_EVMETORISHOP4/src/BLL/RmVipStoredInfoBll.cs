using System.Data;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 计次方案
    /// </summary>
    public class RmVipStoredInfoBll
    {
        private readonly RmVipStoredInfoDAL _dal = new RmVipStoredInfoDAL();

        /// <summary>
        /// 计次方案列表（分页）：按计次类型 serverId（树上选中的类型，空为全部）；strQuery 为 "1" 时 branchNo 是关键字
        /// （方案编号或名称中含有），否则 branchNo 是计次类型。总部看全部方案，门店只看适用于所有门店（ALL）或本门店的方案
        /// </summary>
        /// <param name="serverId">计次类型</param>
        /// <param name="loginBranchNo">登录机构</param>
        /// <param name="branchNo">关键字或计次类型</param>
        /// <param name="strQuery">"1" 为按关键字查询</param>
        /// <param name="pageModel">分页</param>
        /// <param name="dataGrantBranch">操作员的数据权限机构（以 '0001','0002' 写法，空为不限）</param>
        /// <param name="tradeType">登录机构业务类型</param>
        /// <param name="operId">操作员</param>
        /// <param name="isAreaOper">是否片区操作员</param>
        /// <param name="areaNo">片区</param>
        public PagingBase GetPlanByID(string serverId, string loginBranchNo, string branchNo, string strQuery, PagingBase pageModel,
            string dataGrantBranch, string tradeType, string operId, bool isAreaOper, string areaNo)
        {
            string keyword = "";
            string type = (serverId ?? "").Trim();
            if (strQuery == "1")
            {
                keyword = (branchNo ?? "").Trim();
                type = "";
            }
            else if (!string.IsNullOrEmpty(branchNo) && branchNo.Trim() != "")
            {
                type = branchNo.Trim();
            }
            return _dal.GetPlanList(type, keyword, loginBranchNo, pageModel);
        }

        /// <summary>
        /// 一个方案：server_no、server_name、server_id、branch_no、stored_flag、consum_amt、consum_count、valid_days、stop_flag、memo
        /// </summary>
        public DataTable GetPlanByID1(string serverNo, string branchNo)
        {
            return _dal.GetPlan(serverNo, branchNo);
        }

        /// <summary>
        /// 删除方案，返回删除的行数
        /// </summary>
        public int Delete(string serverNo, string branchNo)
        {
            return _dal.Delete(serverNo, branchNo);
        }

        /// <summary>
        /// 方案编号是否已存在；branchNo 不为空时只看该门店的
        /// </summary>
        public bool Exists(string serverNo, string branchNo)
        {
            return _dal.Exists(serverNo, branchNo);
        }

        /// <summary>
        /// 新增方案
        /// </summary>
        public bool InsertNewRecords(t_rm_vip_storedinfo model)
        {
            return _dal.Insert(model) > 0;
        }

        /// <summary>
        /// 修改方案（按方案编号与修改前的门店 old_branch_no 找到原记录）
        /// </summary>
        public bool UpRecords(t_rm_vip_storedinfo model)
        {
            return _dal.Update(model) > 0;
        }
    }
}
