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
        /// 登录机构可用的供应商（供应商树）：supcust_no、sup_name、supcust_clsno、item_cls_no
        /// </summary>
        /// <param name="supNo">只取此供应商（系统参数 supitem_ctrl 控制时的单据供应商），空为不限</param>
        /// <param name="conditions">界面的数据权限条件（BasePage.GetDataGrantConditions）与登录信息；
        /// 其中 DataGrantBranch（如 "'0001','0002'"）限定可用机构，没有为不限；supcust_clsno 只取该区域的供应商</param>
        /// <param name="srchKey">编码或名称中的文字，空为不限</param>
        public DataTable SelectSupByBranch(string supNo, Dictionary<string, string> conditions, string srchKey)
        {
            string branches;
            List<string> branchNos = null;
            if (conditions != null && conditions.TryGetValue("DataGrantBranch", out branches))
            {
                branchNos = DALCodeList.Parse(branches) ?? new List<string>();
            }
            DataTable dt = _dal.SelectSupByBranch(supNo, branchNos, srchKey);
            string clsNo;
            if (conditions != null && conditions.TryGetValue("supcust_clsno", out clsNo))
            {
                // 区域下的供应商（供应商树展开区域时）
                dt = new DataView(dt, "supcust_clsno = '" + (clsNo ?? "").Trim().Replace("'", "''") + "'", "supcust_no", DataViewRowState.CurrentRows).ToTable();
            }
            return dt;
        }

        /// <summary>
        /// 供应商/客户（flag S 供应商）是否存在且登录机构可用；conditions 中的 DataGrantBranch 限定可用机构，没有为不限
        /// </summary>
        public bool ExistsByBranch(string supcustNo, string flag, Dictionary<string, string> conditions)
        {
            string branches;
            List<string> branchNos = null;
            if (conditions != null && conditions.TryGetValue("DataGrantBranch", out branches))
            {
                branchNos = DALCodeList.Parse(branches) ?? new List<string>();
            }
            return _dal.ExistsByBranch(supcustNo, flag, branchNos);
        }

        /// <summary>
        /// 供应商名称
        /// </summary>
        public string GetSupName(string supcustNo)
        {
            return _dal.GetSupName(supcustNo);
        }

        /// <summary>
        /// 往来单位是否存在：编码 supcustNo、类型 supcustFlag（S 供应商 C 客户）
        /// </summary>
        public bool Exists(string supcustNo, string supcustFlag)
        {
            return _dal.Exists(supcustNo, supcustFlag);
        }

        /// <summary>
        /// 往来单位的业务（单据、库存流水），没有业务时为空表
        /// </summary>
        public DataTable CheckBusiness(string supcustNo)
        {
            return _dal.SelectBusiness(supcustNo);
        }

        /// <summary>
        /// 编码 supcustNo 是否有多个往来单位共用
        /// </summary>
        public bool Is_Sup_no_Repeat(string supcustNo)
        {
            return _dal.CountByNo(supcustNo) > 1;
        }
    }
}
