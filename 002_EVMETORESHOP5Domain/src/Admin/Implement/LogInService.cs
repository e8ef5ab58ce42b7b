/*
 * Authenticates operators in stages. The password overload compares the encoded input with the
 * stored oper_pw. Both overloads then go through Check for status and branch. CheckLocalMac can be
 * applied afterwards to operators restricted to registered machines. Every failure comes from Fail
 * with no operator or branch, and later stages pass non-success results through untouched.
 */
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Domain.Admin.Contract;
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Domain.Bas.Implement;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using System.Linq;

namespace EVMETOR.ESHOP5.Domain.Admin.Implement
{
    /// <summary>
    /// 操作员登录认证：操作员存在、密码（SIConverter.Encrypt 后与 oper_pw 相同）、未停用、所属机构存在。
    /// </summary>
    public class LogInService : ILogInService
    {
        /// <summary>
        /// BranchService creates its own repository, so it does not share _rep.
        /// </summary>
        private EvmetorRepository _rep = new EvmetorRepository();
        private IOperService _operService = new OperService();
        private IBranchService _branchService = new BranchService();

        /// <summary>
        /// 扫码登录（scan）带来的是库里存的密码解密后的明文，同样比较密码。
        /// </summary>
        public AuthResult Authentication(string uId, string uPwd, bool scan = false)
        {
            // A null id is looked up as the empty string instead of passing null into the query.
            t_sys_operator oper = _operService.GetOperator(uId ?? "");
            if (oper == null)
                return Fail(ValidateResultType.Fail, "操作员不存在!");
            // Both sides are trimmed and nulls become empty. So " abc " matches a stored value
            // equal to Encrypt("abc"). An empty input encodes to "" and matches only a null or
            // blank oper_pw.
            if (SIConverter.Encrypt((uPwd ?? "").Trim()) != (oper.oper_pw ?? "").Trim())
                return Fail(ValidateResultType.Fail, "输入的密码不正确，请重新输入！");
            return Check(oper);
        }

        /// <summary>
        /// Skips the password and applies only the status and branch checks in Check.
        /// </summary>
        public AuthResult Authentication(string uId)
        {
            t_sys_operator oper = _operService.GetOperator(uId ?? "");
            if (oper == null)
                return Fail(ValidateResultType.Fail, "操作员不存在!");
            return Check(oper);
        }

        /// <summary>
        /// 只检查限定计算机登录（approval_mac_flag）的操作员：计算机码须已登记、已审核并授权给该操作员。
        /// </summary>
        public AuthResult CheckLocalMac(AuthResult authResult, string mac)
        {
            // Comparing approval_mac_flag with != true treats null like false. The short-circuit
            // also stops Operator, which is null on failures, from being read.
            if (authResult.ResultType != ValidateResultType.Success || authResult.Operator.approval_mac_flag != true)
                return authResult;
            mac = (mac ?? "").Trim();
            // The input is trimmed, but the stored mac_addr is compared as it is.
            t_sys_mac sysMac = _rep.t_sys_mac.FirstOrDefault(x => x.mac_addr == mac);
            if (sysMac == null)
                return Fail(ValidateResultType.MacNotFound, "计算机码不存在，请先登记！");
            if (sysMac.approve_flag != true)
                return Fail(ValidateResultType.MacNotApproved, "计算机码未审核，不能登录！");
            string operId = authResult.Operator.oper_id;
            // On success the same result object that came in is returned.
            if (!_rep.t_sys_operator_mac.Any(x => x.oper_id == operId && x.mac_addr == mac))
                return Fail(ValidateResultType.NotGrantInThisMac, "该操作员没有在此计算机上登录的权限！");
            return authResult;
        }

        public bool CheckIsProjectRole(string uId)
        {
            return _operService.CheckIsProjectRole(uId);
        }

        /// <summary>
        /// 管理员登录：只有超级用户 1001
        /// </summary>
        public AuthResult AuthenticationForAdmLogin(string uId, string uPwd)
        {
            AuthResult result = Authentication(uId, uPwd);
            // Runs the full password check first, so a wrong password reports that error rather
            // than the administrator one. The id is trimmed before it is compared.
            if (result.ResultType == ValidateResultType.Success && result.Operator.oper_id.Trim() != "1001")
                return Fail(ValidateResultType.Fail, "该操作员不是系统管理员，不能登录！");
            return result;
        }

        private AuthResult Check(t_sys_operator oper)
        {
            // A null oper_status skips the block check; CheckIsBlockUp decides for every other
            // value.
            if (oper.oper_status != null && _operService.CheckIsBlockUp(oper))
                return Fail(ValidateResultType.Fail, "该操作员已停用，不能登录！");
            // 未设所属机构的操作员按总部登录
            string branchNo = string.IsNullOrWhiteSpace(oper.branch_no) ? new LoginOperator().BranchNo : oper.branch_no.Trim();
            // GetBranchInfo also matches warehouse codes, so an operator attached to a warehouse
            // still resolves.
            t_bd_branch_info branch = _branchService.GetBranchInfo(branchNo);
            if (branch == null)
                return Fail(ValidateResultType.Fail, "操作员所属机构不存在!");
            // Operator and Branch are set only here, so callers may read them when ResultType is
            // Success.
            return new AuthResult { ResultType = ValidateResultType.Success, Message = "", Operator = oper, Branch = branch };
        }

        /// <summary>
        /// Operator and Branch stay null on every failure.
        /// </summary>
        private static AuthResult Fail(ValidateResultType type, string message)
        {
            return new AuthResult { ResultType = type, Message = message };
        }
    }
}
