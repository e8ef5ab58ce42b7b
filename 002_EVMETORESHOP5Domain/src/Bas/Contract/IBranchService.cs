/*
 * Looks up branch records by number and answers questions about them: whether closed or a sample
 * branch, an item's stock, supplier visibility, league ties and existence.
 */
using EVMETOR.ESHOP5.Entity;
using System.Collections.Generic;

namespace EVMETOR.ESHOP5.Domain.Bas.Contract
{
    public interface IBranchService
    {
        t_bd_branch_info GetBranch(string branchNo);

        t_bd_branch_info GetBranchInfo(string branchNo);

        /// <summary>
        /// Takes an already loaded record rather than a number, so callers such as the sheet
        /// validators query the branch first and pass it in.
        /// </summary>
        bool CheckIsClose(t_bd_branch_info info);

        bool CheckIsSampleBranch(t_bd_branch_info info);

        t_bd_branch_info GetOnlyBranch(string branchNo);

        /// <summary>
        /// The result is nullable, so callers must handle null as well as a number.
        /// </summary>
        decimal? GetBranchStock(string itemNo, string branchNo);

        string GetIsSupVisible(string branch_no);

        /// <summary>
        /// 判断传递进来的 branchNo branchHeader已经是稳定的联盟关系
        /// </summary>
        /// <param name="branch_no"></param>
        /// <param name="branch_header"></param>
        /// <returns></returns>
        bool IsBranchLeague(string branch_no, string branch_header);

        /// <summary>
        /// 根据经营地点连同授权地点一起查询
        /// </summary>
        /// <param name="branchNo"></param>
        /// <returns></returns>
        List<t_bd_branch_info> GetBranchNoByTradeTypes(string branchNo, string tradeTypes);

        /// <summary>
        /// 是否存在经营地点
        /// </summary>
        /// <param name="branchNo"></param>
        /// <returns></returns>
        bool IsExisits(string branchNo);
    }
}
