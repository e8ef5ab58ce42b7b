using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 微信注册的会员：查询、审核（转入会员档案）、删除
    /// </summary>
    public class t_rm_vip_info_weixin
    {
        private readonly WVipInfoDAL _dal = new WVipInfoDAL();

        /// <summary>
        /// 注册会员列表（分页）；结果放 page.ResultDt
        /// </summary>
        public PagingBase GetVipInfoList(PagingBase page, Dictionary<string, string> conditions)
        {
            return _dal.GetVipInfoList(page, conditions);
        }

        /// <summary>
        /// 所选卡号的注册信息
        /// </summary>
        public DataTable GetApproveModels(List<string> cardIds)
        {
            return _dal.GetApproveModels(cardIds);
        }

        /// <summary>
        /// 该卡号是否已审核
        /// </summary>
        public bool ValidStatus(string cardId)
        {
            return _dal.ValidStatus(cardId);
        }

        /// <summary>
        /// 审核：注册会员写入会员档案并标为已审核；卡号已在会员档案中时抛出异常
        /// </summary>
        /// <param name="cardType">会员类型</param>
        /// <param name="oper">审核人</param>
        /// <param name="models">GetApproveModels 所得的注册信息</param>
        /// <param name="limitTimes">会员类型的限用次数，0 为不限</param>
        /// <param name="branchNo">发卡机构</param>
        public bool UpdateStatus(string cardType, string oper, DataTable models, int limitTimes, string branchNo)
        {
            return _dal.UpdateStatus(cardType, oper, models, limitTimes, branchNo);
        }

        /// <summary>
        /// 删除注册记录；cardIds 为带引号、逗号分隔的卡号
        /// </summary>
        public bool DeleteList(string cardIds)
        {
            return _dal.DeleteList(cardIds);
        }
    }
}
