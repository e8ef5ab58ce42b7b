/*
 * Business layer for member follow-up visit records: every method forwards its arguments to one
 * RMVipVisitDAL call. Records are created pending by InsertVipVisit and later completed by
 * UpdateVisit through the visit id. GetVisitInfos and GetVisitSale read a record and the visited
 * member's sales back.
 */
using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 会员回访记录（t_rm_vip_visit）
    /// </summary>
    public class RMVipVisitBll
    {
        private readonly RMVipVisitDAL _dal = new RMVipVisitDAL();

        /// <summary>
        /// 会员在该日期是否已有该主题的回访记录
        /// </summary>
        public bool isExistVipVisit(string visitDate, string visitSubject, string cardId)
        {
            return _dal.Exists(visitDate, visitSubject, cardId);
        }

        /// <summary>
        /// 为每个会员（空卡号略过）新增一条待回访的记录，返回新增的条数
        /// </summary>
        public int InsertVipVisit(string[] cardIds, string visitSubject, string visitDate, string branchNo)
        {
            // The returned count can be smaller than cardIds.Length, since empty card numbers are
            // skipped.
            return _dal.Insert(cardIds, visitSubject, visitDate, branchNo);
        }

        /// <summary>
        /// 登记回访结果：内容、满意度（七项，每项一位数字）、回访状态，返回修改的行数
        /// </summary>
        public int UpdateVisit(decimal visitId, string visitContent, string satisfactionDegree, string visitStatus)
        {
            return _dal.Update(visitId, visitContent, satisfactionDegree, visitStatus);
        }

        /// <summary>
        /// 回访主题的回访项目（第一列为项目内容），按顺序
        /// </summary>
        public DataTable GetAllDetail(string visitSubject)
        {
            return _dal.GetAllDetail(visitSubject);
        }

        /// <summary>
        /// 一条回访记录：visit_status、satisfaction_degree_1～7、visit_content、vip_name、card_id
        /// </summary>
        public DataTable GetVisitInfos(decimal visitId)
        {
            return _dal.GetVisitInfos(visitId);
        }

        /// <summary>
        /// 回访会员在 begindate～enddate 的消费（分页），会员由 visit_id 的回访记录确定
        /// </summary>
        public PagingBase GetVisitSale(PagingBase pb, Dictionary<string, string> conditions)
        {
            // conditions carries visit_id together with begindate and enddate. The page object
            // returned is the one the data layer gives back.
            return _dal.GetVisitSale(pb, conditions);
        }
    }
}
