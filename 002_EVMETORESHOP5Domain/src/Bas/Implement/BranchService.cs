/*
 * Answers branch questions from t_bd_branch_info and t_im_branch_stock, mostly through LINQ on the
 * repository and once through a parameterized SQL query. The codes "5" and "6" split lookups three
 * ways: GetBranch takes only those codes, GetOnlyBranch excludes them, and GetBranchInfo takes any
 * code. So a non-warehouse code gives null from GetBranch but a row from GetBranchInfo.
 */
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace EVMETOR.ESHOP5.Domain.Bas.Implement
{
    /// <summary>
    /// 经营地点（分店、仓库）查询。仓库是 trade_type 为 "5"（仓库）或 "6"（试用品仓库）的记录，
    /// 其余 trade_type 的记录是分店/机构。
    /// </summary>
    public class BranchService : IBranchService
    {
        private EvmetorRepository _rep;

        public BranchService()
        {
            // Each instance owns one repository, which every query in it uses.
            _rep = new EvmetorRepository();
        }

        /// <summary>
        /// 取仓库（含试用品仓库），不存在返回 null
        /// </summary>
        public t_bd_branch_info GetBranch(string branchNo)
        {
            return _rep.t_bd_branch_info.FirstOrDefault(x => x.branch_no == branchNo && (x.trade_type == "5" || x.trade_type == "6"));
        }

        /// <summary>
        /// 按编号取任一经营地点（分店或仓库），不存在返回 null
        /// </summary>
        public t_bd_branch_info GetBranchInfo(string branchNo)
        {
            // LogInService uses this to find an operator's branch, so warehouse codes resolve too.
            return _rep.t_bd_branch_info.FirstOrDefault(x => x.branch_no == branchNo);
        }

        /// <summary>
        /// 是否已关闭：IsClose 为 "1"
        /// </summary>
        public bool CheckIsClose(t_bd_branch_info info)
        {
            // Exact comparison, so null, "0" or " 1" all count as open.
            return info.IsClose == "1";
        }

        /// <summary>
        /// 是否试用品仓库：trade_type 为 "6"
        /// </summary>
        public bool CheckIsSampleBranch(t_bd_branch_info info)
        {
            return info.trade_type == "6";
        }

        /// <summary>
        /// 只取分店/机构（不含仓库），不存在返回 null
        /// </summary>
        public t_bd_branch_info GetOnlyBranch(string branchNo)
        {
            return _rep.t_bd_branch_info.FirstOrDefault(x => x.branch_no == branchNo && x.trade_type != "5" && x.trade_type != "6");
        }

        /// <summary>
        /// 商品在仓库的库存数量，没有库存记录返回 null
        /// </summary>
        public decimal? GetBranchStock(string itemNo, string branchNo)
        {
            // Casting to decimal? makes a missing stock row give null instead of 0, so callers can
            // tell no record from zero stock.
            return _rep.t_im_branch_stock
                .Where(x => x.item_no == itemNo && x.branch_no == branchNo)
                .Select(x => (decimal?)x.stock_qty)
                .FirstOrDefault();
        }

        /// <summary>
        /// 机构是否可以查看上级机构首批数据（"1" 可以，"0" 不可以），机构不存在返回 null
        /// </summary>
        public string GetIsSupVisible(string branch_no)
        {
            string sql = "select is_sup_visible from t_bd_branch_info where branch_no=@branch_no";
            // The value is bound as @branch_no, not joined into the text. A missing row and a NULL
            // column both give null.
            return _rep.Database.SqlQuery<string>(sql, new SqlParameter("@branch_no", branch_no)).FirstOrDefault();
        }

        /// <summary>
        /// 判断传递进来的 branchNo branchHeader已经是稳定的联盟关系
        /// </summary>
        public bool IsBranchLeague(string branch_no, string branch_header)
        {
            // True only when the branch row names exactly this header; no deeper levels are
            // searched.
            return _rep.t_bd_branch_info.Any(x => x.branch_no == branch_no && x.branch_header == branch_header);
        }

        /// <summary>
        /// 根据经营地点连同授权地点（branch_header 为该地点的下属机构）一起查询，
        /// 只取 trade_type 在 tradeTypes（以 "," 或 "|" 分隔）中的记录
        /// </summary>
        public List<t_bd_branch_info> GetBranchNoByTradeTypes(string branchNo, string tradeTypes)
        {
            // Example: "1,2|3" gives the types 1, 2 and 3. Null or empty gives no types, so the
            // query returns an empty list.
            string[] types = (tradeTypes ?? string.Empty).Split(new[] { ',', '|' }, System.StringSplitOptions.RemoveEmptyEntries);
            // Contains on the local array becomes an SQL IN list. The result holds branchNo itself
            // and every row whose branch_header is branchNo.
            return _rep.t_bd_branch_info
                .Where(x => (x.branch_no == branchNo || x.branch_header == branchNo) && types.Contains(x.trade_type))
                .ToList();
        }

        /// <summary>
        /// 是否存在经营地点
        /// </summary>
        public bool IsExisits(string branchNo)
        {
            return _rep.t_bd_branch_info.Any(x => x.branch_no == branchNo);
        }
    }
}
