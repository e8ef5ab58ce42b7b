/*
 * Looks up operators and answers two yes/no questions about them: whether the operator's first
 * linked role is flagged as a project role, and whether their status marks them as blocked. Each
 * service instance reads through its own repository. The two token classes only describe the shape
 * of a token response.
 */
using EVMETOR.ESHOP5.Domain.Admin.Contract;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using System;
using System.Linq;
using System.Data;
using System.Security.Cryptography; 
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure;
using System.Data.SqlClient;
using EVMETOR.ESHOP5.Common;
using System.Data.Entity;
using System.Web;
using Newtonsoft.Json.Linq;

namespace EVMETOR.ESHOP5.Domain.Admin.Implement
{
    /// <summary>
    /// WxdApiTokenDTO
    /// </summary>
    public class WxdApiTokenDTO
    {
        /// <summary>
        /// Carries the token payload; the other properties carry the response's success flag, error
        /// text and target URL.
        /// </summary>
        public WxdApiTokenResultDTO result { get; set; }
        public string targetUrl { get; set; }
        public bool success { get; set; }
        public string error { get; set; }
        public bool unAuthorizedRequest { get; set; }
        public bool __abp { get; set; }
    }

    /// <summary>
    /// WxdApiTokenResultDTO
    /// </summary>
    public class WxdApiTokenResultDTO
    {
        public string accessToken { get; set; }
        public string encryptedAccessToken { get; set; }
        public string simpleEncryptedAccessToken { get; set; }
        public long expireInSeconds { get; set; }
        public long userId { get; set; }
        public string user_Ticket { get; set; }
        public string enshopid { get; set; }
        public string isMemberVersion { get; set; }
    }

    public class OperService : IOperService
    {
        public t_sys_operator GetOperator(string operId)
        {
            t_sys_operator oper = null;
            // operId must be non-null. A whitespace-only id returns null without querying, and the
            // trimmed id is what gets matched.
            if (string.IsNullOrEmpty(operId.Trim()))
            {
                return null;
            }
            oper = _rep.t_sys_operator.Where(x => x.oper_id == operId.Trim()).FirstOrDefault();
            return oper;
        }

        public bool CheckIsProjectRole(string operId)
        {
            t_sys_role roleQuery;
            //判断登录人角色是否是第三方
            if (string.IsNullOrEmpty(operId.Trim()))
            {
                return false;
            }
            // Only the first role link found for the operator is checked; any other roles the
            // operator holds are ignored.
            t_sys_oper_roles operQuery = _rep.t_sys_oper_roles.Where(x => x.oper_id == operId.Trim()).FirstOrDefault();
            if (operQuery != null && !string.IsNullOrWhiteSpace(operQuery.role_id))
            {
                roleQuery = _rep.t_sys_role.Where(x => x.role_id == operQuery.role_id.Trim()).FirstOrDefault();
                if (roleQuery != null)
                {
                    // True only when the role row exists and its project_role flag equals 1; a
                    // missing link, a missing role or any other flag value gives false.
                    if (roleQuery.project_role == 1 && roleQuery.project_role != null)
                    {
                        return true;
                    }
                }
                
            }
            return false;
        }

        public bool CheckIsBlockUp(t_sys_operator oper)
        {
            // Compares the trimmed status with one fixed status text; oper and its status must be
            // non-null, and any other value, including empty, counts as not blocked.
            if (oper.oper_status.Trim() == "停用")
                return true;
            return false;
        }

        /// <summary>
        /// Created once per service instance, so repository state is not shared between instances.
        /// </summary>
        private EvmetorRepository _rep = new EvmetorRepository();
    }
}
