using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 查询界面的分页查询
    /// </summary>
    public class RptQueryBll
    {
        private readonly RptQueryDAL _dal = new RptQueryDAL();

        /// <summary>
        /// 操作日志：按操作员、机构、关键字（操作对象）、内容、时间查询，总部以外的登录机构只查本机构的日志
        /// </summary>
        public PagingBase GetOperLog(RptQuery query, PagingBase pageModel)
        {
            return _dal.GetOperLog(query, pageModel);
        }
    }
}
