using System.Collections.Generic;
using EVMETOR.ISHOP4.DAL;
using System.Data;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 单据明细的商品检查
    /// </summary>
    public class SheetManageBLL
    {
        private readonly SheetManageDAL _dal = new SheetManageDAL();

        /// <summary>
        /// 最近一次检查不通过的提示
        /// </summary>
        public string AlterMessage { get; set; }

        /// <summary>
        /// 商品编码、条码或自编码对应的商品编码，都不是时为空串
        /// </summary>
        public string GetItemNoByBar(string code)
        {
            return _dal.GetItemNoByBar(code);
        }

        /// <summary>
        /// 操作员能否在机构的单据（sheetType）中使用该商品：商品存在、在门店未淘汰，且类别、品牌在操作员的数据权限内
        /// （权限为逗号分隔的类别、品牌编码，空或 ALL 为不限，类别含其下级类别）。不能时提示放 AlterMessage
        /// </summary>
        public bool GetItemDataGrantBranch(string itemNo, string clsDataGrant, string brandDataGrant, string branchNo, string sheetType)
        {
            AlterMessage = "";
            System.Data.DataTable dt = _dal.GetItemClsBrand(itemNo, branchNo);
            if (dt.Rows.Count == 0)
            {
                AlterMessage = "商品[" + itemNo + "]不存在！";
                return false;
            }
            if (dt.Rows[0]["branch_sale_flag"].ToString().Trim() == "2")
            {
                AlterMessage = "商品[" + itemNo + "]在分店[" + branchNo + "]中已淘汰！";
                return false;
            }
            if (!InGrant(dt.Rows[0]["item_clsno"].ToString().Trim(), clsDataGrant, true))
            {
                AlterMessage = "商品[" + itemNo + "]的类别不在操作员的类别权限内！";
                return false;
            }
            if (!InGrant(dt.Rows[0]["item_brand"].ToString().Trim(), brandDataGrant, false))
            {
                AlterMessage = "商品[" + itemNo + "]的品牌不在操作员的品牌权限内！";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 编码是否在权限列表内；列表为空或 ALL 时不限。prefix 为 true 时（类别）编码以列表中某编码开头即可
        /// </summary>
        private static bool InGrant(string code, string grantList, bool prefix)
        {
            List<string> grants = ParseGrants(grantList);
            if (grants == null)
            {
                return true;
            }
            foreach (string grant in grants)
            {
                if (prefix ? code.StartsWith(grant) : code == grant)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 逗号分隔的权限列表（编码可带引号）；空或 ALL 为不限，返回 null
        /// </summary>
        private static List<string> ParseGrants(string grantList)
        {
            string text = (grantList ?? "").Trim();
            if (text == "" || text.ToUpper() == "ALL")
            {
                return null;
            }
            List<string> grants = new List<string>();
            foreach (string part in text.Split(','))
            {
                string code = part.Trim().Trim('\'').Trim();
                if (code != "")
                {
                    grants.Add(code);
                }
            }
            return grants;
        }

        private readonly BDItemInfoDAL _itemDal = new BDItemInfoDAL();

        /// <summary>
        /// 款号、自编码或条码对应的款号：找到一个时返回它；找到多个时返回输入并置 barType（需由操作员选择）；找不到为空串
        /// </summary>
        public string GetItemNoByBarEx(string code, ref bool barType)
        {
            List<string> itemNos = _itemDal.FindItemNos(code);
            barType = itemNos.Count > 1;
            if (itemNos.Count == 0)
            {
                return "";
            }
            return barType ? (code ?? "").Trim() : itemNos[0];
        }
    }
}
