using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 角色
    /// </summary>
    public class SYSRoleBll
    {
        private readonly SYSRoleDAL _dal = new SYSRoleDAL();

        /// <summary>
        /// 操作员是否拥有项目角色
        /// </summary>
        public bool isProjectRoleByOper(string operId)
        {
            return !string.IsNullOrEmpty(operId) && _dal.GetProjectRoleCount(operId) > 0;
        }
    }
}
