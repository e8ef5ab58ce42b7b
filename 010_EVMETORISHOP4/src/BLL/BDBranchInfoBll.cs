using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 机构信息
    /// </summary>
    public class BDBranchInfoBll
    {
        private readonly BDBranchInfoDAL _dal = new BDBranchInfoDAL();

        /// <summary>
        /// 区域下的机构（第一列 branch_no，含 branch_header）
        /// </summary>
        public DataTable GetBranchList(string areaNo)
        {
            return _dal.GetBranchList(areaNo);
        }

        /// <summary>
        /// 机构及其下属连锁机构（第一列 branch_no）
        /// </summary>
        public DataTable GetChainBranchList(string branchNo)
        {
            return _dal.GetChainBranchList(branchNo);
        }

        /// <summary>
        /// 按编码/名称查询限定业务类型的机构，tradeTypes 写法如 "'1','3','8'"
        /// </summary>
        public DataTable SelectBranch(string query, string tradeTypes)
        {
            return _dal.SelectBranch(query, tradeTypes);
        }

        /// <summary>
        /// 按编码取机构（branch_no、branch_name 等），不存在时为空表
        /// </summary>
        public DataTable GetBranchByNo(string branchNo)
        {
            return _dal.GetBranchByNo(branchNo);
        }
    }
}
