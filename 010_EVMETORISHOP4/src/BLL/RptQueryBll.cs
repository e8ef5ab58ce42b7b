using System.Collections.Generic;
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
    

        /// <summary>
        /// 礼券查询：按发券时间（oper_date_start、oper_date_end，含结束日整天）、状态 status、发券人 oper_id、券号 giftcert_no（含有）
        /// 与数据权限的机构 DataGrantBranch（发券门店）查询礼券
        /// </summary>
        public PagingBase GetGiftSum(PagingBase pageModel, Dictionary<string, string> conditions)
        {
            return _dal.GetGiftSum(pageModel, conditions);
        }
    }
}
