/*
 * Shared header checks for wholesale and retail sheets. Each returns false with one message in err
 * at the first rule that fails. ValidMasterTitleInfo needs a customer number and an existing
 * warehouse, and ValidPayWay needs a payment way registered with pay_flag "2". The two methods do
 * not depend on each other, so callers run each one they need.
 */
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using System.Linq;

namespace EVMETOR.ESHOP5.Domain.Wsm.Implement
{
    /// <summary>
    /// 批发/零售单据单头的公共校验
    /// </summary>
    public class WM_Valid_Helper
    {
        private EvmetorRepository _rep;

        public WM_Valid_Helper()
        {
            _rep = new EvmetorRepository();
        }

        /// <summary>
        /// 验证单头基础资料：客户、仓库不能为空，仓库必须存在
        /// </summary>
        public bool ValidMasterTitleInfo(t_wm_sheet_master master, ref string err)
        {
            // The customer is only checked for presence here, not looked up, and whitespace-only
            // values count as empty.
            if (string.IsNullOrEmpty(master.supcust_no) || string.IsNullOrEmpty(master.supcust_no.Trim()))
            {
                err = "客户编号为空!";
                return false;
            }
            if (string.IsNullOrEmpty(master.branch_no) || string.IsNullOrEmpty(master.branch_no.Trim()))
            {
                err = "仓库不能为空!";
                return false;
            }
            // The lookup uses the trimmed code, so a header value of "001 " is searched as "001".
            string branchNo = master.branch_no.Trim();
            if (!_rep.t_bd_branch_info.Any(x => x.branch_no == branchNo))
            {
                err = string.Format("仓库[{0}]不存在！", branchNo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 验证付款方式：不能为空，且必须是供应链业务的付款方式（t_bd_payment_info 中 pay_flag 为 "2"）
        /// </summary>
        public bool ValidPayWay(t_wm_sheet_master master, ref string err)
        {
            if (string.IsNullOrEmpty(master.pay_way) || string.IsNullOrEmpty(master.pay_way.Trim()))
            {
                err = "付款方式为空！";
                return false;
            }
            string payWay = master.pay_way.Trim();
            // A payment way that exists only under another pay_flag is reported as missing or
            // invalid.
            if (!_rep.t_bd_payment_info.Any(x => x.pay_flag == "2" && x.pay_way == payWay))
            {
                err = string.Format("付款方式{0}不存在或无效！", payWay);
                return false;
            }
            return true;
        }
    }
}
