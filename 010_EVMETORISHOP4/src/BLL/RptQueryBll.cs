/*
 * Business layer for the query screens. It forwards the paged log, gift certificate and
 * online-connection queries, the season list and the branch stock matrix to RptQueryDAL. Apart
 * from ForceLogout, each method is a single forwarding call. ForceLogout takes a session id out of
 * the selected text before deleting that connection.
 */
using System.Collections.Generic;
using System;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 查询界面的分页查询
    /// </summary>
    public class RptQueryBll
    {
        private readonly RptQueryDAL _dal = new RptQueryDAL();

        /// <summary>
        /// 操作日志：按操作员、机构、关键字（操作对象）、内容、时间查询，总部以外的登录机构只查本机构的日志
        /// </summary>
        public PagingBase GetOperLog(RptQuery query, PagingBase pageModel)
        {
            return _dal.GetOperLog(query, pageModel);
        }
    

        /// <summary>
        /// 礼券查询：按发券时间（oper_date_start、oper_date_end，含结束日整天）、状态 status、发券人 oper_id、券号 giftcert_no（含有）
        /// 与数据权限的机构 DataGrantBranch（发券门店）查询礼券
        /// </summary>
        public PagingBase GetGiftSum(PagingBase pageModel, Dictionary<string, string> conditions)
        {
            return _dal.GetGiftSum(pageModel, conditions);
        }

        /// <summary>
        /// 在线操作员：按操作员（空为全部）与计算机（like 模式）查询在线连接；portDate、unPortDate 为查询时刻
        /// </summary>
        public PagingBase GetOperOnLine(t_sys_connection query, PagingBase pageModel, DateTime portDate, DateTime unPortDate)
        {
            return _dal.GetOperOnLine(query, pageModel);
        }

        /// <summary>
        /// 强制断开一个在线连接：selected 为所选连接（会话标识在前，以 Tab 分隔），currentSession 为当前会话；
        /// 断开了返回 true（连接已不在时为 false）
        /// </summary>
        public bool ForceLogout(string currentSession, string selected, ref string errMessage)
        {
            // The session id is the trimmed text before the first tab, and a null selection
            // becomes an empty id. For example, "ABC\toper\tpc" deletes connection "ABC". Success
            // means at least one row was deleted.
            return _dal.DeleteConnection((selected ?? "").Split('\t')[0].Trim()) > 0;
        }

        /// <summary>
        /// 全部季节：season_id、season_name，按编码
        /// </summary>
        public System.Data.DataTable GetAllSeason()
        {
            return _dal.GetAllSeason();
        }

        /// <summary>
        /// 门店库存分布：每个商品一行，列 货号、自编码、品名、类别、品牌、单位、进价、零售价，各仓库一列“[仓库编码]仓库名称库存数量”，
        /// 最后“合计库存数量”。条件：branch_no（仓库编码前缀）、item_no、item_clsno（类别前缀）、item_subno、item_brand、sup_no（主供应商）、
        /// branch_area（仓库的区域前缀）；login_branch_no 与 trade_type（登录机构的业务类型）限定可看的仓库：总部（0）不限，加盟总部（1）
        /// 为本机构及其下属机构的仓库，其余为本机构的仓库；数据权限 DataGrantBranch、ItemClsDataGrant、ItemBrandDataGrant
        /// </summary>
        public System.Data.DataTable GetBranchStock(Dictionary<string, string> conditions)
        {
            // The stock columns depend on which warehouses the login branch can see, so callers
            // cannot rely on a fixed column list.
            return _dal.GetBranchStock(conditions);
        }
    }
}
