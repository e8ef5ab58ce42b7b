using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 菜单
    /// </summary>
    public class SYSMenuBll
    {
        private readonly SYSMenuDAL _dal = new SYSMenuDAL();

        /// <summary>
        /// 菜单是否存在（功能是否启用）
        /// </summary>
        public bool Exists(string menuId)
        {
            return _dal.GetCount(menuId) > 0;
        }
    }
}
