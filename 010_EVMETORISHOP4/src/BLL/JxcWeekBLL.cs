/*
 * Rebuilds a branch's daily stock-movement summaries and keeps a per-branch failure log. On
 * success, JxcBranchWeekBanlace stores the rebuild start date as a system parameter and clears the
 * log. On an exception it writes the log and fills err instead. UpOperatorLog only writes the
 * operation log and does not run any rebuild.
 */
using System;
using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 进销存重算：由库存流水与前台销售流水重建机构的进销存日汇总
    /// </summary>
    public class JxcWeekBLL
    {
        private readonly JxcWeekDAL _dal = new JxcWeekDAL();

        /// <summary>
        /// 重算失败的机构与原因（列 branch_no、memo），branchNos 为带引号的机构列表，null 为全部
        /// </summary>
        public DataTable GetLosLog(string branchNos)
        {
            return _dal.GetLosLog(branchNos);
        }

        /// <summary>
        /// 登录机构可重算的机构（列 branch_no、branch_name）
        /// </summary>
        public DataTable GetBranchListJxc(string loginBranchNo)
        {
            return _dal.GetBranchListJxc(loginBranchNo);
        }

        /// <summary>
        /// 重算机构自 tranDate 至今天的进销存日汇总；成功后系统参数“机构号_rerundate”记下这次的重算日期，并清除该机构的失败记录。
        /// 没有需要重算的数据时返回 false；出错时 err 为原因，记入失败记录，返回 false
        /// </summary>
        public bool JxcBranchWeekBanlace(string branchNo, string tranDate, ref string err)
        {
            string branch = (branchNo ?? "").Trim();
            try
            {
                // The time part is dropped so the range starts at midnight. An unparseable
                // tranDate throws and is logged like any other failure.
                DateTime beginDate = Convert.ToDateTime(tranDate).Date;
                // A negative result means there was nothing to rebuild. In that case false is
                // returned without touching the parameter, the log or err.
                if (_dal.RebuildDaySum(branch, beginDate, SysDateTime.Now.Date) < 0)
                {
                    return false;
                }
                // The parameter key is the trimmed branch plus "_rerundate", for example branch
                // 0001 gives "0001_rerundate". The value is in yyyy-MM-dd form.
                CommonDAL.SetSystemValue(branch + "_rerundate", beginDate.ToString("yyyy-MM-dd"));
                _dal.ClearLosLog(branch);
                return true;
            }
            catch (Exception ex)
            {
                err = ex.Message;
                // The log entry is a fixed prefix followed by the exception message.
                _dal.SetLosLog(branch, "进销存重算失败：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 记一行操作日志：机构的进销存已重算
        /// </summary>
        public void UpOperatorLog(string branchNo)
        {
            PubClass.GetOperLog("进销存重算", "机构[" + (branchNo ?? "").Trim() + "]进销存重算", "U", (branchNo ?? "").Trim(), "t_da_jxc_daysum");
        }
    }
}
