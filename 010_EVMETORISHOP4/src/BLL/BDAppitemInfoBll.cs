using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 新品申请
    /// </summary>
    public class BDAppitemInfoBll
    {
        private readonly BDAppitemInfoDAL _dal = new BDAppitemInfoDAL();

        /// <summary>
        /// 编码是否已用作新品申请的商品编码
        /// </summary>
        public bool ExistsBar(string code)
        {
            return _dal.ExistsBar(code);
        }
    }
}
