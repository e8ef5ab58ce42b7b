/*
 * Validates a new POS sheet before it is saved. ValidateBeforeNewSave checks in a fixed order:
 * customer, warehouse, then SOValidator's combine and auto-process rules, then package ratios. It
 * stops at the first failure, leaving that message in err. Base class validation runs only when
 * all of these pass.
 */
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Domain.Wsm.Contract;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Domain.Bas.Implement;
using System.Collections.Generic;
using System.Linq;
using EVMETOR.ESHOP5.Domain.Bas.Contract;

namespace EVMETOR.ESHOP5.Domain.Wsm.Implement
{
    /// <summary>
    /// POS 零售批发单据业务规则验证
    /// </summary>
    public class SOValidatorForPos : BaseBusinessValidator<t_wm_sheet_master, t_wm_sheet_detail>, ISOValidator
    {
        private EVMETOR.ESHOP5.Infrastructure.Repositories.EvmetorRepository _rep = new Infrastructure.Repositories.EvmetorRepository();
        private ICustomerValidator custValid = new CustomerValidator();
        private WM_Valid_Helper validHelp = new WM_Valid_Helper();
        private IBranchService _branchSrv = new BranchService();
        /// <summary>
        /// Its combine and auto-process checks are reused here rather than repeated.
        /// </summary>
        private SOValidator soValid = new SOValidator();

        public override bool ValidateBeforeNewSave(t_wm_sheet_master master, IList<t_wm_sheet_detail> details, ref string err, FocusHelper focus)
        {
            // The customer check comes first, so an unknown customer is reported even when the
            // warehouse is also wrong.
            if (!custValid.ValidActiveCustom(master.supcust_no))
            {
                err = string.Format("客户[{0}]不存在或无效!", master.supcust_no);
                return false;
            }

            // 仓库验证
            if (!CheckStock(master, ref err) || soValid.ValidateForCombineSta(master, details, ref err)==false || soValid.ValidateForAutoProcess(master, details, ref err)==false)
            {
                return false;
            }

            if(CheckPackageRatio(details,ref err)==false) return false;

            return base.ValidateBeforeNewSave(master, details, ref err, focus);
        }

        public bool CheckStock(t_wm_sheet_master master, ref string err)
        {
            if (string.IsNullOrEmpty(master.branch_no))
            {
                err = "仓库不能为空!";
                return false;
            }

            //检查经营地点是否存在
            var branch = _rep.t_bd_branch_info.SingleOrDefault(
                t => t.branch_no == master.branch_no && t.IsClose != "1");
            // The query already drops rows whose IsClose is "1"; SingleOrDefault gives null when
            // none match and throws if two such rows share the number.
            if (branch == null)
            {
                err = string.Format("仓库[{0}]不存在或无效！", master.branch_no);
                return false;
            }

            // Closure and sample status are asked of the branch service on the loaded record,
            // after the existence check, so a missing warehouse gets its own message.
            if(_branchSrv.CheckIsClose(branch))
            {
                err = string.Format("仓库【{0}】已关闭，禁止发生业务!", branch.branch_no);
                return false;
            }

            if(_branchSrv.CheckIsSampleBranch(branch))
            {
                err = string.Format("仓库【{0}】是试用品仓库，禁止发生业务!", branch.branch_no);
                return false;
            }

            return true;

        }

        /// <summary>
        /// A package ratio of 1, or 0 (not set), is exempt; with real_qty 7 and ratio 6 the
        /// remainder is 1, so the save fails.
        /// </summary>
        private bool CheckPackageRatio(IList<t_wm_sheet_detail> details,ref string err)
        {
            // The zero test runs before the modulo, so a ratio of 0 is never a divisor; only the
            // first failing line is reported.
            t_wm_sheet_detail detail = details.FirstOrDefault(p =>
                p.package_ratio != 0 && p.real_qty %p.package_ratio != 0 && p.package_ratio != 1);

            if (detail!=null)
            {
                err = "保存失败，商品" +detail.item_no + "的数量【"+detail.real_qty+"】不是其包装率【" + detail.package_ratio + "】的倍数！";
                return false;
            }

            return true;
        }
    }
}
