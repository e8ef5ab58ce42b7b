using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 会员信息
    /// </summary>
    public class RMVipInfoBll
    {
        private readonly RMVipInfoDAL _dal = new RMVipInfoDAL();

        /// <summary>
        /// 会员属性名称：type_no、type_name、use_flag
        /// </summary>
        public DataTable GetProName()
        {
            return _dal.GetProName();
        }
    }
}
