using EVMETOR.ISHOP4.DAL;
using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.MODEL.Common;
using EVMETOR.Common;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 商品档案
    /// </summary>
    public class BDItemInfoBll
    {
        private readonly BDItemInfoDAL _dal = new BDItemInfoDAL();

        /// <summary>
        /// 保存商品图片路径（t_bd_item_info.item_picture）
        /// </summary>
        public bool UpdatePhotoInfo(string itemNo, string pictureUrl)
        {
            return _dal.UpdatePhotoInfo(itemNo, pictureUrl) > 0;
        }

        /// <summary>
        /// 保存 App 商品图片路径（t_bd_appitem_info.item_picture）
        /// </summary>
        public bool UpdatePhotoInfoApp(string itemNo, string pictureUrl)
        {
            return _dal.UpdatePhotoInfoApp(itemNo, pictureUrl) > 0;
        }

        /// <summary>
        /// 选择商品的条件
        /// </summary>
        /// <param name="supNo">单据限定的供应商，空为不限</param>
        /// <param name="query">关键字：款号、副码、品名、助记码或条码中的文字</param>
        /// <param name="branchNo">库存取此机构</param>
        /// <param name="dataGrant">操作员的商品数据权限</param>
        private static ItemSelectWhere Where(string supNo, string query, string branchNo, DataGrantEntity dataGrant)
        {
            ItemSelectWhere where = new ItemSelectWhere();
            where.SupNo = supNo ?? "";
            where.Query = query ?? "";
            where.BranchNo = branchNo ?? "";
            where.DataGrant = dataGrant;
            return where;
        }

        /// <summary>
        /// 按类别选择商品（类别含下级；clsNo 也可为带括号的类别列表 "('01','02')"）
        /// </summary>
        /// <param name="transNo">调用的单据类型（业务类型或促销方式）</param>
        public PagingBase SelectItemInfoByClsNo(string clsNo, string supNo, string query, string branchNo, string transNo, DataGrantEntity dataGrant, PagingBase paging)
        {
            return SelectItemInfoByClsNo(clsNo, supNo, query, branchNo, transNo, dataGrant, paging, "", "");
        }

        /// <summary>
        /// 按类别选择商品，限定年份、季节（空为不限）
        /// </summary>
        public PagingBase SelectItemInfoByClsNo(string clsNo, string supNo, string query, string branchNo, string transNo, DataGrantEntity dataGrant, PagingBase paging, string yearNo, string seasonNo)
        {
            ItemSelectWhere where = Where(supNo, query, branchNo, dataGrant);
            where.ClsNo = clsNo ?? "";
            where.YearNo = yearNo ?? "";
            where.SeasonNo = seasonNo ?? "";
            return _dal.SelectItemList(where, paging);
        }

        /// <summary>
        /// 按类别选择商品；isOutItem 为也取单据供应商以外的商品（不按 supNo 限定），
        /// selBySup 为主流程选定的供应商（isOutItem 时不限定）
        /// </summary>
        public PagingBase SelectItemInfoByClsNo(string clsNo, string supNo, string query, string branchNo, string transNo, DataGrantEntity dataGrant, PagingBase paging, bool isOutItem, string selBySup)
        {
            ItemSelectWhere where = Where(isOutItem ? "" : supNo, query, branchNo, dataGrant);
            where.ClsNo = clsNo ?? "";
            if (!isOutItem)
            {
                where.SupcustNo = selBySup ?? "";
            }
            return _dal.SelectItemList(where, paging);
        }

        /// <summary>
        /// 限定类别范围选择商品：clsRange 为允许的类别列表 "('01','02')"，另按 treeType（0 类别、1 供应商、2 品牌）树上选中的 nodeNo
        /// </summary>
        public PagingBase SelectItemInfoByClsNo(string treeType, string nodeNo, string clsRange, string supNo, string query, string branchNo, string transNo, DataGrantEntity dataGrant, PagingBase paging)
        {
            ItemSelectWhere where = Where(supNo, query, branchNo, dataGrant);
            SetTreeNode(where, treeType, nodeNo);
            if (treeType == "0" && !string.IsNullOrEmpty(nodeNo))
            {
                // 类别树选中的类别与允许的类别取交集
                where.ClsNo = ClsInRange(nodeNo, clsRange);
            }
            else
            {
                where.ClsNo = clsRange ?? "";
            }
            return _dal.SelectItemList(where, paging);
        }

        /// <summary>
        /// 按类别选择商品，每个条码（颜色、尺码）一行（规格促销选择商品）
        /// </summary>
        public PagingBase SelectItemBarcodeInfoByClsNo(string clsNo, string supNo, string query, string branchNo, string transNo, DataGrantEntity dataGrant, PagingBase paging, string yearNo, string seasonNo)
        {
            ItemSelectWhere where = Where(supNo, query, branchNo, dataGrant);
            where.ClsNo = clsNo ?? "";
            where.YearNo = yearNo ?? "";
            where.SeasonNo = seasonNo ?? "";
            where.ByBarcode = true;
            return _dal.SelectItemList(where, paging);
        }

        /// <summary>
        /// 按供应商选择商品（主供应商或供应商商品）
        /// </summary>
        public PagingBase SelectItemInfoBySupplierNo(string supcustNo, string supNo, string query, string branchNo, string transNo, DataGrantEntity dataGrant, PagingBase paging)
        {
            return SelectItemInfoBySupplierNo(supcustNo, supNo, query, branchNo, transNo, dataGrant, paging, false);
        }

        /// <summary>
        /// 按供应商选择商品；isOutItem 为也取单据供应商以外的商品（不按 supNo 限定）
        /// </summary>
        public PagingBase SelectItemInfoBySupplierNo(string supcustNo, string supNo, string query, string branchNo, string transNo, DataGrantEntity dataGrant, PagingBase paging, bool isOutItem)
        {
            ItemSelectWhere where = Where(isOutItem ? "" : supNo, query, branchNo, dataGrant);
            where.SupcustNo = supcustNo ?? "";
            return _dal.SelectItemList(where, paging);
        }

        /// <summary>
        /// 按品牌选择商品（品牌含下级品牌；brandNo 也可为带括号的品牌列表 "('B1','B2')"）
        /// </summary>
        public PagingBase SelectItemInfoByBrandNo(string brandNo, string supNo, string query, string branchNo, string transNo, DataGrantEntity dataGrant, PagingBase paging)
        {
            return SelectItemInfoByBrandNo(brandNo, supNo, query, branchNo, transNo, dataGrant, paging, false);
        }

        /// <summary>
        /// 按品牌选择商品；isOutItem 为也取单据供应商以外的商品（不按 supNo 限定）
        /// </summary>
        public PagingBase SelectItemInfoByBrandNo(string brandNo, string supNo, string query, string branchNo, string transNo, DataGrantEntity dataGrant, PagingBase paging, bool isOutItem)
        {
            ItemSelectWhere where = Where(isOutItem ? "" : supNo, query, branchNo, dataGrant);
            where.BrandNo = brandNo ?? "";
            return _dal.SelectItemList(where, paging);
        }

        /// <summary>
        /// 限定品牌范围选择商品：brandRange 为允许的品牌列表 "('B1','B2')"，另按 treeType（0 类别、1 供应商、2 品牌）树上选中的 nodeNo
        /// </summary>
        public PagingBase SelectItemInfoByBrandNo(string treeType, string nodeNo, string brandRange, string supNo, string query, string branchNo, string transNo, DataGrantEntity dataGrant, PagingBase paging)
        {
            ItemSelectWhere where = Where(supNo, query, branchNo, dataGrant);
            SetTreeNode(where, treeType, nodeNo);
            if (treeType == "2" && !string.IsNullOrEmpty(nodeNo))
            {
                // 品牌树选中的品牌须在允许的品牌中
                where.BrandNo = InRange(nodeNo, brandRange) ? nodeNo : "('')";
            }
            else
            {
                where.BrandNo = brandRange ?? "";
            }
            return _dal.SelectItemList(where, paging);
        }

        /// <summary>
        /// 专柜选择商品（不按数据权限、单据供应商限定）：按类别
        /// </summary>
        public PagingBase SelectItemInfoforCounterItem(string clsNo, string query, string branchNo, PagingBase paging)
        {
            ItemSelectWhere where = Where("", query, branchNo, null);
            where.ClsNo = clsNo ?? "";
            return _dal.SelectItemList(where, paging);
        }

        /// <summary>
        /// 专柜选择商品（不按数据权限、单据供应商限定）：按供应商
        /// </summary>
        public PagingBase SelectItemInfoforCounterItem1(string supcustNo, string query, string branchNo, PagingBase paging)
        {
            ItemSelectWhere where = Where("", query, branchNo, null);
            where.SupcustNo = supcustNo ?? "";
            return _dal.SelectItemList(where, paging);
        }

        /// <summary>
        /// 专柜选择商品（不按数据权限、单据供应商限定）：按品牌
        /// </summary>
        public PagingBase SelectItemInfoByBrandNo1(string brandNo, string query, string branchNo, PagingBase paging)
        {
            ItemSelectWhere where = Where("", query, branchNo, null);
            where.BrandNo = brandNo ?? "";
            return _dal.SelectItemList(where, paging);
        }

        /// <summary>
        /// 会员营销方案选择商品：nodeNo 为类别、供应商或品牌树上选中的编码（空为全部）
        /// </summary>
        public PagingBase SelectItemInfoforVipMarkPlanInfo(string nodeNo, string query, string branchNo, PagingBase paging)
        {
            ItemSelectWhere where = Where("", query, branchNo, null);
            where.AnyNo = nodeNo ?? "";
            return _dal.SelectItemList(where, paging);
        }

        /// <summary>
        /// 按类别的全部商品（不分页，盘点单选择当前商品）
        /// </summary>
        public DataTable SelectItemInfoByClsNoPX(string clsNo, string supNo, string query, string branchNo, string transNo, DataGrantEntity dataGrant)
        {
            ItemSelectWhere where = Where(supNo, query, branchNo, dataGrant);
            where.ClsNo = clsNo ?? "";
            return _dal.SelectItemAll(where);
        }

        /// <summary>
        /// 按供应商的全部商品（不分页，盘点单选择当前商品）
        /// </summary>
        public DataTable SelectItemInfoBySupplierNoPX(string supcustNo, string supNo, string query, string branchNo, string transNo, DataGrantEntity dataGrant)
        {
            ItemSelectWhere where = Where(supNo, query, branchNo, dataGrant);
            where.SupcustNo = supcustNo ?? "";
            return _dal.SelectItemAll(where);
        }

        /// <summary>
        /// 按品牌的全部商品（不分页，盘点单选择当前商品）
        /// </summary>
        public DataTable SelectItemInfoByBrandNoPX(string brandNo, string supNo, string query, string branchNo, string transNo, DataGrantEntity dataGrant)
        {
            ItemSelectWhere where = Where(supNo, query, branchNo, dataGrant);
            where.BrandNo = brandNo ?? "";
            return _dal.SelectItemAll(where);
        }

        /// <summary>
        /// 操作员数据权限内的全部商品（item_no 等，库存为 branchNo 的库存）
        /// </summary>
        public DataTable GetAllGoodsItemNo(string branchNo, DataGrantEntity dataGrant)
        {
            return _dal.SelectItemAll(Where("", "", branchNo, dataGrant));
        }

        /// <summary>
        /// 商品的条码：item_barcode、color_code、color_name、size_code、size_name、stock_qty（机构 branchNo 的条码库存）
        /// </summary>
        public DataTable GetItemBarcodeData(string itemNo, string branchNo)
        {
            return _dal.GetItemBarcodeData(itemNo, branchNo);
        }

        /// <summary>
        /// 商品的条码，stock_qty 为各机构合计
        /// </summary>
        public DataTable GetItemBarcodeData(string itemNo)
        {
            return _dal.GetItemBarcodeData(itemNo, "");
        }

        /// <summary>
        /// 商品的颜色尺码（条码）：列同 GetItemBarcodeData
        /// </summary>
        public DataTable GetColorSizeData(string itemNo)
        {
            return _dal.GetItemBarcodeData(itemNo, "");
        }

        /// <summary>
        /// 树上选中的节点：treeType 0 类别、1 供应商、2 品牌
        /// </summary>
        private static void SetTreeNode(ItemSelectWhere where, string treeType, string nodeNo)
        {
            if (treeType == "0")
            {
                where.ClsNo = nodeNo ?? "";
            }
            else if (treeType == "1")
            {
                where.SupcustNo = nodeNo ?? "";
            }
            else if (treeType == "2")
            {
                where.BrandNo = nodeNo ?? "";
            }
        }

        /// <summary>
        /// 编码是否在带括号的列表 "('B1','B2')" 中；没有列表时为不限
        /// </summary>
        private static bool InRange(string code, string range)
        {
            List<string> codes = DALCodeList.Parse(range);
            return codes == null || codes.Contains(code.Trim());
        }

        /// <summary>
        /// 类别 clsNo（含下级）与允许的类别列表 clsRange（各含下级）的交集，写成带括号的类别列表；无交集为 "('')"（无商品）
        /// </summary>
        private static string ClsInRange(string clsNo, string clsRange)
        {
            List<string> codes = DALCodeList.Parse(clsRange);
            string node = clsNo.Trim();
            if (codes == null)
            {
                return node;
            }
            List<string> result = new List<string>();
            foreach (string code in codes)
            {
                if (node.StartsWith(code))
                {
                    result.Add(node);
                }
                else if (code.StartsWith(node))
                {
                    result.Add(code);
                }
            }
            if (result.Count == 0)
            {
                return "('')";
            }
            return "('" + string.Join("','", result.ConvertAll(c => c.Replace("'", "''"))) + "')";
        }

        /// <summary>
        /// 全部商品档案
        /// </summary>
        public DataTable Select()
        {
            return _dal.Select();
        }

        /// <summary>
        /// 款号或条码是否已是商品
        /// </summary>
        public bool ExistsBar(string itemNo)
        {
            return _dal.ExistsBar(itemNo);
        }

        /// <summary>
        /// 品名或自编码是否已有商品使用。flag："1&amp;" 品名（新增），"3&amp;款号" 品名（修改该款号，除它以外），
        /// "2&amp;" 自编码（新增），"4&amp;款号" 自编码（修改该款号，除它以外）
        /// </summary>
        public bool ItemExist(string value, string flag)
        {
            string[] parts = (flag ?? "").Split('&');
            string column = parts[0] == "1" || parts[0] == "3" ? "item_name" : "item_subno";
            return _dal.ItemColumnExists(column, value, parts.Length > 1 ? parts[1] : "");
        }

        /// <summary>
        /// 一个商品：商品档案各列，加主供应商名 sup_name；没有时为空表
        /// </summary>
        public DataTable GetItemInfoByItem(string itemNo)
        {
            return _dal.GetItemInfoByItem(itemNo);
        }

        /// <summary>
        /// 类别 clsNo 及其下级类别中最长的编码长度（末级类别的编码长度）
        /// </summary>
        public int GetClslong(string clsNo)
        {
            return _dal.GetClslong(clsNo);
        }

        /// <summary>
        /// 商品类型（combine_sta），商品不存在时为空串
        /// </summary>
        public string GetItemType(string itemNo)
        {
            return _dal.GetItemType(itemNo);
        }

        /// <summary>
        /// 按自编码规则（系统参数 bi_auto_subno_set）生成下一个编码：
        /// "cls/前缀位数/步长/步长/总位数"（前缀为类别编码左边几位）、"sup/前缀位数/步长/步长/总位数"（供应商编码右边几位）、
        /// "gd/固定前缀/步长/总位数"。field 为 "subno" 时按自编码，否则按款号。没有可用编码或规则不认识时为空串
        /// </summary>
        public string AutoItemNo(string rule, string clsNo, string field, string supNo)
        {
            string[] array = (rule ?? "").Split('/');
            FuncArg prefix = new FuncArg("prefix");
            int step, total;
            if ((array[0] == "cls" || array[0] == "sup") && array.Length >= 5)
            {
                if (array[0] == "cls")
                {
                    prefix.SubLeft(clsNo, SIString.TryInt(array[1]));
                }
                else
                {
                    prefix.SubRight(supNo, SIString.TryInt(array[1]));
                }
                step = SIString.TryInt(array[3]);
                total = SIString.TryInt(array[4]);
            }
            else if (array[0] == "gd" && array.Length >= 4)
            {
                prefix.Value = array[1];
                step = SIString.TryInt(array[2]);
                total = SIString.TryInt(array[3]);
            }
            else
            {
                return "";
            }
            return NextCode(field == "subno" ? "item_subno" : "item_no", prefix.Value, total, step);
        }

        /// <summary>
        /// 按款号规则生成下一个款号：args 中除总长度 total_len、步长 step 外各段的值依次连成前缀，
        /// 其后是顺序号（已有同前缀同长度款号的最大顺序号加步长，含新品申请），补零到总长度
        /// </summary>
        public FuncResult GetItemNo(FuncArgCollection args)
        {
            FuncResult result = new FuncResult();
            string prefix = "";
            foreach (FuncArg arg in args)
            {
                if (arg.Name != "total_len" && arg.Name != "step")
                {
                    prefix += arg.Value;
                }
            }
            int total = SIString.TryInt(args["total_len"].Value);
            if (prefix.Length >= total)
            {
                result.Message = string.Format("款号前缀[{0}]的长度不能大于或等于款号总长度{1}！", prefix, total);
                return result;
            }
            string code = NextCode("item_no", prefix, total, SIString.TryInt(args["step"].Value));
            if (code == "")
            {
                result.Message = string.Format("前缀为[{0}]的款号已用完，请修改款号规则！", prefix);
                return result;
            }
            result.Success = true;
            result.Value = code;
            return result;
        }

        /// <summary>
        /// 前缀 prefix 加顺序号、总长 total 的下一个编码：已有编码（column 列）中最大的顺序号加 step（小于 1 按 1），没有时为 step；
        /// 顺序号超出位数时为空串
        /// </summary>
        private string NextCode(string column, string prefix, int total, int step)
        {
            prefix = prefix ?? "";
            int digits = total - prefix.Length;
            if (digits <= 0)
            {
                return "";
            }
            long max = 0;
            foreach (DataRow row in _dal.SelectCodes(column, prefix, total).Rows)
            {
                long serial;
                if (long.TryParse(row["code"].ToString().Trim().Substring(prefix.Length), out serial) && serial > max)
                {
                    max = serial;
                }
            }
            string next = (max + (step < 1 ? 1 : step)).ToString().PadLeft(digits, '0');
            return next.Length > digits ? "" : prefix + next;
        }

        /// <summary>
        /// 新品申请列表（分页），列见 BDAppitemInfoDAL.SelectAppList
        /// </summary>
        public PagingBase GetItmeInfoAppList(string itemstr, string supno, string clsno, string brandno, string dataGrantType, string clsDataGrant,
            string brandDataGrant, string loginBranchNo, PagingBase pageModel, bool preciseMatch)
        {
            return new BDAppitemInfoDAL().SelectAppList(itemstr, supno, clsno, brandno, dataGrantType, clsDataGrant, brandDataGrant, loginBranchNo, pageModel, preciseMatch, false);
        }

        /// <summary>
        /// 新品申请列表并上没有申请单的商品档案（分页），列见 BDAppitemInfoDAL.SelectAppList
        /// </summary>
        public PagingBase GetItmeInfoAppAddItemInfoList(string itemstr, string supno, string clsno, string brandno, string dataGrantType, string clsDataGrant,
            string brandDataGrant, string loginBranchNo, PagingBase pageModel, bool preciseMatch)
        {
            return new BDAppitemInfoDAL().SelectAppList(itemstr, supno, clsno, brandno, dataGrantType, clsDataGrant, brandDataGrant, loginBranchNo, pageModel, preciseMatch, true);
        }

        /// <summary>
        /// 促销用的商品信息（分店价优先）：item_no、item_name、item_subno、unit_no、item_clsno、price（进价）、sale_price；
        /// 商品不存在为 null
        /// </summary>
        public DataRow GetItemInfoForPromote(string itemNo, string branchNo)
        {
            DataTable dt = _dal.GetItemInfoForPromote(itemNo, branchNo);
            return dt.Rows.Count == 0 ? null : dt.Rows[0];
        }

        /// <summary>
        /// 条码对应的商品（分店价优先）：item_barcode、item_no、item_name、item_subno、color_name、size_name、price、sale_price
        /// </summary>
        public DataTable GetItemBarcodeForPromote(string barcode, string branchNo)
        {
            return _dal.GetItemBarcodeForPromote(barcode, branchNo);
        }

        /// <summary>
        /// 商品是否已停售或淘汰（商品档案的 sale_flag 为 '1' 或 '2'）
        /// </summary>
        public bool GetItemStatusN(string itemNo)
        {
            DataTable dt = _dal.GetItemStatus(itemNo, "");
            return dt.Rows.Count > 0 && IsStopped(dt.Rows[0]["sale_flag"]);
        }

        /// <summary>
        /// 条码所属的商品是否已停售或淘汰
        /// </summary>
        public bool GetItemBarcodeStatusN(string barcode)
        {
            DataTable dt = _dal.GetItemBarcodeStatus(barcode);
            return dt.Rows.Count > 0 && IsStopped(dt.Rows[0]["sale_flag"]);
        }

        /// <summary>
        /// 商品在分店是否已停售或淘汰（分店的 sale_flag 优先，否则商品档案的）
        /// </summary>
        public bool GetItemStatusByBranch(string itemNo, string branchNo)
        {
            DataTable dt = _dal.GetItemStatus(itemNo, branchNo);
            return dt.Rows.Count > 0 && IsStopped(dt.Rows[0]["sale_flag"]);
        }

        /// <summary>
        /// 商品在分店的经营状态：一行 item_no、sale_flag；商品不存在时没有行
        /// </summary>
        public DataTable GetItemStatus(string itemNo, string branchNo)
        {
            return _dal.GetItemStatus(itemNo, branchNo);
        }

        /// <summary>
        /// 款号是否存在
        /// </summary>
        public bool Exists(string itemNo)
        {
            return _dal.GetItemInfoForPromote(itemNo, "").Rows.Count > 0;
        }

        /// <summary>
        /// 称重标志 measure_flag（'1' 为称重商品）；code 为款号或条码，找不到为空串
        /// </summary>
        public string getMeasureFlag(string code)
        {
            List<string> itemNos = _dal.FindItemNos(code);
            if (itemNos.Count == 0)
            {
                return "";
            }
            DataTable dt = _dal.GetItemInfoForPromote(itemNos[0], "");
            return dt.Rows.Count == 0 ? "" : dt.Rows[0]["measure_flag"].ToString().Trim();
        }

        /// <summary>
        /// 款号、自编码或条码对应的款号（多个时取第一个），找不到为空串
        /// </summary>
        public string GetItemNoByKey(string key)
        {
            List<string> itemNos = _dal.FindItemNos(key);
            return itemNos.Count == 0 ? "" : itemNos[0];
        }

        private static bool IsStopped(object saleFlag)
        {
            string flag = saleFlag == null ? "" : saleFlag.ToString().Trim();
            return flag == "1" || flag == "2";
        }
    }
}
