using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 会员回访任务：选择回访的会员（全部会员、按消费、按预设条件）
    /// </summary>
    public class RMVipVisitMasterBll
    {
        private readonly RMVipVisitMasterDAL _dal = new RMVipVisitMasterDAL();

        /// <summary>
        /// 会员类型：type_id、type_name（按会员片区管理的参数不影响类型的选择）
        /// </summary>
        public DataTable GetVipCardType(string loginBranchNo, string vipManageByArea, bool isAreaOper, string areaNo)
        {
            return _dal.GetVipCardType();
        }

        /// <summary>
        /// 会员（分页）：按会员类型名称 card_type、性别 vip_sex、卡号 card_no（含有），限于登录机构可见的会员；
        /// 列 card_id、card_no、vip_name、vip_sex、vip_tel、mobile
        /// </summary>
        public void GetVipInfo(PagingBase pModel, Dictionary<string, string> conditions)
        {
            _dal.GetVipInfo(pModel, conditions, "");
        }

        /// <summary>
        /// 在 begindate～enddate 买过所给商品 item_no、类别 item_cls、品牌 item_brand 的会员（分页）；
        /// vip_other_branch_qty 为 0 时门店只看本门店的消费
        /// </summary>
        public void GetVipInfo2(PagingBase pModel, Dictionary<string, string> conditions)
        {
            _dal.GetVipInfo(pModel, conditions, "sale");
        }

        /// <summary>
        /// 生日在今天起 birth_day 天内的会员（分页）
        /// </summary>
        public void GetVipInfo3ByBirth(PagingBase pModel, Dictionary<string, string> conditions)
        {
            _dal.GetVipInfo(pModel, conditions, "birth");
        }

        /// <summary>
        /// 最近 sale_day 天没有消费的会员（分页）
        /// </summary>
        public void GetVipInfo3BySaleDay(PagingBase pModel, Dictionary<string, string> conditions)
        {
            _dal.GetVipInfo(pModel, conditions, "saleDay");
        }

        /// <summary>
        /// 累计消费金额不少于 sale_money 的会员（分页）
        /// </summary>
        public void GetVipInfo3BySaleMoney(PagingBase pModel, Dictionary<string, string> conditions)
        {
            _dal.GetVipInfo(pModel, conditions, "saleMoney");
        }

        /// <summary>
        /// 当前积分不少于 sale_score 的会员（分页）
        /// </summary>
        public void GetVipInfo3BySaleScore(PagingBase pModel, Dictionary<string, string> conditions)
        {
            _dal.GetVipInfo(pModel, conditions, "saleScore");
        }

        /// <summary>
        /// 最近 new_day 天内入会的会员（分页）；last_day 不为空时只取最近 last_day 天没有消费的
        /// </summary>
        public void GetVipInfo3ByNew(PagingBase pModel, Dictionary<string, string> conditions)
        {
            _dal.GetVipInfo(pModel, conditions, "new");
        }
    }
}
