/*
 * Business rules for suppliers and customers, mostly passed straight to one BDSupcustInfoDAL
 * instance. The branch-restricted methods read the "DataGrantBranch" entry of the conditions
 * dictionary and turn it into a branch list: null when the entry is absent, which means no branch
 * limit, and a list when it is present. SelectSupByBranch can also narrow the DAL result to one
 * region in memory. Update may drop the item rows before saving. AutoSupNo builds a new code from
 * a rule string and the largest serial already in use.
 */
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
                // A null result from Parse becomes an empty list, so a present entry is never
                // passed on as null and never mistaken for "no limit".
                branchNos = DALCodeList.Parse(branches) ?? new List<string>();
            }
            DataTable dt = _dal.SelectSupByBranch(supNo, branchNos, srchKey);
            string clsNo;
            // The region filter is applied to the rows already loaded, not in SQL; single quotes
            // in the region code are doubled so they cannot break the RowFilter expression, and
            // the result is re-sorted by supcust_no.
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
        /// 供应商（supcust_flag 'S'）supNo 的档案（t_bd_supcust_info 各列），不存在时为空表
        /// </summary>
        public DataTable SelectSup(string supNo)
        {
            return _dal.SelectSup(supNo);
        }

        /// <summary>
        /// 客户 supcustNo 未结算完的往来账款笔数（t_fm_recpay_flow 中 check_flag 不为 1 的行）
        /// </summary>
        public int ExistBuss(string supcustNo)
        {
            return _dal.CountUnsettled(supcustNo);
        }

        /// <summary>
        /// 机构 branchNo 是否存在
        /// </summary>
        public bool ExistBranch(string branchNo)
        {
            return _dal.ExistsBranch(branchNo);
        }

        /// <summary>
        /// 会员卡号 cardId 是否存在
        /// </summary>
        public bool ExistVip(string cardId)
        {
            return _dal.ExistsVip(cardId);
        }

        /// <summary>
        /// 营业执照号为 shopCard 的往来单位（类型 flag）的编码
        /// </summary>
        public List<string> GetExistShopCard(string shopCard, string flag)
        {
            List<string> nos = new List<string>();
            foreach (DataRow row in _dal.SelectByShopCard(shopCard, flag).Rows)
            {
                // Codes are trimmed, so padded database values compare equal to user input.
                nos.Add(row["supcust_no"].ToString().Trim());
            }
            return nos;
        }

        /// <summary>
        /// 类型 flag 中除 supcustNo 外是否已有名称为 supName 的往来单位
        /// </summary>
        public bool SelectSupName(string supName, string supcustNo, string flag)
        {
            return _dal.ExistsName(supName, supcustNo, flag);
        }

        /// <summary>
        /// 新增往来单位，返回影响行数
        /// </summary>
        public int Insert(MODEL.t_bd_supcust_info model)
        {
            return _dal.Insert(model);
        }

        /// <summary>
        /// 修改往来单位，并以 dtItems 的行（item_no、appointed_price 及各价格）替换其商品与约定价；
        /// 供应商在系统参数 disable_sup_appoint 为 1（禁用供应商明细）时只改档案
        /// </summary>
        public int Update(MODEL.t_bd_supcust_info model, DataTable dtItems)
        {
            // The flag is compared exactly with "S"; for customers, or when the parameter is
            // anything but "1", the item rows are passed through unchanged.
            if (model.supcust_flag == "S" && PubClass.GetSystemValue("disable_sup_appoint") == "1")
            {
                // Passing null instead of the rows is what stops the DAL from replacing the
                // supplier's items.
                dtItems = null;
            }
            return _dal.Update(model, dtItems);
        }

        /// <summary>
        /// 供应商改经营方式后，其为主供应商的商品的经营方式随之改为 saleWay；改为联营（C）、租赁（D）时删除这些商品的库存记录。返回修改的商品数
        /// </summary>
        public int UpdateSaleWay(string supcustNo, string saleWay)
        {
            return _dal.UpdateItemSaleWay(supcustNo, saleWay);
        }

        /// <summary>
        /// 按编码规则自动生成往来单位编码。rule 为 "类型/前缀/步长/位数"：类型 gd 时前缀为固定编码，cls 时为区域编码的前几位；
        /// 流水号接在已有同前缀、同位数编码的最大流水号之后（加步长），补零到位数
        /// </summary>
        public string AutoSupNo(string rule, string regionNo, string flag)
        {
            // The rule needs at least four parts; a shorter string makes the parts[1], parts[2] or
            // parts[3] indexing throw.
            string[] parts = (rule ?? "").Split('/');
            string prefix = parts[1].Trim();
            if (parts[0].Trim() == "cls")
            {
                string region = (regionNo ?? "").Trim();
                // For "cls" the second part is a prefix length, capped at the region length: rule
                // "cls/2/1/6" with region "0105" gives prefix "01".
                prefix = region.Substring(0, System.Math.Min(EVMETOR.Common.SIString.TryInt(parts[1], 0), region.Length));
            }
            // Max keeps the step at least 1, so the new serial is always above the current
            // maximum.
            int step = System.Math.Max(EVMETOR.Common.SIString.TryInt(parts[2], 1), 1);
            int length = EVMETOR.Common.SIString.TryInt(parts[3], 0);
            // Example: prefix "01", length 6 and a DAL maximum of 37 give serial 38.
            long serial = _dal.GetMaxSerial(prefix, length) + step;
            // Continuing the example, "38" is padded to 6 - 2 = 4 digits, giving "010038". A
            // serial longer than the padding is not cut, so the code comes out longer than the set
            // length. A length shorter than the prefix makes PadLeft throw.
            return prefix + serial.ToString().PadLeft(length - prefix.Length, '0');
        }

        /// <summary>
        /// 供应商是否有商品（为其主供应商的商品）："1" 有，"0" 没有
        /// </summary>
        public string IsExsitItem(string supNo)
        {
            // The answer is a string flag for the caller, not a bool.
            return _dal.CountItems(supNo) > 0 ? "1" : "0";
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
            // A count of exactly 1 is the normal case; only two or more rows sharing the code
            // count as a repeat.
            return _dal.CountByNo(supcustNo) > 1;
        }
    }
}
