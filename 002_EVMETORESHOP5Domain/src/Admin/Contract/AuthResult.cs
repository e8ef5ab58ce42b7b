using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Domain.Admin.Contract
{
    /// <summary>
    /// 登录认证结果
    /// </summary>
    public class AuthResult
    {
        /// <summary>
        /// 认证结果类型，只有 Success 可以登录
        /// </summary>
        public ValidateResultType ResultType { get; set; }

        /// <summary>
        /// 认证失败时的提示信息
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 认证通过的操作员，失败时为 null
        /// </summary>
        public t_sys_operator Operator { get; set; }

        /// <summary>
        /// 操作员的登录机构，失败时为 null
        /// </summary>
        public t_bd_branch_info Branch { get; set; }
    }
}
