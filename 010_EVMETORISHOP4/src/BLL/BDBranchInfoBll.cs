/*
 * Business layer for branches. Most methods pass straight through to BDBranchInfoDAL, and every
 * method limited by what the login branch may see is built on SelectBranch21. The promotion-copy
 * lists and Exists then work on that result in memory, either removing rows or scanning for an
 * exact match. This means the data layer's visibility rules are applied first.
 */
using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 机构信息
    /// </summary>
    public class BDBranchInfoBll
    {
        private readonly BDBranchInfoDAL _dal = new BDBranchInfoDAL();

        /// <summary>
        /// 区域下的机构（第一列 branch_no，含 branch_header）
        /// </summary>
        public DataTable GetBranchList(string areaNo)
        {
            return _dal.GetBranchList(areaNo);
        }

        /// <summary>
        /// 机构及其下属连锁机构（第一列 branch_no）
        /// </summary>
        public DataTable GetChainBranchList(string branchNo)
        {
            return _dal.GetChainBranchList(branchNo);
        }

        /// <summary>
        /// 按编码/名称查询限定业务类型的机构，tradeTypes 写法如 "'1','3','8'"
        /// </summary>
        public DataTable SelectBranch(string query, string tradeTypes)
        {
            return _dal.SelectBranch(query, tradeTypes);
        }

        /// <summary>
        /// 机构选择：编码/名称含 query、区域 areaNo（空为全部区域）、业务类型 tradeTypes（写法如 "'1','3','8'" 或单个类型）的机构，
        /// 限于登录机构可见的范围：系统操作员 1001 与总部（登录业务类型 0）不限；区域管理员（loginTradeType 为 99，loginBranchNo
        /// 为区域编码）限区域内；加盟总部（1）限本店及其连锁机构；其余限本店
        /// </summary>
        public DataTable SelectBranch21(string query, string areaNo, string tradeTypes, string loginBranchNo, string loginTradeType, string operId)
        {
            return _dal.SelectBranch21(query, areaNo, tradeTypes, loginBranchNo, loginTradeType, operId);
        }

        /// <summary>
        /// 按编码取机构（branch_no、branch_name 等），不存在时为空表
        /// </summary>
        public DataTable GetBranchByNo(string branchNo)
        {
            return _dal.GetBranchByNo(branchNo);
        }

        /// <summary>
        /// 全部机构（branch_no、branch_name、branch_header、branch_up、branch_clsno、trade_type），按编码
        /// </summary>
        public DataTable SelectBranch()
        {
            // Empty query and trade-type arguments ask the data layer for every branch.
            return _dal.SelectBranch("", "");
        }

        /// <summary>
        /// 促销复制的复制门店（机构选择树）：登录机构可见范围内（同 SelectBranch21）、业务类型为 tradeTypes、
        /// 有有效促销方案（已审核且尚未结束）的门店：branch_no、branch_name 等
        /// </summary>
        /// <param name="query">编码或名称中的文字，空为不限</param>
        /// <param name="selectedBranch">树上已选的门店（不影响结果）</param>
        public DataTable SelectPromotionBranch(string query, string selectedBranch, string tradeTypes, string loginBranchNo, string loginTradeType, string operId)
        {
            // The area is left empty, so every area within the visible range is considered.
            DataTable dt = _dal.SelectBranch21(query, "", tradeTypes, loginBranchNo, loginTradeType, operId);
            // Plan branch numbers are compared with the trimmed branch_no of each row, so padding
            // on the table side does not stop a match.
            System.Collections.Generic.List<string> planBranches = new RMPlanMasterDAL().GetValidPlanBranches();
            // Rows are removed from the end backwards, so a removal never shifts rows that are
            // still to be checked.
            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                if (!planBranches.Contains(dt.Rows[i]["branch_no"].ToString().Trim()))
                {
                    dt.Rows.RemoveAt(i);
                }
            }
            return dt;
        }

        /// <summary>
        /// 促销复制的目标门店：登录机构可见范围内（同 SelectBranch21）、业务类型为 tradeTypes 的门店，不含复制门店 oldBranch：
        /// branch_no、branch_name、branch_clsno、branch_clsname、trade_type
        /// </summary>
        public DataTable SelectPromotionBranch21(string query, string oldBranch, string tradeTypes, string loginBranchNo, string loginTradeType, string operId)
        {
            DataTable dt = _dal.SelectBranch21(query, "", tradeTypes, loginBranchNo, loginTradeType, operId);
            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                // Both sides are trimmed, so padded codes still exclude the source branch. An
                // empty oldBranch removes nothing.
                if (!string.IsNullOrEmpty(oldBranch) && dt.Rows[i]["branch_no"].ToString().Trim() == oldBranch.Trim())
                {
                    dt.Rows.RemoveAt(i);
                }
            }
            return dt;
        }

        /// <summary>
        /// 一个机构：branch_no、branch_name、branch_clsno、branch_clsname（区域名称）、trade_type，没有时无行
        /// </summary>
        public DataTable SelectBranchByBranchNo(string branchNo)
        {
            return _dal.GetBranchWithArea(branchNo);
        }

        /// <summary>
        /// 机构是否存在
        /// </summary>
        public bool BranchExist(string branchNo)
        {
            // The branch exists if the lookup returns any row.
            return _dal.GetBranchByNo(branchNo).Rows.Count > 0;
        }

        /// <summary>
        /// 总部（0000）是否在区域 areaNo（机构类别编码前缀）内
        /// </summary>
        public bool ExistBranchArear(string areaNo)
        {
            // The head-office code 0000 is fixed here.
            return _dal.BranchInArea("0000", areaNo);
        }

        /// <summary>
        /// 机构 branchNo 是否存在且在登录机构可见的范围内（范围同 SelectBranch21）
        /// </summary>
        public bool Exists(string branchNo, string loginBranchNo, string tradeType, bool isAreaOper, string operId)
        {
            // The branch code is used as the text filter, which can also return branches whose
            // code or name contains it. The loop therefore accepts only an exact trimmed match: 01
            // may also find 0101, but only the 01 row returns true.
            foreach (DataRow row in _dal.SelectBranch21(branchNo, "", "", loginBranchNo, tradeType, operId).Rows)
            {
                if (row["branch_no"].ToString().Trim() == (branchNo ?? "").Trim())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 门店支付宝账号列表：branch_no、branch_name、branch_zno（全部机构，按编码）
        /// </summary>
        public DataTable GetBranchZnoList()
        {
            return _dal.GetBranchZnoList();
        }

        /// <summary>
        /// 保存表中每个机构（branch_no 非空的行）的支付宝账号 branch_zno，在一个事务中，成功返回 true
        /// </summary>
        public bool updateBranchZno(DataTable dt)
        {
            // Any exception from the save becomes false; the exception itself is not passed on to
            // the caller.
            try
            {
                _dal.UpdateBranchZno(dt);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 机构的仓库：编码以机构编码开头的第一个仓库（业务类型 5）的编码，没有时为空串
        /// </summary>
        public string GetStoreByBranch(string branchNo)
        {
            return _dal.GetStoreByBranch(branchNo);
        }

        /// <summary>
        /// 区域 areaNo 中可盘点的仓库（业务类型 5、6）：branch_no、branch_name、branch_header，按编码
        /// </summary>
        public DataTable GetBranchForGoodsCheckingByAreaNo(string areaNo)
        {
            // The branch is left empty so that only the area limits the list.
            return _dal.GetCheckWarehouses("", areaNo);
        }

        /// <summary>
        /// 机构 branchNo 的可盘点仓库（编码以机构编码开头，业务类型 5、6）：branch_no、branch_name、branch_header，按编码
        /// </summary>
        public DataTable GetBranchForGoodsChecking(string branchNo)
        {
            // The area is left empty so that only the branch-code prefix limits the list.
            return _dal.GetCheckWarehouses(branchNo, "");
        }

        /// <summary>
        /// 全部可盘点的仓库（业务类型 5、6）：branch_no、branch_name、branch_header，按编码
        /// </summary>
        public DataTable GetALLBranchForGoodsChecking()
        {
            // An empty branch and an empty area ask for every checkable warehouse.
            return _dal.GetCheckWarehouses("", "");
        }

        /// <summary>
        /// 机构的业务类型（0 总部，1 加盟总部，3、8 门店，5 仓库，6 试用品仓库），机构不存在时为空串
        /// </summary>
        public string GetTradeType(string branchNo)
        {
            DataTable dt = _dal.GetBranchByNo(branchNo);
            // A missing branch gives an empty string rather than null, and padding on trade_type
            // is trimmed.
            return dt.Rows.Count == 0 ? "" : dt.Rows[0]["trade_type"].ToString().Trim();
        }
    }
}
