/*
 * Thin business layer for per-member-type points rules: every method makes one RMVipSetDAL call.
 * The methods that return bool turn a positive affected-row count into true. Give settings, rule
 * parameters and points details are read and written independently of one another.
 */
using System.Collections;
using System.Data;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 会员类型的积分规则：规则参数（t_rm_vip_reference）、按类别/金额区间/品牌的积分明细（t_rm_vip_set）、
    /// 首单等赠送积分（t_rm_vip_giveset）
    /// </summary>
    public class RMVipSetBll
    {
        private readonly RMVipSetDAL _dal = new RMVipSetDAL();

        /// <summary>
        /// 会员类型的赠送积分设置（giveType 1 为首单赠送）：give_flag、give_val
        /// </summary>
        public DataTable GetVipGiveSetInfo(string vipType, string giveType)
        {
            return _dal.GetVipGiveSetInfo(vipType, giveType);
        }

        /// <summary>
        /// 保存会员类型的赠送积分设置（有则修改，无则新增）
        /// </summary>
        public bool SaveVipGiveSet(string vipType, string giveType, string giveFlag, string giveVal, string operId)
        {
            // Any positive count counts as success, so a save that touches no rows reports false.
            return _dal.SaveVipGiveSet(vipType, giveType, giveFlag, giveVal, operId) > 0;
        }

        /// <summary>
        /// 保存会员类型的积分规则参数：ht 的键为参数编号、值为参数值，逐项有则修改、无则新增，在一个事务中完成
        /// </summary>
        public bool UpdateScoreRule(string vipType, Hashtable ht)
        {
            // The data layer's count is reduced to a bool, e.g. three parameters written gives 3
            // and so true. Only a count above zero is reported as success.
            return _dal.UpdateScoreRule(vipType, ht) > 0;
        }

        /// <summary>
        /// 会员类型的积分规则参数：SYS_VAR_ID、SYS_VAR_VALUE；varId 不为空时只取该参数
        /// </summary>
        public DataTable GetScoreRule(string vipType, string varId)
        {
            return _dal.GetScoreRule(vipType, varId);
        }

        /// <summary>
        /// 加入积分明细。isUpdate 为 0（类别、品牌）时同一编码已有则不加，返回 0；为 1（金额区间）时相同区间已有则改其金额与积分。
        /// 加入或修改成功返回 1
        /// </summary>
        public int InsertVipSet(t_rm_vip_set model, int isUpdate)
        {
            // The int is returned unchanged so callers can tell the 0 "already present" case apart
            // from a 1 for success.
            return _dal.InsertVipSet(model, isUpdate);
        }

        /// <summary>
        /// 删除积分明细：类别、品牌按编码，金额区间按明细流水号
        /// </summary>
        public bool DelVipSet(string vipType, string jfType, string code)
        {
            return _dal.DelVipSet(vipType, jfType, code) > 0;
        }

        /// <summary>
        /// 会员类型一种积分方式的明细：flow_id、vip_type、jf_type、vip_item_cls、item_name（类别或品牌名称）、low_amt、high_amt、
        /// vip_amt、vip_num
        /// </summary>
        public DataTable GetVipSetList(string vipType, string jfType)
        {
            return _dal.GetVipSetList(vipType, jfType);
        }
    }
}
