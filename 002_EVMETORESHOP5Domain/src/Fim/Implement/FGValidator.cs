/*
 * Checks the branch on a charge sheet header before the sheet may do business. CheckStock trims
 * branch_no and looks the branch up through a BranchService that lives with the validator. It then
 * rejects the branch if it is missing, closed or a sample-goods warehouse, in that order. The
 * first failed check sets err and returns false, so err holds a single message.
 */
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Domain.Bas.Implement;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Domain.Fim.Implement
{
    /// <summary>
    /// 费用单（t_fm_charge_master）验证器
    /// </summary>
    public class FGValidator : BaseSheetValidator<t_fm_charge_master, t_fm_charge_detail>
    {
        /// <summary>
        /// Created with each validator instance, and every branch lookup in CheckStock goes through
        /// it.
        /// </summary>
        private IBranchService _branchSrv = new BranchService();

        /// <summary>
        /// 单据的经营地点（branch_no）必须存在、未关闭，且不是试用品仓库
        /// </summary>
        public bool CheckStock(t_fm_charge_master master, ref string err)
        {
            // The Trim test rejects whitespace-only codes as empty, so the later Trim calls never
            // see a null code.
            if (string.IsNullOrEmpty(master.branch_no) || string.IsNullOrEmpty(master.branch_no.Trim()))
            {
                err = "仓库编号为空!";
                return false;
            }
            t_bd_branch_info branch = _branchSrv.GetBranchInfo(master.branch_no.Trim());
            if (branch == null)
            {
                err = string.Format("仓库【{0}】不存在!", master.branch_no.Trim());
                return false;
            }
            // The closed and sample checks need the loaded record, so they run after the null
            // check. A branch that is both closed and a sample warehouse reports closed.
            if (_branchSrv.CheckIsClose(branch))
            {
                err = string.Format("仓库【{0}】已关闭，禁止发生业务!", branch.branch_no);
                return false;
            }
            if (_branchSrv.CheckIsSampleBranch(branch))
            {
                err = string.Format("仓库【{0}】是试用品仓库，禁止发生业务!", branch.branch_no);
                return false;
            }
            return true;
        }
    }
}
