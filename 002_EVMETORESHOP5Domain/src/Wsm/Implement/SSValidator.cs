/*
 * Validates retail sheets at save and at approval. New and updated saves share one sequence:
 * active customer, optional member card, title info, SOValidator's combine and auto-process rules,
 * package ratios, and only then the base class checks. Approval runs the other way round: base
 * checks first, then the validity date, frozen customer and credit limit. Each method stops at the
 * first failure and leaves its message in err.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Domain.Wsm.Contract;
using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Domain.Wsm.Implement
{
    /// <summary>
    /// 零售单验证类
    /// </summary>
    public class SSValidator : BaseFSBusinessValidator<t_wm_sheet_master, t_wm_sheet_detail>, ISSValidator
    {
        private EVMETOR.ESHOP5.Infrastructure.Repositories.EvmetorRepository _rep = new Infrastructure.Repositories.EvmetorRepository();
        private ICustomerValidator custValid = new CustomerValidator();
        private SOValidator soValid = new SOValidator();
        private WM_Valid_Helper validHelp = new WM_Valid_Helper();

        /// <summary>
        /// Base approval checks run before the local ones, so their error wins when both would
        /// fail.
        /// </summary>
        public override bool ValidateBeforeApprove(t_wm_sheet_master master, IList<t_wm_sheet_detail> details, ref string err, FocusHelper focus)
        {
            //先执行通用单据的审核验证
            if (!base.ValidateBeforeApprove(master, details, ref err, focus)) return false;

            // Formatting to a date string and parsing it back gives midnight today, so only the
            // day counts: a valid_date of yesterday 23:59 fails, today 00:00 passes, and a null
            // date is not checked.
            string dateStr = DateTime.Now.ToString("yyyy-MM-dd");
            if (master.valid_date != null && master.valid_date < Convert.ToDateTime(dateStr))
            {
                err = "有效期限不能小于当前日期！";
                return false;
            }

            //检查客户是否可以发生业务
            if (custValid.ValidFrozenOrder(master.supcust_no))
            {
                err = string.Format("客户[{0}]已冻结业务！", master.supcust_no);
                return false;
            }

            // Frozen status is tested before credit, so a customer who is both gets the frozen
            // message.
            if (custValid.ValidOverCredit(master.supcust_no))
            {
                err = string.Format("客户[{0}]信誉额度不足！", master.supcust_no);
                return false;
            }

            return true;
        }

        public override bool ValidateBeforeNewSave(t_wm_sheet_master master, IList<t_wm_sheet_detail> details, ref string err, FocusHelper focus)
        {
            if (!custValid.ValidActiveCustom(master.supcust_no))
            {
                err = string.Format("客户[{0}]不存在或无效!", master.supcust_no);
                return false;
            }
            //Vip验证 null or empty
            if (!string.IsNullOrWhiteSpace(master.car_id))
            {
                // A car_id that is null, empty or only whitespace skips this check; the lookup
                // uses the trimmed value while the message shows it as entered.
                bool result = new EVMETOR.ESHOP5.Domain.Vip.Implement.VipMemberValidator().IsExisits(master.car_id.Trim());
                if (!result)
                {
                    err = string.Format("会员[{0}]不存在或无效！", master.car_id);
                    return false;
                }
            }
            // 标题验证
            if (!validHelp.ValidMasterTitleInfo(master, ref err)
                || soValid.ValidateForCombineSta(master, details, ref err)==false
                || soValid.ValidateForAutoProcess(master, details, ref err)==false || CheckPackageRatio(details,ref err)==false)
                return false;

            return base.ValidateBeforeNewSave(master, details, ref err, focus);
        }

        /// <summary>
        /// Same package rule as the POS validator: a ratio of 1, or 0 (not set), is exempt.
        /// </summary>
        private bool CheckPackageRatio(IList<t_wm_sheet_detail> details, ref string err)
        {
            // Only the first offending line is reported; the zero test before the modulo keeps 0
            // from being used as a divisor.
            t_wm_sheet_detail detail = details.FirstOrDefault(p =>
                p.package_ratio != 0 && p.real_qty % p.package_ratio != 0 && p.package_ratio != 1);

            if (detail != null)
            {
                err = "保存失败，商品" + detail.item_no + "的数量【" + detail.real_qty + "】不是其包装率【" + detail.package_ratio + "】的倍数！";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the same checks as a new save, then the base update checks with the added, updated
        /// and deleted lists. The package rule is applied to the details list passed in, not only
        /// to addedDetails or updatedDetails.
        /// </summary>
        public override bool ValidateBeforeUpdateSave(t_wm_sheet_master master, IList<t_wm_sheet_detail> details,
            IList<t_wm_sheet_detail> addedDetails, IList<t_wm_sheet_detail> updatedDetails,
            IList<t_wm_sheet_detail> deletedDetails,
            ref string err, FocusHelper focus)
        {
            if (!custValid.ValidActiveCustom(master.supcust_no))
            {
                err = string.Format("客户[{0}]不存在或无效！", master.supcust_no);
                return false;
            }
            //Vip验证 null or empty
            if (!string.IsNullOrWhiteSpace(master.car_id))
            {
                bool result = new EVMETOR.ESHOP5.Domain.Vip.Implement.VipMemberValidator().IsExisits(master.car_id.Trim());
                if (!result)
                {
                    err = string.Format("会员[{0}]不存在或无效！", master.car_id);
                    return false;
                }
            }

            // 标题验证
            if (!validHelp.ValidMasterTitleInfo(master, ref err)
                || soValid.ValidateForCombineSta(master, details, ref err) == false
                || soValid.ValidateForAutoProcess(master, details, ref err) == false || CheckPackageRatio(details, ref err) == false) 
                return false;

            return base.ValidateBeforeUpdateSave(master, details, addedDetails, updatedDetails, deletedDetails, ref err, focus);
        }

        /// <summary>
        /// Returns the whole t_sys_system record for a setting id from ConfigManager, not only its
        /// value.
        /// </summary>
        private t_sys_system QueryByVarId(string varId)
        {
            return Domain.Core.ConfigManager.GetConfig(varId);
        }

        /// <summary>
        /// Reads a setting's text through ConfigManager.GetDBConfig, passing defaultVal on as
        /// given.
        /// </summary>
        private string GetSystemValByVarId(string varId, string defaultVal = null)
        {
            return Domain.Core.ConfigManager.GetDBConfig<string>(varId, defaultVal);
        }
    }
}
