/*
 * Wraps RMPlanMasterDAL for promotion plans. Most methods trim the plan number, turning null into
 * an empty string, pass it to one shared DAL instance and return its result unchanged. SavaData,
 * SavaBatchPromotionData and GetItemInfo add checks before or around their data calls and report
 * problems through a ref string. SavaBatchPromotionData checks target branches through
 * BDBranchInfoDAL, and GetItemInfo reads item data through BDItemInfoBll. update_total_day only
 * does date and time arithmetic and reads no data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EVMETOR.Common.Common;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 促销方案（t_rm_plan_master、t_rm_plan_branch、t_rm_plan_detail）：查询、保存、审核、终止、删除、门店间复制
    /// </summary>
    public class RMPlanMasterBll
    {
        /// <summary>
        /// The DAL object is created with the BLL and shared by the plan methods, so callers need
        /// no setup call first.
        /// </summary>
        private readonly RMPlanMasterDAL _dal = new RMPlanMasterDAL();

        /// <summary>
        /// 方案列表（分页，page.GeAllData 时为全部）。条件：oper_date_start、oper_date_end（操作日期，有 query_date_end 时为结束日期），
        /// plan_no（like 模式）、oper_man、branch_no（适用门店）、approve_flag、vip_type、plan_name（名称中的文字）、
        /// valid_period（Y 为当前在促销期内）、DataGrantBranch（可见门店）
        /// </summary>
        public PagingBase GetList(PagingBase page, Dictionary<string, string> conditions)
        {
            // A null condition set becomes an empty dictionary, so a caller with no filters can
            // pass null and the DAL still gets a dictionary to read keys from.
            return _dal.GetList(page, conditions ?? new Dictionary<string, string>());
        }

        /// <summary>
        /// 方案状态：0 未审核、1 已审核、2 已终止，方案不存在为空串
        /// </summary>
        public string GetApproveFlag(string planNo)
        {
            return _dal.GetApproveFlag((planNo ?? "").Trim());
        }

        /// <summary>
        /// 区域经理 operId 管理区域 areaNo 时，方案的适用门店中不在该区域内的门店数（大于 0 即不能管理该方案）
        /// </summary>
        public int GetContainBranchList(string operId, string planNo, string areaNo)
        {
            // The count depends only on the trimmed plan number and areaNo; operId does not reach
            // the DAL.
            return _dal.GetBranchCountOutOfArea((planNo ?? "").Trim(), areaNo);
        }

        /// <summary>
        /// 方案是否在机构 branchNo 建立
        /// </summary>
        public bool IsOperBranch(string planNo, string branchNo)
        {
            return _dal.IsOperBranch((planNo ?? "").Trim(), branchNo);
        }

        /// <summary>
        /// 加盟总部 branchNo：方案是否由它或它所属的机构建立；allBranches（删除时）还要求方案的适用门店都属于它
        /// </summary>
        public bool IsOperBranch_jiamengzongbu(string planNo, string branchNo, bool allBranches)
        {
            return _dal.IsOperBranchOfHeader((planNo ?? "").Trim(), branchNo, allBranches);
        }

        /// <summary>
        /// 方案的适用门店数
        /// </summary>
        public int IsBranchList(string planNo)
        {
            return _dal.GetBranchCount((planNo ?? "").Trim());
        }

        /// <summary>
        /// 删除未审核的方案，删除了返回 true
        /// </summary>
        public bool DeleteSheet(string planNo)
        {
            return _dal.Delete((planNo ?? "").Trim());
        }

        /// <summary>
        /// 审核未审核的方案（审核人 operId），审核了返回 true
        /// </summary>
        public bool ApproveSheet(string planNo, string operId)
        {
            return _dal.Approve((planNo ?? "").Trim(), operId);
        }

        /// <summary>
        /// 终止已审核的方案（终止人 operId），终止了返回 true
        /// </summary>
        public bool StopSheet(string planNo, string operId)
        {
            return _dal.Stop((planNo ?? "").Trim(), operId);
        }

        /// <summary>
        /// 方案的累计天数，未记录时为 "0"
        /// </summary>
        public string getsum_day(string planNo)
        {
            return _dal.GetSumDay((planNo ?? "").Trim());
        }

        /// <summary>
        /// 延期的促销期（日期与每日时段）的天数：days 为开始日至结束日相隔的天数，times 为结束日当天是否计入（每日结束时段
        /// 不早于开始时段为 1，否则为 0）；sumDay 不是数字时改为 "1"
        /// </summary>
        public void update_total_day(string bDate, string bTime, string eDate, string eTime, ref int days, ref int times, ref string sumDay)
        {
            // Convert.ToDateTime parses with the current culture; an unparsable date string throws
            // a FormatException that this method does not catch.
            DateTime begin = Convert.ToDateTime(bDate);
            DateTime end = Convert.ToDateTime(eDate);
            // Only calendar dates count, because the time of day is dropped before subtracting:
            // dates three days apart give days = 3 whatever clock time the strings carry, and an
            // end before the begin gives a negative value.
            days = (end.Date - begin.Date).Days;
            TimeSpan beginTime, endTime;
            // The non-short-circuit & runs both TryParse calls, so endTime is always assigned
            // before the comparison below; hasTimes is true only when both strings parse.
            bool hasTimes = TimeSpan.TryParse((bTime ?? "").Trim(), out beginTime) & TimeSpan.TryParse((eTime ?? "").Trim(), out endTime);
            // Missing or unparsable times count the end day as included (1). With both times
            // present, 22:00 to 06:00 gives 0 because the end is earlier than the start, while
            // 08:00 to 22:00 gives 1.
            times = !hasTimes || endTime >= beginTime ? 1 : 0;
            int sum;
            // sumDay is only checked, never recalculated: a number such as "5" is left as it is,
            // while null, blank or text becomes "1".
            if (!int.TryParse((sumDay ?? "").Trim(), out sum))
            {
                sumDay = "1";
            }
        }

        /// <summary>
        /// 方案主档（含 branch_list），方案不存在为 null
        /// </summary>
        public t_rm_plan_master GetMaster(string planNo)
        {
            return _dal.GetMaster((planNo ?? "").Trim());
        }

        /// <summary>
        /// 保存方案：主档（已有则修改）、适用门店（master.branch_list）与规则参数（detail 的 row_id、rule_para、rule_val）；
        /// message 为结果提示
        /// </summary>
        public bool SavaData(t_rm_plan_master master, DataTable detail, ref string message)
        {
            // Without a plan number no DAL call is made, and the method returns false with a
            // message.
            if (master == null || string.IsNullOrEmpty(master.plan_no))
            {
                message = "保存失败，方案编号为空！";
                return false;
            }
            // Any exception from Save becomes false plus the exception text in message, so callers
            // test the return value instead of catching.
            try
            {
                _dal.Save(master, detail);
                message = "保存成功！";
                return true;
            }
            catch (Exception ex)
            {
                message = "保存失败，" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 门店间复制促销：把复制门店 Old_Branch 的有效方案（已审核且尚未结束）也用于目标门店 New_Branch
        /// （加入方案的适用门店）；error 为失败原因，成功时为空串
        /// </summary>
        public bool SavaBatchPromotionData(BatchCopyPromotionParm parm, ref string error)
        {
            // error is reset first so that a successful call leaves it empty.
            error = string.Empty;
            // The source branch is trimmed. If it has no valid plan, the method returns before any
            // target branch is checked and nothing is written.
            List<string> planNos = _dal.GetValidPlanNos((parm.Old_Branch ?? "").Trim());
            if (planNos.Count == 0)
            {
                error = "复制门店[" + parm.Old_Branch + "]没有有效的促销方案";
                return false;
            }
            BDBranchInfoDAL branchDal = new BDBranchInfoDAL();
            List<string> branches = new List<string>();
            // Targets are trimmed, and blanks and repeats are skipped: for " B1", "B1" and "" only
            // B1 is kept. Each kept target is looked up before any write, so one missing branch
            // stops the whole copy with nothing changed. A null target list counts as empty.
            foreach (string branch in parm.New_Branch ?? new List<string>())
            {
                string branchNo = (branch ?? "").Trim();
                if (branchNo == "" || branches.Contains(branchNo))
                {
                    continue;
                }
                if (branchDal.GetBranchByNo(branchNo).Rows.Count == 0)
                {
                    error = "目标门店[" + branchNo + "]不存在";
                    return false;
                }
                branches.Add(branchNo);
            }
            try
            {
                // All valid plans and all collected targets go to a single AddBranches call. A
                // null or all-blank target list still reaches this call, with an empty branch
                // list.
                _dal.AddBranches(planNos, branches);
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 赠品的门店商品信息（分店价优先）：item_name、unit_no、price、sale_price；商品不存在或在该门店停售、淘汰时为 null，
        /// message 为原因
        /// </summary>
        public DataRow GetItemInfo(string itemNo, string branchNo, ref string message)
        {
            // Existence is checked before sale status, so an unknown item reports that it does not
            // exist rather than a status message. A true result from GetItemStatusByBranch rejects
            // the item for that branch.
            BDItemInfoBll itemBll = new BDItemInfoBll();
            DataRow row = itemBll.GetItemInfoForPromote(itemNo, branchNo);
            if (row == null)
            {
                message = "商品[" + itemNo + "]不存在！";
                return null;
            }
            if (itemBll.GetItemStatusByBranch(itemNo, branchNo))
            {
                message = "商品[" + itemNo + "]在门店[" + branchNo + "]已停售或淘汰！";
                return null;
            }
            // message is cleared on success, so a caller reusing the variable does not see an
            // earlier error.
            message = string.Empty;
            return row;
        }
    }
}
