/*
 * Declares the checks that a sheet's master and detail rows must pass before a new save, an update
 * save, approval or deletion. Each check returns a pass or fail bool and passes a message back
 * through the ref err.
 */
using EVMETOR.ESHOP5.Entity;
using System.Collections.Generic;

namespace EVMETOR.ESHOP5.Domain.Core
{
    public interface ISheetValidator<TMaster, TDetail>
        where TMaster : BaseSheetMaster
        where TDetail : BaseSheetDetail
    {
        /// <summary>
        /// 保存前的传入数据验证
        /// </summary>
        /// <param name="master">主表传入数据</param>
        /// <param name="details">明细表传入数据</param>
        /// <param name="err">输出信息</param>
        /// <param name="focus">光标焦点</param>
        /// <returns>验证成功或失败</returns>
        bool ValidateBeforeNewSave(TMaster master, IList<TDetail> details, ref string err, FocusHelper focus);

        /// <summary>
        /// Receives the full detail list along with separate added, updated and deleted subsets.
        /// </summary>
        bool ValidateBeforeUpdateSave(TMaster master, IList<TDetail> details, IList<TDetail> addedDetails, IList<TDetail> updatedDetails, IList<TDetail> deletedDetails, ref string err, FocusHelper focus);

        bool ValidateBeforeApprove(TMaster master, IList<TDetail> details, ref string err, FocusHelper focus);

        /// <summary>
        /// Deletion is checked by sheet number alone, without master or detail data.
        /// </summary>
        bool ValidateBeforeDelete(string sheetNo, ref string err);

        bool ValidateMaster(TMaster master, ref string err);
    }
}
