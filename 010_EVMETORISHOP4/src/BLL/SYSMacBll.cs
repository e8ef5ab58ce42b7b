/*
 * Business layer for computer approval. Computers are identified by mac_addr and carry a list of
 * operators allowed to log in on them. Text input is normalized before the SYSMacDAL calls.
 * AddUsers splits a comma list into distinct trimmed ids. ApproveMacs and DelMac parse
 * "id,branch|id,branch" text through Pairs, and DelMac keeps only the ids.
 */
using System.Collections.Generic;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 计算机审批：登记的计算机（以计算机标识 mac_addr 区分）经审批后限定登录的操作员在其上登录
    /// </summary>
    public class SYSMacBll
    {
        private readonly SYSMacDAL _dal = new SYSMacDAL();

        /// <summary>
        /// 计算机列表：计算机名或标识符合 like 模式 keyword；conditions 中 DataGrantBranch（如 "'0001','0002'"）限定审批机构，没有为不限
        /// </summary>
        public PagingBase SelectAll(PagingBase pageModel, string keyword, Dictionary<string, string> conditions)
        {
            // Stays null when conditions is null or has no DataGrantBranch key; null is passed on
            // as no branch limit.
            string branches = null;
            if (conditions != null)
            {
                conditions.TryGetValue("DataGrantBranch", out branches);
            }
            return _dal.SelectAll(pageModel, keyword, branches);
        }

        /// <summary>
        /// 可在计算机 macAddr 上登录的操作员：oper_id、oper_name
        /// </summary>
        public PagingBase SelectUsersByMac(PagingBase pageModel, string macAddr)
        {
            return _dal.SelectUsers(pageModel, macAddr);
        }

        /// <summary>
        /// 允许操作员（编码以逗号分隔）在计算机上登录；已允许的与不存在的操作员跳过
        /// </summary>
        public int AddUsers(string macAddr, string operIds)
        {
            List<string> list = new List<string>();
            // Null becomes an empty string; blanks and repeats are dropped after trimming, e.g.
            // "01, 02,,01" gives 01 and 02.
            foreach (string operId in (operIds ?? "").Split(','))
            {
                if (operId.Trim() != "" && !list.Contains(operId.Trim()))
                {
                    list.Add(operId.Trim());
                }
            }
            // With no ids left the data layer is not called and 0 is returned.
            return list.Count == 0 ? 0 : _dal.AddUsers(macAddr, list);
        }

        /// <summary>
        /// 取消操作员在计算机上登录（operIds 形如 'a','b'）
        /// </summary>
        public int RemoveUsers(string macAddr, string operIds)
        {
            // Unlike AddUsers, operIds is handed on as the quoted list without parsing.
            return _dal.RemoveUsers(macAddr, operIds);
        }

        /// <summary>
        /// 修改计算机的备注
        /// </summary>
        public int UpdateMacRemark(string macAddr, string remark)
        {
            return _dal.UpdateRemark(macAddr, remark);
        }

        /// <summary>
        /// 审核（approve 为 true）或停用计算机：macs 形如 "标识,机构|标识,机构"，同时记下其机构
        /// </summary>
        public int ApproveMacs(string macs, bool approve)
        {
            return _dal.Approve(Pairs(macs), approve);
        }

        /// <summary>
        /// 删除计算机及其登录操作员：macs 形如 "标识,机构|标识,机构"
        /// </summary>
        public int DelMac(string macs)
        {
            List<string> list = new List<string>();
            foreach (KeyValuePair<string, string> pair in Pairs(macs))
            {
                list.Add(pair.Key);
            }
            return _dal.Delete(list);
        }

        /// <summary>
        /// Parses the pipe list into pairs. Items with an empty id are skipped, a missing branch
        /// becomes "", text after a second comma is ignored, and repeats are kept. For example,
        /// "M1,0001|,0002|M3" gives (M1, 0001) and (M3, "").
        /// </summary>
        private static List<KeyValuePair<string, string>> Pairs(string macs)
        {
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            foreach (string item in (macs ?? "").Split('|'))
            {
                string[] parts = item.Split(',');
                if (parts[0].Trim() != "")
                {
                    list.Add(new KeyValuePair<string, string>(parts[0].Trim(), parts.Length > 1 ? parts[1].Trim() : ""));
                }
            }
            return list;
        }
    }
}
