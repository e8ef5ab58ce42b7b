/*
 * Manages registered computers in t_sys_mac and the operator-to-computer login links in
 * t_sys_operator_mac, both matched on mac_addr. SelectAll and SelectUsers are paged through
 * QueryPaging. AddUsers, Approve and Delete queue commands per item and hand them to
 * ExecuteSqlTran together, while RemoveUsers and UpdateRemark run a single statement. Delete
 * removes a computer's link rows before the computer row. AddUsers links only operators present in
 * t_sys_operator.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 计算机（t_sys_mac）与可在其上登录的操作员（t_sys_operator_mac）
    /// </summary>
    public class SYSMacDAL
    {
        /// <summary>
        /// 计算机：mac_id、mac_name、mac_addr、approve_state（已审核/未审核）、branch_no、branch_name、remark，按标识排序；
        /// branches 为带引号的机构列表时只取这些机构的计算机
        /// </summary>
        public PagingBase SelectAll(PagingBase page, string keyword, string branches)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // approve_flag is compared with a boolean parameter, so a row shows 已审核 only when the
            // flag equals true; NULL or false shows 未审核.
            string sql = "select m.mac_id, m.mac_name, m.mac_addr, case when m.approve_flag = @approved then '已审核' else '未审核' end as approve_state, "
                + "m.branch_no, b.branch_name, m.remark from t_sys_mac m left join t_bd_branch_info b on b.branch_no = m.branch_no "
                + "where (isnull(m.mac_name, '') like @key or isnull(m.mac_addr, '') like @key or m.mac_id like @key)";
            parameters.Add(new SqlParameter("@approved", true));
            // The keyword is used as a LIKE pattern exactly as given, so the caller supplies any
            // wildcards. A null keyword becomes "%" and matches every row, because the name and
            // address are wrapped in isnull.
            parameters.Add(new SqlParameter("@key", keyword ?? "%"));
            List<string> codes = DALCodeList.Parse(branches);
            // When Parse returns null, no branch filter is added and computers of every branch are
            // listed.
            if (codes != null)
            {
                // InList appends its own parameters to the same list and returns the placeholder
                // text that goes inside the IN clause, so the branch codes are bound rather than
                // concatenated.
                sql += " and m.branch_no in (" + DALCodeList.InList(codes, "branch", parameters) + ")";
            }
            return DbHelperSQL.QueryPaging(sql, "mac_addr", page, parameters.ToArray());
        }

        /// <summary>
        /// 可在计算机上登录的操作员：oper_id、oper_name，按编码
        /// </summary>
        public PagingBase SelectUsers(PagingBase page, string macAddr)
        {
            return DbHelperSQL.QueryPaging("select x.oper_id, o.oper_name from t_sys_operator_mac x left join t_sys_operator o on o.oper_id = x.oper_id "
                + "where x.mac_addr = @mac_addr", "oper_id", page, new SqlParameter("@mac_addr", macAddr ?? ""));
        }

        /// <summary>
        /// 允许存在的操作员在计算机上登录（已允许的跳过），一个事务
        /// </summary>
        public int AddUsers(string macAddr, List<string> operIds)
        {
            List<KeyValuePair<string, SqlParameter[]>> commands = new List<KeyValuePair<string, SqlParameter[]>>();
            foreach (string operId in operIds)
            {
                // The insert-select takes oper_id from t_sys_operator, so an unknown operator
                // inserts nothing. The not exists test skips pairs that are already present, so
                // neither case adds a duplicate.
                commands.Add(new KeyValuePair<string, SqlParameter[]>("insert into t_sys_operator_mac (oper_id, mac_addr) select oper_id, @mac_addr from t_sys_operator "
                    + "where oper_id = @oper_id and not exists (select 1 from t_sys_operator_mac where oper_id = @oper_id and mac_addr = @mac_addr)",
                    new SqlParameter[] { new SqlParameter("@mac_addr", macAddr ?? ""), new SqlParameter("@oper_id", operId) }));
            }
            return DbHelperSQL.ExecuteSqlTran(commands);
        }

        /// <summary>
        /// 取消列表中的操作员（带引号，逗号分隔）在计算机上登录
        /// </summary>
        public int RemoveUsers(string macAddr, string operIds)
        {
            List<string> codes = DALCodeList.Parse(operIds);
            if (codes == null)
            {
                // When Parse yields null, nothing is deleted and no statement runs.
                return 0;
            }
            List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@mac_addr", macAddr ?? "") };
            return DbHelperSQL.ExecuteSql("delete from t_sys_operator_mac where mac_addr = @mac_addr and oper_id in (" + DALCodeList.InList(codes, "oper", parameters) + ")",
                parameters.ToArray());
        }

        /// <summary>
        /// 修改计算机的备注
        /// </summary>
        public int UpdateRemark(string macAddr, string remark)
        {
            return DbHelperSQL.ExecuteSql("update t_sys_mac set remark = @remark where mac_addr = @mac_addr",
                new SqlParameter("@remark", remark ?? ""), new SqlParameter("@mac_addr", macAddr));
        }

        /// <summary>
        /// 审核或停用计算机（键为标识，值为机构），一个事务
        /// </summary>
        public int Approve(List<KeyValuePair<string, string>> macs, bool approve)
        {
            List<KeyValuePair<string, SqlParameter[]>> commands = new List<KeyValuePair<string, SqlParameter[]>>();
            foreach (KeyValuePair<string, string> mac in macs)
            {
                // Approving or disabling also reassigns the computer to the branch given as the
                // pair's value.
                commands.Add(new KeyValuePair<string, SqlParameter[]>("update t_sys_mac set approve_flag = @approve_flag, branch_no = @branch_no where mac_addr = @mac_addr",
                    new SqlParameter[] { new SqlParameter("@approve_flag", approve), new SqlParameter("@branch_no", mac.Value), new SqlParameter("@mac_addr", mac.Key) }));
            }
            return DbHelperSQL.ExecuteSqlTran(commands);
        }

        /// <summary>
        /// 删除计算机及可在其上登录的操作员，一个事务
        /// </summary>
        public int Delete(List<string> macAddrs)
        {
            List<KeyValuePair<string, SqlParameter[]>> commands = new List<KeyValuePair<string, SqlParameter[]>>();
            foreach (string mac in macAddrs)
            {
                // The link rows go first, so no t_sys_operator_mac row is left pointing at a
                // removed computer.
                commands.Add(new KeyValuePair<string, SqlParameter[]>("delete from t_sys_operator_mac where mac_addr = @mac_addr", new SqlParameter[] { new SqlParameter("@mac_addr", mac) }));
                commands.Add(new KeyValuePair<string, SqlParameter[]>("delete from t_sys_mac where mac_addr = @mac_addr", new SqlParameter[] { new SqlParameter("@mac_addr", mac) }));
            }
            return DbHelperSQL.ExecuteSqlTran(commands);
        }
    }
}
