/*
 * Decides whether the current operator may edit a marketing plan. It reads menuId from the current
 * request's query string and asks OperGrantService for the operator's rights on that menu. Editing
 * is allowed only when a right is found with editGrant set.
 */
using System.Web;
using EVMETOR.ESHOP5.Domain.Admin.Contract;
using EVMETOR.ESHOP5.Domain.Admin.Implement;
using EVMETOR.ESHOP5.PublicComponent;

namespace EVMETOR.ESHOP5.Domain.Vip.Implement.VipMkPlan.Plan5
{
    /// <summary>
    /// 营销方案的编辑权限：当前操作员在当前页面菜单（请求的 menuId）上有修改权限
    /// </summary>
    public class AccessAuthorization
    {
        /// <summary>
        /// 当前操作员能否编辑方案（没有登录信息或菜单时为 false）
        /// </summary>
        public bool IsAccessible()
        {
            GlobalVar gvar = GlobalContext.Gvar;
            // Outside a web request HttpContext.Current is null, so menuId stays null and the
            // method returns false.
            string menuId = HttpContext.Current == null ? null : HttpContext.Current.Request.QueryString["menuId"];
            if (gvar == null || string.IsNullOrEmpty(gvar.OperId) || string.IsNullOrEmpty(menuId))
            {
                return false;
            }
            OperationRights right = new OperGrantService().GetOperationRight(menuId, gvar.OperId, gvar.TradeType);
            return right != null && right.editGrant;
        }
    }
}
