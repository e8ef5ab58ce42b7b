/*
 * Runs month-end closing. It lists the branches that may be closed and reports which ones are
 * already closed for a yyyyMM period. MonthBanlace calls the DAL once per branch to turn that
 * branch's daily summaries into the monthly summary. Month converts each period to the first day
 * of that month before it reaches the DAL. A failing branch does not stop the others.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 月结：机构在月结期间内的进销存日汇总写为该月的进销存月汇总
    /// </summary>
    public class JxcMonthBLL
    {
        private readonly JxcMonthDAL _dal = new JxcMonthDAL();

        /// <summary>
        /// 可月结的机构（列 branch_no、branch_name）：总部登录时含“所有机构”（ALL）与全部机构，否则为登录机构
        /// </summary>
        public DataTable GetBranchList(string loginBranchNo)
        {
            return _dal.GetBranchList(loginBranchNo);
        }

        /// <summary>
        /// 加盟总部可月结的机构：“所有机构”（ALL）、本店与其连锁机构
        /// </summary>
        public DataTable GetChainMainBranchList(string loginBranchNo)
        {
            return _dal.GetChainMainBranchList(loginBranchNo);
        }

        /// <summary>
        /// 区域（编码 areaNo）的机构
        /// </summary>
        public DataTable GetBranchListByAreaNo(string areaNo, string branchNo)
        {
            return _dal.GetBranchListByAreaNo(areaNo, branchNo);
        }

        /// <summary>
        /// 全部机构（第一列 branch_no）
        /// </summary>
        public DataTable GetBranchInfo()
        {
            return _dal.GetBranchInfo();
        }

        /// <summary>
        /// 期间 monthly（yyyyMM）已月结的机构（有行即已月结）；branchNo 为 ALL 时为任一机构
        /// </summary>
        public DataTable GetMonthInfo(string monthly, string branchNo)
        {
            return _dal.GetMonthInfo(Month(monthly), branchNo);
        }

        /// <summary>
        /// 月结：allbranchNo 为逗号分隔（可以逗号结尾）的机构，逐个机构把 beginTime 至 endTime 的日汇总写为期间 monthly（yyyyMM）的月汇总，
        /// 已月结的机构重写。有机构成功时返回 true，errmsg 为失败的机构（逗号分隔，全部成功时为空）；全部失败时返回 false，errmsg 为原因
        /// </summary>
        public bool MonthBanlace(DateTime beginTime, DateTime endTime, string allbranchNo, string monthly, ref string errmsg)
        {
            // The period is parsed before the loop, so a malformed monthly throws FormatException
            // to the caller instead of being recorded as a branch failure.
            DateTime month = Month(monthly);
            List<string> failed = new List<string>();
            string reason = "";
            int done = 0;
            // A null list counts as empty. Trailing commas and spaces produce blank parts that are
            // skipped, so "0001, 0002," yields 0001 and 0002.
            foreach (string part in (allbranchNo ?? "").Split(','))
            {
                string branchNo = part.Trim();
                if (branchNo == "")
                {
                    continue;
                }
                try
                {
                    _dal.MonthBalance(branchNo, beginTime, endTime, month);
                    done++;
                }
                catch (Exception ex)
                {
                    failed.Add(branchNo);
                    // Only the last exception's message is kept. It is used only when no branch
                    // succeeded.
                    reason = ex.Message;
                }
            }
            if (done == 0)
            {
                // This tells "nothing to close" apart from "all failed". Empty input gets the
                // fixed message, while all-failed gets the last failure reason.
                errmsg = failed.Count == 0 ? "没有需要月结的机构" : reason;
                return false;
            }
            // Partial success still returns true. For example, if 0001 succeeds and 0002 fails,
            // the result is true with errmsg "0002".
            errmsg = string.Join(",", failed);
            return true;
        }

        /// <summary>
        /// 期间 yyyyMM 所在月的 1 日
        /// </summary>
        private static DateTime Month(string monthly)
        {
            // Text in yyyyMM form parses with the invariant culture to day 1 of that month at
            // midnight. Any other shape throws FormatException.
            return DateTime.ParseExact((monthly ?? "").Trim(), "yyyyMM", CultureInfo.InvariantCulture);
        }
    }
}
