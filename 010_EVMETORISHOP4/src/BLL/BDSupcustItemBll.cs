/*
 * Business layer for suppliers and customers and their items. The three list-page queries all go
 * through one DAL method, SelectSupcustList, and differ only in which of the key, sale-way and
 * region arguments they fill. Each of them also passes a branch restriction read from the
 * conditions dictionary. Sale-way codes become display text through one shared switch. Del runs
 * its checks in a fixed order and reports the outcome both in its return value and in
 * AlterMessage, so callers read AlterMessage after calling Del.
 */
using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 商品的供应商及其价格
    /// </summary>
    public class BDSupcustItemBll
    {
        private readonly BDSupcustItemDAL _dal = new BDSupcustItemDAL();

        /// <summary>
        /// 商品的供应商（supcust_no、sup_name、sale_way 经营方式文字及各价格），主供应商在前
        /// </summary>
        public DataTable SelectSupList(string itemNo)
        {
            return _dal.SelectSupList(itemNo);
        }

        /// <summary>
        /// 供应商的经营方式文字（购销、代销、联营、租赁、扣率代销），供应商不存在时为空串
        /// </summary>
        public string selSupFlag(string supcustNo)
        {
            DataTable dt = new BDSupcustInfoDAL().GetSaleWay(supcustNo);
            return dt.Rows.Count == 0 ? "" : SaleWayText(dt.Rows[0]["sale_way"].ToString().Trim());
        }

        /// <summary>
        /// 供应商的经营方式文字与扣率，写法 "联营#15.00"；供应商不存在时为空串
        /// </summary>
        public string selSupFlag2(string supcustNo)
        {
            DataTable dt = new BDSupcustInfoDAL().GetSaleWay(supcustNo);
            // The discount is appended as the DAL returns it, with no formatting here: code C
            // gives 联营, then '#', then the discount value.
            return dt.Rows.Count == 0 ? "" : SaleWayText(dt.Rows[0]["sale_way"].ToString().Trim()) + "#" + dt.Rows[0]["discount"];
        }

        /// <summary>
        /// Any code other than B, C, D or F, including an empty one, falls to 购销. An unknown code
        /// is therefore shown as 购销 rather than reported.
        /// </summary>
        private static string SaleWayText(string saleWay)
        {
            switch (saleWay)
            {
                case "B": return "代销";
                case "C": return "联营";
                case "D": return "租赁";
                case "F": return "扣率代销";
                default: return "购销";
            }
        }

        /// <summary>
        /// 删除等操作的提示信息
        /// </summary>
        public string AlterMessage { get; set; }

        /// <summary>
        /// 往来单位列表的一页（类型 flag）：编码、名称、助记码、电话、手机号或地址含 key；
        /// conditions 中的 DataGrantBranch 限定可用机构（没有为不限）
        /// </summary>
        public MODEL.PagingBase SelectQurey(string key, string flag, MODEL.PagingBase pageModel, Dictionary<string, string> conditions)
        {
            // Only the key argument differs from SelectAll; TVSelect fills the sale-way and region
            // arguments instead.
            return _dal.SelectSupcustList(flag, key, "", "", GrantBranches(conditions), pageModel);
        }

        /// <summary>
        /// 往来单位列表的一页（类型 flag），不限条件；conditions 同 SelectQurey
        /// </summary>
        public MODEL.PagingBase SelectAll(string flag, MODEL.PagingBase pageModel, Dictionary<string, string> conditions)
        {
            return _dal.SelectSupcustList(flag, "", "", "", GrantBranches(conditions), pageModel);
        }

        /// <summary>
        /// 往来单位列表的一页（类型 flag），按树的节点：saleWay 经营方式、clsNo 区域（空为不限）；conditions 同 SelectQurey
        /// </summary>
        public MODEL.PagingBase TVSelect(string saleWay, string clsNo, string flag, MODEL.PagingBase pageModel, Dictionary<string, string> conditions)
        {
            return _dal.SelectSupcustList(flag, "", saleWay, clsNo, GrantBranches(conditions), pageModel);
        }

        /// <summary>
        /// Null means the dictionary is null or has no DataGrantBranch entry. When the entry exists
        /// but DALCodeList.Parse returns null, an empty list is returned instead, so the two cases
        /// reach the DAL as different values.
        /// </summary>
        private static List<string> GrantBranches(Dictionary<string, string> conditions)
        {
            string branches;
            if (conditions != null && conditions.TryGetValue("DataGrantBranch", out branches))
            {
                return DALCodeList.Parse(branches) ?? new List<string>();
            }
            return null;
        }

        /// <summary>
        /// 客户列表的一页：编码、名称或助记码含 key，区域 clsNo（空为不限）；branchNo 为 0000 时不限所属机构，
        /// tradeType 为 99（区域管理员）时 branchNo 为区域、取所属机构在该区域的客户，否则取所属机构为 branchNo 的客户
        /// </summary>
        public MODEL.PagingBase GetCustomerList(string tradeType, string key, string clsNo, string branchNo, MODEL.PagingBase pageModel, string operId)
        {
            return _dal.SelectCustomerList(tradeType, key, clsNo, branchNo, pageModel);
        }

        /// <summary>
        /// 删除往来单位（flag S 供应商、C 客户）及其商品；已被商品档案引用或已发生业务的不删。结果提示放 AlterMessage
        /// </summary>
        public bool Del(string supcustNo, string flag)
        {
            // Only suppliers are checked against item records; customers go straight to the
            // business-sheet check. Because the item check runs first, a supplier with both items
            // and sheets gets the item message.
            if (flag == "S" && new BDSupcustInfoDAL().CountItems(supcustNo) > 0)
            {
                AlterMessage = "该供应商已被商品档案引用，不能删除！";
                return false;
            }
            if (_dal.CountSheets(supcustNo, flag) > 0)
            {
                AlterMessage = flag == "S" ? "该供应商已发生业务，不能删除！" : "该客户已发生业务，不能删除！";
                return false;
            }
            // Reaching this line means both checks passed. deleted is true only when the DAL
            // reports at least one affected row: 0 rows gives false and 删除失败！.
            bool deleted = _dal.Delete(supcustNo, flag) > 0;
            AlterMessage = deleted ? "删除成功！" : "删除失败！";
            return deleted;
        }

        /// <summary>
        /// 往来单位的档案（编辑界面）：t_bd_supcust_info 各列，另有 sup_man_hidden、sup_tel_hidden（联系人、电话原值）、
        /// check_out_flag1（结账方式编码）、sale_way1（经营方式编码）、branch_no（供应商所属机构）、oper_name（业务员名称）
        /// </summary>
        public DataTable SelectOrderMessage(string flag, string supcustNo)
        {
            return _dal.SelectOrderMessage(flag, supcustNo);
        }

        /// <summary>
        /// 往来单位的商品与约定价：item_no、item_name、appointed_price、price（进价）、profit_per（毛利率）、item_clsno、
        /// top_price、bottom_price、last_price
        /// </summary>
        public DataTable GetItemBySupCustNo(string supcustNo, string flag)
        {
            return _dal.GetItemBySupCustNo(supcustNo, flag);
        }
    }
}
