using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 供应商、客户
    /// </summary>
    public class BDSupcustInfoBll
    {
        private readonly BDSupcustInfoDAL _dal = new BDSupcustInfoDAL();

        /// <summary>
        /// 供应商/客户（flag S 供应商）是否存在且登录机构可见；conditions 为 BasePage.GetDataGrantConditions 的条件
        /// </summary>
        public bool ExistsByBranch(string supcustNo, string flag, Dictionary<string, string> conditions)
        {
            return _dal.ExistsByBranch(supcustNo, flag, conditions);
        }

        /// <summary>
        /// 供应商名称
        /// </summary>
        public string GetSupName(string supcustNo)
        {
            return _dal.GetSupName(supcustNo);
        }

        /// <summary>
        /// 登录机构可见的供应商（supcust_no、sup_name、supcust_clsno、item_cls_no）：supcustNo 不为空时只取该供应商，
        /// conditions["supcust_clsno"] 为区域，query 为编码或名称中的文字
        /// </summary>
        public DataTable SelectSupByBranch(string supcustNo, Dictionary<string, string> conditions, string query)
        {
            return _dal.SelectSupByBranch(supcustNo, conditions, query);
        }
    }
}
using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 供应商、客户
    /// </summary>
    public class BDSupcustInfoBll
    {
        private readonly BDSupcustInfoDAL _dal = new BDSupcustInfoDAL();

        /// <summary>
        /// 登录机构可用的供应商（供应商树）：supcust_no、sup_name
        /// </summary>
        /// <param name="supNo">只取此供应商（系统参数 supitem_ctrl 控制时的单据供应商），空为不限</param>
        /// <param name="conditions">界面的数据权限条件（BasePage.GetDataGrantConditions）与登录信息；
        /// 其中 DataGrantBranch（如 "'0001','0002'"）限定可用机构，没有为不限</param>
        /// <param name="srchKey">编码或名称中的文字，空为不限</param>
        public DataTable SelectSupByBranch(string supNo, Dictionary<string, string> conditions, string srchKey)
        {
            string branches;
            List<string> branchNos = null;
            if (conditions != null && conditions.TryGetValue("DataGrantBranch", out branches))
            {
                branchNos = DALCodeList.Parse(branches) ?? new List<string>();
            }
            return _dal.SelectSupByBranch(supNo, branchNos, srchKey);
        }
    }
}
