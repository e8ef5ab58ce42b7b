/*
 * Validates t_fm_charge_master sheets before a new save, an update save and approval by checking
 * the master's supcust_no through the customer service. Only if that check passes does control
 * reach the base validator, and the error text returns through the ref string.
 */
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Domain.Bas.Implement;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Domain.Fim.Contract;
using EVMETOR.ESHOP5.Domain.Wsm.Contract;
using EVMETOR.ESHOP5.Domain.Wsm.Implement;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVMETOR.ESHOP5.Domain.Fim.Implement
{
    public class FCValidator : BaseSheetValidator<t_fm_charge_master, t_fm_charge_detail>,IFCValidator
    {
        /// <summary>
        /// This is created per validator instance and serves both the customer lookup and the
        /// frozen-account test.
        /// </summary>
        ICustomerService _cusSrv = new CustomerService();
        #region 单据效验
        /// <summary>
        /// 保存新增单据前效验客户信息
        /// </summary>
        public override bool ValidateBeforeNewSave(t_fm_charge_master master, IList<t_fm_charge_detail> details, ref string err, FocusHelper focus)
        {
            // A failing customer check returns at once, so the base checks never run and err holds
            // only the customer message.
            if (!checkCustomer(master.supcust_no, ref err))
            {
                return false;
            }

            return base.ValidateBeforeNewSave(master, details, ref err, focus);
        }

        /// <summary>
        /// 修改单据保存之前效验客户信息
        /// </summary>
        public override bool ValidateBeforeUpdateSave(t_fm_charge_master master, IList<t_fm_charge_detail> details, IList<t_fm_charge_detail> addedDetails, IList<t_fm_charge_detail> updatedDetails, IList<t_fm_charge_detail> deletedDetails, ref string err, FocusHelper focus)
        {
            if (!checkCustomer(master.supcust_no, ref err))
            {
                return false;
            }
            return base.ValidateBeforeUpdateSave(master, details, addedDetails, updatedDetails, deletedDetails, ref err, focus);
        }

        /// <summary>
        /// 审核之前效验客户信息
        /// </summary>
        public override bool ValidateBeforeApprove(t_fm_charge_master master, IList<t_fm_charge_detail> details, ref string err, FocusHelper focus)
        {
            if (!checkCustomer(master.supcust_no, ref err))
            {
                return false;
            }
            return base.ValidateBeforeApprove(master, details, ref err, focus);
        }
        #endregion

        #region 公共辅助方法
        /// <summary>
        /// 客户效验
        /// </summary>
        private bool checkCustomer(string supcust_no,ref string err)
        {
            // A null customer number is reported as an empty number.
            if(string.IsNullOrWhiteSpace(supcust_no))
            {
                err = "客户编号为空!";
                return false;
            }
            // The number is passed untrimmed, while the not-found message shows it trimmed.
            var customers = _cusSrv.GetCustomers(supcust_no);
            if (customers == null || !customers.Any())
            {
                err = string.Format("客户[{0}]不存在!", supcust_no.Trim());
                return false;
            }
            // Only the first returned record is tested for a frozen account. If GetCustomers
            // returns two records, the second one's state never matters. The message names that
            // record's own supcust_no rather than the input.
            if(customers.Any() && _cusSrv.CheckIsFrozenCapital(customers[0]))
            {
                err = string.Format("客户【{0}】已被冻结账款，禁止发生任何业务！", customers[0].supcust_no);
                return false;
            }
            return true;
        }
        #endregion
    }
}
