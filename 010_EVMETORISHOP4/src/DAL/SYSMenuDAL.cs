using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 菜单（t_sys_menu）
    /// </summary>
    public class SYSMenuDAL
    {
        /// <summary>
        /// 菜单行数（0 或 1）
        /// </summary>
        public int GetCount(string menuId)
        {
            object obj = DbHelperSQL.GetSingle("select count(1) from t_sys_menu where menu_id = @menu_id", new SqlParameter("@menu_id", menuId ?? ""));
            return obj == null ? 0 : System.Convert.ToInt32(obj);
        }
    }
}
