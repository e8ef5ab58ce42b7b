/*
 * Business layer for the direct-transfer receipt query. It holds one DIInformationDAL and passes
 * the paging model and the conditions straight through to it.
 */
using System.Collections.Generic;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL.Adm
{
    /// <summary>
    /// 直调入库查询：发给登录机构的直调出库单及其入库状态
    /// </summary>
    public class DIInformationBll
    {
        /// <summary>
        /// Each instance creates its own data-access object.
        /// </summary>
        private readonly DIInformationDAL _dal = new DIInformationDAL();

        /// <summary>
        /// 按条件 branch_no（登录机构）、sheet_no、outBranch_no（调出仓库）、orderStatus（入库状态）分页查询发给该机构、已审核的直调出库单，
        /// 结果在 pageModel（列见 DIInformationDAL.GetBranchDIInfo）
        /// </summary>
        public PagingBase GetBranchDIInfo(PagingBase pageModel, Dictionary<string, string> conditions)
        {
            return _dal.GetBranchDIInfo(pageModel, conditions);
        }
    }
}
