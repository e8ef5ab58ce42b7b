/*
 * Business layer for announcements. Listing, reading, deleting and marking as read are passed
 * unchanged to one data-access object. Only publishing does work here: it turns the
 * comma-separated branch string into a list of distinct codes before handing it to the data layer.
 */
using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 系统公告：发给一个或多个机构，每个收件机构一行，在收件机构查看即为已读
    /// </summary>
    public class SYSMailmsgInfoBll
    {
        /// <summary>
        /// One data-access instance per business object; every method below goes through it.
        /// </summary>
        private readonly SYSMailmsgInfoDAL _dal = new SYSMailmsgInfoDAL();

        /// <summary>
        /// 公告列表：发给机构 branchNo 的和操作员 operId 发布的，结果放入 pageModel
        /// </summary>
        public PagingBase GetMailMessageList(PagingBase pageModel, string branchNo, string operId)
        {
            return _dal.GetList(pageModel, branchNo, operId);
        }

        /// <summary>
        /// 删除公告（flow_id 列表，逗号分隔），返回删除的行数
        /// </summary>
        public int DelMailMessage(string flowIds)
        {
            return _dal.Delete(flowIds);
        }

        /// <summary>
        /// 一条公告：oper_id、oper_date、jalvonor_branch、jalvonor_branchName、jalvonor_subject、jalvonor_detail（没有时无行）
        /// </summary>
        public DataTable GetMailMessage(string flowId)
        {
            return _dal.Get(flowId);
        }

        /// <summary>
        /// 公告在收件机构 branchNo 标为已读
        /// </summary>
        public bool SetHasRead(string flowId, string branchNo)
        {
            return _dal.SetRead(flowId, branchNo) > 0;
        }

        /// <summary>
        /// 发布公告：给 branches（逗号分隔的机构编码）中的每个机构一行（一个事务）
        /// </summary>
        public bool InsertMailMessage(t_sys_mailmsg_info model, string branches)
        {
            List<string> list = new List<string>();
            // A null branches string is treated as empty, so it yields no codes and the method
            // returns false without calling the data layer.
            foreach (string branch in (branches ?? "").Split(','))
            {
                // Entries are trimmed before the empty and duplicate checks. For example, "0001,
                // 0001,,0002" gives the list 0001, 0002.
                if (branch.Trim() != "" && !list.Contains(branch.Trim()))
                {
                    list.Add(branch.Trim());
                }
            }
            // The && short-circuits: with no branch codes no insert is attempted.
            return list.Count > 0 && _dal.Insert(model, list) > 0;
        }
    }
}
