/*
 * Business layer over the recharge bonus rules. Each public method makes one RMVipSaveSetDAL call.
 * The by-id lookup and Match both turn the first returned row into a t_rm_vip_saveset through
 * ToModel. The four recharge lookups all go through Match. When several rules apply, the winner is
 * decided by the row order the data layer returns. When nothing matches, callers get neutral
 * defaults rather than exceptions: 0 for amounts, "1" for the count and null for the model.
 */
using System.Data;
using EVMETOR.Common;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 充值赠送规则（t_rm_vip_saveset）
    /// </summary>
    public class RMVipSaveSetBll
    {
        /// <summary>
        /// Created with the instance and used by every method; the class keeps no other state.
        /// </summary>
        private readonly RMVipSaveSetDAL _dal = new RMVipSaveSetDAL();

        /// <summary>
        /// 登录机构可见的规则分页查询：总部（0000）与系统操作员 1001 看全部，其他机构看本机构与全部机构（ALL）的规则
        /// </summary>
        public PagingBase GetData(PagingBase page, string branchNo, string tradeType, bool isAreaOper, string operId)
        {
            // Null branch or operator ids become empty strings before trimming, so a null never
            // throws here. Only an exact match after trimming grants the full view, e.g. " 0000 "
            // trims to "0000" and qualifies.
            bool all = (branchNo ?? "").Trim() == "0000" || (operId ?? "").Trim() == "1001";
            // Null is passed as the branch filter for the full view; otherwise the trimmed branch
            // number is passed. The page object is returned as the data layer gives it back.
            return _dal.GetList(page, all ? null : (branchNo ?? "").Trim());
        }

        /// <summary>
        /// 按流水号取规则（带出券与券包的名称、面额、售价），没有时为 null
        /// </summary>
        public t_rm_vip_saveset GetData(string flowId)
        {
            // The string id is converted by SIString.TryInt, so a non-numeric id is handled there
            // rather than by this method.
            DataTable dt = _dal.GetModel(SIString.TryInt(flowId));
            // Only the first row is mapped and an empty table gives null, so callers must test for
            // null before reading fields.
            return dt.Rows.Count == 0 ? null : ToModel(dt.Rows[0]);
        }

        /// <summary>
        /// 新增规则，返回新增的行数
        /// </summary>
        public int Insert(t_rm_vip_saveset model)
        {
            return _dal.Insert(model);
        }

        /// <summary>
        /// 修改规则（按 flow_id），返回修改的行数
        /// </summary>
        public int Update(t_rm_vip_saveset model)
        {
            return _dal.Update(model);
        }

        /// <summary>
        /// 删除规则（按 flow_id），返回删除的行数
        /// </summary>
        public int Delete(t_rm_vip_saveset model)
        {
            // Only flow_id of the model is used; its other fields play no part in the delete.
            return _dal.Delete(model.flow_id);
        }

        /// <summary>
        /// 是否已有机构、金额范围与期间都相同的规则
        /// </summary>
        public bool ExistsNoFlowId(t_rm_vip_saveset model)
        {
            return _dal.Exists(model);
        }

        /// <summary>
        /// 充值金额 amt 在登录机构今天适用的规则的赠送额，没有规则时为 0。适用的规则：期间含今天，amt 不小于起始金额且不大于
        /// 截止金额（截止金额为 0 时不限）；isVipOnly 时只看本机构的规则，否则也看全部机构（ALL）的；几条都适用时取本机构的、
        /// 起始金额最高的、最后设的
        /// </summary>
        public decimal GetRecharge(decimal amt, string branchNo, bool isVipOnly)
        {
            // Unlike the later lookups, no bonus amount is given (null), so the match rests on
            // amt, branch and isVipOnly alone.
            t_rm_vip_saveset model = Match(amt, null, branchNo, isVipOnly);
            return model == null ? 0 : model.send_amt;
        }

        /// <summary>
        /// 适用于充值金额 amt、赠送额为 sendAmt 的规则的赠送积分，没有时为 0
        /// </summary>
        public decimal GetSendAcc(decimal amt, decimal sendAmt, string branchNo, bool isVipOnly)
        {
            // Called with the bonus found first, e.g. GetRecharge(500, …) returning 50 and then
            // GetSendAcc(500, 50, …), so the points come from a rule that applies to 500 and gives
            // 50.
            t_rm_vip_saveset model = Match(amt, sendAmt, branchNo, isVipOnly);
            return model == null ? 0 : model.send_acc;
        }

        /// <summary>
        /// 适用于充值金额 amt、赠送额为 sendAmt 的规则的赠送次数，没有时为 "1"
        /// </summary>
        public string GetSendCnt(decimal amt, decimal sendAmt, string branchNo, bool isVipOnly)
        {
            t_rm_vip_saveset model = Match(amt, sendAmt, branchNo, isVipOnly);
            // ToModel reads send_cnt with 1 as its fallback argument, and the no-rule case also
            // gives "1". Callers therefore see a count of one in both cases.
            return model == null ? "1" : model.send_cnt.ToString();
        }

        /// <summary>
        /// 适用于充值金额 amt、赠送额为 sendAmt 的规则（带出赠券与券包），没有时为 null
        /// </summary>
        public t_rm_vip_saveset GetRechargeSet(decimal amt, decimal sendAmt, string branchNo, bool isVipOnly)
        {
            return Match(amt, sendAmt, branchNo, isVipOnly);
        }

        /// <summary>
        /// 同 GetRechargeSet（系统参数 open_gwqamt 为 1 时界面用它取规则的卡类别 card_type）
        /// </summary>
        public t_rm_vip_saveset GetRechargeSetNew(decimal amt, decimal sendAmt, string branchNo, bool isVipOnly)
        {
            // Makes exactly the same call as GetRechargeSet, so a change to one should be checked
            // against the callers of the other.
            return Match(amt, sendAmt, branchNo, isVipOnly);
        }

        /// <summary>
        /// Shared by all four recharge lookups. The branch is trimmed null-safely here, so callers
        /// can pass it raw. Only the first row is used, so the priority described on GetRecharge
        /// depends on the row order the data layer applies.
        /// </summary>
        private t_rm_vip_saveset Match(decimal amt, decimal? sendAmt, string branchNo, bool isVipOnly)
        {
            DataTable dt = _dal.Match(amt, sendAmt, (branchNo ?? "").Trim(), isVipOnly);
            return dt.Rows.Count == 0 ? null : ToModel(dt.Rows[0]);
        }

        /// <summary>
        /// Maps one row of the rule query to the model. Numbers go through SIString.TryInt or
        /// TryDec, with 1 as the second argument for send_cnt, send_cert_cnt and certbags_sale_num.
        /// Text columns are trimmed except memo and the coupon and bag names. Convert.ToDateTime
        /// throws on DBNull, so both dates must be present. The row must also carry the joined
        /// coupon and bag columns, or the indexer throws.
        /// </summary>
        private static t_rm_vip_saveset ToModel(DataRow row)
        {
            return new t_rm_vip_saveset
            {
                flow_id = SIString.TryInt(row["flow_id"]),
                branch_no = row["branch_no"].ToString().Trim(),
                start_amt = SIString.TryDec(row["start_amt"]),
                end_amt = SIString.TryDec(row["end_amt"]),
                begin_date = System.Convert.ToDateTime(row["begin_date"]),
                end_date = System.Convert.ToDateTime(row["end_date"]),
                send_amt = SIString.TryDec(row["send_amt"]),
                send_acc = SIString.TryDec(row["send_acc"]),
                send_cnt = SIString.TryInt(row["send_cnt"], 1),
                card_type = row["card_type"].ToString().Trim(),
                memo = row["memo"].ToString(),
                cert_type = row["cert_type"].ToString().Trim(),
                Send_Cert_code = row["send_cert_code"].ToString().Trim(),
                Send_cert_perqty = SIString.TryInt(row["send_cert_perqty"]),
                Send_cert_cnt = SIString.TryInt(row["send_cert_cnt"], 1),
                certbags_id = row["certbags_id"].ToString().Trim(),
                certbags_sale_num = SIString.TryInt(row["certbags_sale_num"], 1),
                Send_Cert_Name = row["send_cert_name"].ToString(),
                Send_Cert_Amt = SIString.TryDec(row["send_cert_amt"]),
                certbags_name = row["certbags_name"].ToString(),
                certbags_price = SIString.TryDec(row["certbags_price"]),
                certbags_amt = SIString.TryDec(row["certbags_amt"])
            };
        }
    }
}
