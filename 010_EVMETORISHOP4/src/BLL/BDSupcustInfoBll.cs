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
