using EVMETOR.ISHOP4.DAL;
using System.Data;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 会员类型
    /// </summary>
    public class RMVipTypeBll
    {
        private readonly RMVipTypeDAL _dal = new RMVipTypeDAL();

        /// <summary>
        /// 会员类型是否存在
        /// </summary>
        public bool Exists(string typeId)
        {
            return _dal.Exists(typeId);
        }

        /// <summary>
        /// 会员等级树的卡类别：type_id、type_name。卡类别为全部机构共用，登录机构、会员管理方式与区域不限制所列类别
        /// </summary>
        public DataTable Select(string loginBranchNo, string vipManageByArea, bool isAreaLogin, string areaNo)
        {
            return _dal.Select();
        }
    }
}
