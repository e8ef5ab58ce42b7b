using System;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 角色（t_sys_role、t_sys_oper_roles）
    /// </summary>
    public class SYSRoleDAL
    {
        /// <summary>
        /// 操作员拥有的项目角色（t_sys_role.project_role = 1）个数
        /// </summary>
        public int GetProjectRoleCount(string operId)
        {
            object obj = DbHelperSQL.GetSingle("select count(1) from t_sys_oper_roles r inner join t_sys_role s on s.role_id = r.role_id " +
                "where r.oper_id = @oper_id and s.project_role = 1", new SqlParameter("@oper_id", operId));
            return obj == null ? 0 : Convert.ToInt32(obj);
        }
    }
}
