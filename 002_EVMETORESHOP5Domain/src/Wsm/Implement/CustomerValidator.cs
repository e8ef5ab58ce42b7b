/*
 * Runs automatic customer checks for sheets, and each check reloads the customer through the
 * private GetCustomer. A missing customer gives false from all three checks, so only
 * ValidActiveCustom tells a missing customer apart from one that passes.
 */
using EVMETOR.ESHOP5.Domain.Wsm.Contract;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using System.Linq;

namespace EVMETOR.ESHOP5.Domain.Wsm.Implement
{
    /// <summary>
    /// 客户自动校验（t_bd_supcust_info 中 supcust_flag 为 "C" 的记录）
    /// </summary>
    public class CustomerValidator : ICustomerValidator
    {
        private EvmetorRepository _rep;

        public CustomerValidator()
        {
            _rep = new EvmetorRepository();
        }

        /// <summary>
        /// 程序自动校验 超赊：客户设置了信誉额度（credit_amt 大于 0），且未结清的应收流水
        /// （t_fm_recpay_flow 中 check_flag 为 "0" 的金额合计）超过信誉额度时返回 true
        /// </summary>
        public bool ValidOverCredit(string custId)
        {
            t_bd_supcust_info cust = GetCustomer(custId);
            // A null, zero or negative credit_amt means no limit is set, so the customer is never
            // over credit.
            if (cust == null || (cust.credit_amt ?? 0) <= 0)
            {
                return false;
            }
            // Sum over the nullable sheet_amt gives null when there are no open flows, and ?? 0
            // turns that into zero. Example: with credit 1000 and open flows of 600 and 500, the
            // total is 1100, which is over 1000, so the result is true. A total of exactly 1000 is
            // not over.
            decimal owed = _rep.t_fm_recpay_flow
                .Where(x => x.supcust_no == custId && x.check_flag == "0")
                .Sum(x => x.sheet_amt) ?? 0;
            return owed > cust.credit_amt.Value;
        }

        /// <summary>
        /// 程序自动校验 账款冻结：客户已冻结业务（order_flag 为 "1"）时返回 true
        /// </summary>
        public bool ValidFrozenOrder(string custId)
        {
            t_bd_supcust_info cust = GetCustomer(custId);
            return cust != null && cust.order_flag == "1";
        }

        /// <summary>
        /// 程序自动校验 上帐户：客户存在时返回 true
        /// </summary>
        public bool ValidActiveCustom(string custId)
        {
            return GetCustomer(custId) != null;
        }

        private t_bd_supcust_info GetCustomer(string custId)
        {
            return _rep.t_bd_supcust_info.FirstOrDefault(x => x.supcust_no == custId && x.supcust_flag == "C");
        }
    }
}
