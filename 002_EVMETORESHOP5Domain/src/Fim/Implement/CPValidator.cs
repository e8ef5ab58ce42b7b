/*
 * Validates t_fm_recpay_gx_master sheets and their t_fm_recpay_detail lines before a new save, an
 * update save and approval. Each entry point first runs ValidateMaster, which checks the supplier
 * through the supply service and the pay way against t_bd_payment_info. On failure it stops there.
 * Update and approve then run CheckCPAfterDP, and only after that does control pass to the base
 * validator. All error text returns through the ref string.
 */
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Domain.Bas.Implement;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Domain.Pur.Contract;
using EVMETOR.ESHOP5.Domain.Pur.Implement;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace EVMETOR.ESHOP5.Domain.Fim.Implement
{
    public class CPValidator : BaseSheetValidator<t_fm_recpay_gx_master,t_fm_recpay_detail>,Contract.ICPValidator
    {
        /// <summary>
        /// Both fields are created per validator instance. The supply service answers supplier
        /// lookups, and the repository is queried directly for payment and flow records.
        /// </summary>
        ISupplyService _supSrv = new SupplyService();
        EvmetorRepository _rep = new EvmetorRepository();
        /// <summary>
        /// A new sheet skips the flow-record check that update and approve perform, so only the
        /// master fields are checked here before the base checks.
        /// </summary>
        public override bool ValidateBeforeNewSave(t_fm_recpay_gx_master master, IList<t_fm_recpay_detail> details, ref string err, FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err))
            {
                return false;
            }

            return base.ValidateBeforeNewSave(master, details, ref err, focus);
        }
        public override bool ValidateBeforeUpdateSave(t_fm_recpay_gx_master master, IList<t_fm_recpay_detail> details, IList<t_fm_recpay_detail> addedDetails, IList<t_fm_recpay_detail> updatedDetails, IList<t_fm_recpay_detail> deletedDetails, ref string err, FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err))
            {
                return false;
            }
            // This runs only after the master passes, so a sheet with a bad supplier reports that
            // problem and never reaches the flow lookup.
            if(!CheckCPAfterDP(master,details,ref err))
            {
                return false;
            }

            return base.ValidateBeforeUpdateSave(master, details, addedDetails, updatedDetails, deletedDetails, ref err, focus);
        }
        public override bool ValidateBeforeApprove(t_fm_recpay_gx_master master, IList<t_fm_recpay_detail> details, ref string err, FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err))
            {
                return false;
            }
            if (!CheckCPAfterDP(master, details, ref err))
            {
                return false;
            }

            return base.ValidateBeforeApprove(master, details, ref err, focus);
        }
        /// <summary>
        /// Runs both checks even if the first fails, so the caller gets every problem at once, one
        /// per line; message is only assigned on failure.
        /// </summary>
        public override bool ValidateMaster(t_fm_recpay_gx_master master, ref string message)
        {
            StringBuilder sb = new StringBuilder();
            string m = "";
            if (!CheckSupply(master.sup_no, ref m))
            {
                // m is shared by both checks, but it is appended only right after the check that
                // just set it, so a stale value is never reported. Example: an unknown supplier S1
                // and a blank pay way give two lines, the supplier message first and the empty
                // pay-way message second.
                sb.AppendLine(m);
            }
            if (!CheckPayWay(master.pay_way,ref m))
            {
                sb.AppendLine(m);
            }

            if (sb.Length > 0)
            {
                message = sb.ToString();
                return false;
            }
            return true;
        }

        private bool CheckPayWay(string payway, ref string message)
        {
            message = string.Empty;
            // A null or whitespace-only pay_way produces the empty-method message.
            if (string.IsNullOrEmpty((payway ?? string.Empty).Trim()))
            {
                message = "付款方式为空！";
                return false;
            }
            // Only rows whose pay_flag equals "2" and whose pay_way equals the trimmed input
            // count, so a pay way stored with another flag is reported as missing or invalid.
            t_bd_payment_info pay = _rep.t_bd_payment_info.FirstOrDefault(e => e.pay_flag == "2" && e.pay_way == payway.Trim());
            if (pay == null)
            {
                message = string.Format("付款方式{0}不存在或无效！",payway.Trim());
                return false;
            }
            return true;
        }

        private bool CheckSupply(string supplyNo, ref string message)
        {
            // A null supplier number is reported as empty; whitespace-only numbers are
            // treated as empty.
            if (string.IsNullOrEmpty((supplyNo ?? string.Empty).Trim()))
            {
                message = "供应商编号为空!";
                return false;
            }
            t_bd_supcust_info supply = _supSrv.GetSupply(supplyNo.Trim());
            if (supply == null)
            {
                message = string.Format("供应商[{0}]不存在!", supplyNo.Trim());
                return false;
            }
            // The frozen check runs only on a supplier that was found, so an existing supplier
            // that is frozen still blocks the sheet.
            if (_supSrv.CheckIsFrozenCapital(supply))
            {
                message = string.Format("供应商[{0}]已被冻结账款，禁止发生任何业务！", supplyNo.Trim());
                return false;
            }
            return true;
        }

        private bool CheckCPAfterDP(t_fm_recpay_gx_master master, IList<t_fm_recpay_detail> details, ref string message)
        {
            // With the setting set to anything other than "1", the method passes without touching
            // message.
            bool flag = ConfigManager.GetDBConfig<string>("gx_dp_cp") == "1";
            if (flag)
            {
                // Pairs each detail with every flow record that has the same voucher_no and a
                // check_flag of "0". A detail matching two such records appears twice. Example:
                // details A and B, with two unchecked flow rows for A, list "A,A" in the message.
                var exs = from d in details
                          from rec in _rep.t_fm_recpay_flow
                          select new { d = d, rec = rec }
                              into a
                          where a.d.voucher_no == a.rec.voucher_no && a.rec.check_flag == "0"
                          select a.d;
                if(exs.Any())
                {
                    message = string.Format("系统设置->单据设置中已开启供应商对账流程,单据["+string.Join(",",exs.Select(e=>e.voucher_no).ToArray())+"]未进行对账操作,请处理！");
                    return false;
                }
            }
            return true;
        }
    }
}
