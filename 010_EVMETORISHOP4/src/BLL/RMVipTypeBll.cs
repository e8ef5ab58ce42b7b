using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 会员卡类别（t_rm_vip_type）
    /// </summary>
    public class RMVipTypeBll
    {
        private readonly RMVipTypeDAL _dal = new RMVipTypeDAL();

        /// <summary>
        /// 会员等级树的卡类别：type_id、type_name。卡类别为全部机构共用，登录机构、会员管理方式与区域不限制所列类别
        /// </summary>
        public DataTable Select(string loginBranchNo, string vipManageByArea, bool isAreaLogin, string areaNo)
        {
            return _dal.Select();
        }
    }
}
