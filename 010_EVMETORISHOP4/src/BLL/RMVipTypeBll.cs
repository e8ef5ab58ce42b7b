using EVMETOR.ISHOP4.DAL;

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
    }
}
