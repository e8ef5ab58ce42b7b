/*
 * Menu lookups that turn data-access rows into menu model objects and fill only their id fields.
 * GetSubMenu lists the groups of a module and GetModuMenu lists the menus of one group, so a menu
 * tree is read group by group. Exists and GetMenuByids check or fetch a single menu.
 */
using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 菜单
    /// </summary>
    public class SYSMenuBll
    {
        private readonly SYSMenuDAL _dal = new SYSMenuDAL();

        /// <summary>
        /// 模块（菜单号第一个字符 moduleChar）下的菜单分组，按分组号
        /// </summary>
        public IList<t_sys_menu_sub> GetSubMenu(string operId, string tradeType, string moduleChar)
        {
            // operId and tradeType are not passed on; the groups depend on moduleChar alone.
            List<t_sys_menu_sub> list = new List<t_sys_menu_sub>();
            foreach (DataRow row in _dal.GetSubMenu(moduleChar).Rows)
            {
                // Only sub_id is copied, trimmed; every other property of the model keeps its
                // default.
                list.Add(new t_sys_menu_sub { sub_id = row["sub_id"].ToString().Trim() });
            }
            return list;
        }

        /// <summary>
        /// 分组 subId 下操作员能打开的菜单（系统操作员 1001 为全部，其他操作员为其角色授予打开权限的菜单），按菜单号
        /// </summary>
        public IList<t_sys_menu> GetModuMenu(string operId, string tradeType, string subId)
        {
            List<t_sys_menu> list = new List<t_sys_menu>();
            // tradeType is not used; the rows are filtered by operId and subId only.
            foreach (DataRow row in _dal.GetModuMenu(operId, subId).Rows)
            {
                list.Add(new t_sys_menu { menu_id = row["menu_id"].ToString().Trim() });
            }
            return list;
        }

        /// <summary>
        /// 菜单是否存在（功能是否启用）
        /// </summary>
        public bool Exists(string menuId)
        {
            return _dal.GetCount(menuId) > 0;
        }

        /// <summary>
        /// 菜单号为 menuId 的菜单（菜单号、打开的页面），没有时为 null
        /// </summary>
        public t_sys_menu GetMenuByids(string menuId)
        {
            DataTable dt = _dal.GetMenu(menuId);
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            // Only the first row is read if the lookup returns more than one, and only menu_id and
            // menu_code are filled.
            return new t_sys_menu { menu_id = dt.Rows[0]["menu_id"].ToString().Trim(), menu_code = dt.Rows[0]["menu_code"].ToString().Trim() };
        }
    }
}
