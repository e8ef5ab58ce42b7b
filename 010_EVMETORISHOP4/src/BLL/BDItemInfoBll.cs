/*
 * Business logic for item master data: choosing items for documents, status and stock flags, code
 * generation, and keeping items together with their sub-codes, suppliers and branch prices. Most
 * selection methods build an ItemSelectWhere through Where, fill one dimension (class, supplier,
 * brand or any node) and pass it to SelectItemList with paging, or to SelectItemAll for unpaged
 * tables. Item and sub-code numbers come from NextNo, which asks the DAL for the largest serial
 * under a prefix and adds a step. The item list methods instead build an SQL fragment in ListWhere
 * and GrantWhere, collecting SqlParameters into one shared list. Only Del sets AlterMessage, so
 * read it right after calling Del.
 */
using EVMETOR.ISHOP4.DAL;
using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.MODEL;
using System;
using System.Data.SqlClient;
using System.Linq;
using EVMETOR.Common;
using EVMETOR.ISHOP4.MODEL.Common;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 商品档案
    /// </summary>
    public class BDItemInfoBll
    {
        /// <summary>
        /// A single DAL instance is shared by every method of this object.
        /// </summary>
        private readonly BDItemInfoDAL _dal = new BDItemInfoDAL();

        /// <summary>
        /// 保存商品图片路径（t_bd_item_info.item_picture）
        /// </summary>
        public bool UpdatePhotoInfo(string itemNo, string pictureUrl)
        {
            // Reports true when at least one row was updated with the new picture path.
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
            // Null strings become "", so the DAL never receives null for supplier, query or
            // branch. dataGrant is passed through as given, and the counter and marketing-plan
            // selections pass null for it.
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
            // Delegates to the overload with empty year and season, so neither restricts the
            // selection.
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
            // With isOutItem true, both the document supplier and selBySup are left out, so items
            // of every supplier are returned. Otherwise supNo goes into SupNo and selBySup into
            // SupcustNo, and both apply.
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
            // SetTreeNode copies the selected node into the field for its tree type first. The
            // class field is then always overwritten below.
            SetTreeNode(where, treeType, nodeNo);
            // Only a selection on the class tree needs intersecting with the allowed classes. For
            // the supplier or brand tree, or when no node is selected, the class filter is just
            // the allowed list.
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
            // Same filters as the year/season class selection. ByBarcode makes the DAL return one
            // row per barcode (colour and size) instead of one per item.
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
            // false keeps the document supplier restriction.
            return SelectItemInfoBySupplierNo(supcustNo, supNo, query, branchNo, transNo, dataGrant, paging, false);
        }

        /// <summary>
        /// 按供应商选择商品；isOutItem 为也取单据供应商以外的商品（不按 supNo 限定）
        /// </summary>
        public PagingBase SelectItemInfoBySupplierNo(string supcustNo, string supNo, string query, string branchNo, string transNo, DataGrantEntity dataGrant, PagingBase paging, bool isOutItem)
        {
            // supcustNo always filters. Only the document supplier supNo is dropped when isOutItem
            // is set.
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
            // As in the class variant, the tree node is applied first, and the brand field is then
            // replaced below.
            SetTreeNode(where, treeType, nodeNo);
            // A brand picked on the brand tree is kept only if InRange accepts it. Otherwise
            // "('')", a list holding only the empty code, is used so that no item matches.
            // Example: node B3 with range ('B1','B2') gives ('').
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
            // An empty supplier and a null data grant mean neither the document supplier nor
            // operator permissions restrict these counter selections.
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
            // nodeNo goes into AnyNo rather than into a class, supplier or brand field, because
            // this method is not told which tree the node came from.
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
            // SelectItemAll returns every matching row without paging, so broad filters can give
            // large tables.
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
            // With empty supplier and query, only the data grant and the branch used for stock
            // shape the list.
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
            // An empty branch makes stock_qty the total over all branches.
            return _dal.GetItemBarcodeData(itemNo, "");
        }

        /// <summary>
        /// 商品的颜色尺码（条码）：列同 GetItemBarcodeData
        /// </summary>
        public DataTable GetColorSizeData(string itemNo)
        {
            // This is the same call as the single-argument GetItemBarcodeData, so both return
            // identical tables.
            return _dal.GetItemBarcodeData(itemNo, "");
        }

        /// <summary>
        /// 树上选中的节点：treeType 0 类别、1 供应商、2 品牌
        /// </summary>
        private static void SetTreeNode(ItemSelectWhere where, string treeType, string nodeNo)
        {
            // An unknown tree type leaves the where object unchanged.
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
            // A null result from Parse means no range was given.
            List<string> codes = DALCodeList.Parse(range);
            // With no range, any code passes. Otherwise the trimmed code must equal one entry
            // exactly, so code must not be null.
            return codes == null || codes.Contains(code.Trim());
        }

        /// <summary>
        /// 类别 clsNo（含下级）与允许的类别列表 clsRange（各含下级）的交集，写成带括号的类别列表；无交集为 "('')"（无商品）
        /// </summary>
        private static string ClsInRange(string clsNo, string clsRange)
        {
            List<string> codes = DALCodeList.Parse(clsRange);
            // Prefix logic: a class code covers its subclasses because their codes start with it.
            string node = clsNo.Trim();
            if (codes == null)
            {
                // With no allowed range the node alone is returned, as a bare code and not a
                // bracketed list.
                return node;
            }
            List<string> result = new List<string>();
            // Example: node "0102" with range codes 01, 0305 and 010201. Code 01 covers the node,
            // so 0102 is added. 0305 is unrelated. 010201 lies under the node, so 010201 is added.
            // The result is ('0102','010201').
            foreach (string code in codes)
            {
                // The node lies inside an allowed class, so the node's whole subtree is allowed.
                if (node.StartsWith(code))
                {
                    result.Add(node);
                }
                else if (code.StartsWith(node))
                {
                    // An allowed class lies under the node, so only that narrower allowed subtree
                    // counts.
                    result.Add(code);
                }
            }
            if (result.Count == 0)
            {
                // No overlap gives a list holding only the empty code, which matches no item.
                return "('')";
            }
            // Single quotes inside codes are doubled so each code stays a valid SQL string literal
            // in the bracketed list.
            return "('" + string.Join("','", result.ConvertAll(c => c.Replace("'", "''"))) + "')";
        }

        /// <summary>
        /// 促销用的商品信息（分店价优先）：item_no、item_name、item_subno、unit_no、item_clsno、price（进价）、sale_price；
        /// 商品不存在为 null
        /// </summary>
        public DataRow GetItemInfoForPromote(string itemNo, string branchNo)
        {
            DataTable dt = _dal.GetItemInfoForPromote(itemNo, branchNo);
            // Only the first row is used, and null signals a missing item.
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
            // An empty branch means only the item master's sale_flag is checked.
            DataTable dt = _dal.GetItemStatus(itemNo, "");
            return dt.Rows.Count > 0 && IsStopped(dt.Rows[0]["sale_flag"]);
        }

        /// <summary>
        /// 条码所属的商品是否已停售或淘汰
        /// </summary>
        public bool GetItemBarcodeStatusN(string barcode)
        {
            DataTable dt = _dal.GetItemBarcodeStatus(barcode);
            // An unknown barcode (no row) counts as not stopped.
            return dt.Rows.Count > 0 && IsStopped(dt.Rows[0]["sale_flag"]);
        }

        /// <summary>
        /// 商品在分店是否已停售或淘汰（分店的 sale_flag 优先，否则商品档案的）
        /// </summary>
        public bool GetItemStatusByBranch(string itemNo, string branchNo)
        {
            DataTable dt = _dal.GetItemStatus(itemNo, branchNo);
            // The branch row's flag takes precedence over the master flag inside the DAL query,
            // and this method just tests the first row.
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
        /// 称重标志 measure_flag（'1' 为称重商品）；code 为款号或条码，找不到为空串
        /// </summary>
        public string getMeasureFlag(string code)
        {
            // A code can match several items (style number, own code or barcode). Only the first
            // match is used.
            List<string> itemNos = _dal.FindItemNos(code);
            if (itemNos.Count == 0)
            {
                return "";
            }
            // The promotion query with an empty branch supplies measure_flag from the item master
            // row.
            DataTable dt = _dal.GetItemInfoForPromote(itemNos[0], "");
            return dt.Rows.Count == 0 ? "" : dt.Rows[0]["measure_flag"].ToString().Trim();
        }

        /// <summary>
        /// 款号、自编码或条码对应的款号（多个时取第一个），找不到为空串
        /// </summary>
        public string GetItemNoByKey(string key)
        {
            // Returns "" when nothing matches. GetItemNoByBarcode returns the input instead.
            List<string> itemNos = _dal.FindItemNos(key);
            return itemNos.Count == 0 ? "" : itemNos[0];
        }

        private static bool IsStopped(object saleFlag)
        {
            // null and DBNull both become "" and so count as active. Only "1" and "2" mean stopped
            // or discontinued.
            string flag = saleFlag == null ? "" : saleFlag.ToString().Trim();
            return flag == "1" || flag == "2";
        }

        /// <summary>
        /// 最近一次删除（Del）的结果提示
        /// </summary>
        public string AlterMessage { get; set; }

        /// <summary>
        /// 商品资料界面显示的一个商品（商品档案各列及类别、面料、里料、品牌、主供应商、最后修改人的名称）
        /// </summary>
        public DataTable SelectOrderMessage(string itemNo)
        {
            return _dal.SelectOrderMessage(itemNo);
        }

        /// <summary>
        /// 商品档案的一行（含主供应商名称 sup_name），不存在时为空表
        /// </summary>
        public DataTable GetItemInfoByItem(string itemNo)
        {
            return _dal.GetItemInfoByItem(itemNo);
        }

        /// <summary>
        /// 全部商品（演示版按行数限制新增）
        /// </summary>
        public DataTable Select()
        {
            return _dal.Select();
        }

        /// <summary>
        /// 商品在各机构不为零的库存行（branch_no、item_no、stock_qty）
        /// </summary>
        public List<DataRow> GetGoodsStockByItemNo(string itemNo)
        {
            // The returned list holds the same DataRow objects as the DAL table, just as a List
            // for the caller.
            return _dal.GetGoodsStock(itemNo).Rows.Cast<DataRow>().ToList();
        }

        /// <summary>
        /// 商品在登录机构可见范围内的分店价格（branch_no、branch_name、sale_flag 状态文字及各价格）；
        /// 区域操作员以区域编码与业务类型 "99" 查询
        /// </summary>
        public DataTable GetBranchPrice(string itemNo, string branchNo, string tradeType, string operId)
        {
            // Operator "1001" (after trimming) always gets trade type "0". Every other operator's
            // tradeType is passed unchanged.
            return _dal.GetBranchPrice(itemNo, branchNo, (operId ?? "").Trim() == "1001" ? "0" : tradeType);
        }

        /// <summary>
        /// 按商品设置生成款号：参数表中的编码段（fixed_no 固定前缀、cls_no 类别、sup_no 供应商、year_no 年份、season_no 季节、
        /// age_group 年龄段、price_fea 价格特性、brand_no 品牌、build_date 建档日期）按表中顺序拼成前缀，
        /// 后接流水号补足总长度 total_len；流水号为同前缀同长度的款号中最大流水号加步长 step
        /// </summary>
        public FuncResult GetItemNo(FuncArgCollection args)
        {
            // Names of the argument entries that form the code prefix. Entries with other names,
            // such as total_len and step, are ignored here.
            string[] segments = { "fixed_no", "cls_no", "sup_no", "year_no", "season_no", "age_group", "price_fea", "brand_no", "build_date" };
            int total = args["total_len"].Value.TryInt();
            // The step is at least 1, so a missing or zero step still advances the serial.
            int step = Math.Max(1, args["step"].Value.TryInt());
            // Segments are concatenated in the order they appear in args, not the order of this
            // array. A null value adds nothing.
            string prefix = string.Concat(args.Where(a => segments.Contains(a.Name)).Select(a => a.Value ?? ""));
            // Example: prefix "01A", total 8, step 1 and a largest serial of 41 give "42", padded
            // to five digits: "01A00042".
            string value = NextNo("item_no", prefix, step, total);
            // NextNo returns "" for two reasons. The message tells them apart by re-checking the
            // prefix length against the total.
            if (value == "")
            {
                return new FuncResult
                {
                    Success = false,
                    Message = prefix.Length >= total ? "款号前缀长度不能大于或等于款号总长度，请修改商品设置！" : "款号流水号已用完，请修改商品设置！"
                };
            }
            return new FuncResult { Success = true, Value = value };
        }

        /// <summary>
        /// 编码是否为已有商品的编码
        /// </summary>
        public bool Exists(string itemNo)
        {
            return _dal.Exists(itemNo);
        }

        /// <summary>
        /// 编码是否已用作商品编码或商品条码
        /// </summary>
        public bool ExistsBar(string code)
        {
            return _dal.ExistsBar(code);
        }

        /// <summary>
        /// 商品是否有业务流水（库存流水、销售流水）
        /// </summary>
        public bool CheckBusiness(string itemNo)
        {
            return _dal.CheckBusiness(itemNo);
        }

        /// <summary>
        /// 商品类型 combine_sta
        /// </summary>
        public string GetItemType(string itemNo)
        {
            return _dal.GetItemType(itemNo);
        }

        /// <summary>
        /// 要移除的商品子码：type 为 "0" 或 codeList 为空时为商品的全部子码，否则为 codeList（逗号分隔）中属于该商品的子码
        /// </summary>
        public DataTable GetItemBarCode(string itemNo, string type, string codeList)
        {
            // Type "0" or a blank list passes null, meaning every sub-code. Otherwise the list is
            // split on commas with empty entries dropped, so "A1,,A2" gives A1 and A2. Entries are
            // not trimmed.
            List<string> codes = type == "0" || string.IsNullOrWhiteSpace(codeList)
                ? null : codeList.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            return _dal.GetSubCodes(itemNo, codes);
        }

        /// <summary>
        /// 条码是否有业务（销售流水、单据条码数量）
        /// </summary>
        public bool CheckBusinessForBarCode(string barcode)
        {
            return _dal.CheckBusinessForBarCode(barcode);
        }

        /// <summary>
        /// 商品的批次条码库存（批次商品转标准商品时删除）
        /// </summary>
        public List<t_im_barcode_stock> GetItemBarcodes(t_bd_item_info request)
        {
            // Only request.item_no is read from the model.
            return _dal.GetItemBarcodes(request.item_no);
        }

        /// <summary>
        /// 删除批次条码库存，返回删除的行数
        /// </summary>
        public int DeleteItemBarcode(List<t_im_barcode_stock> items)
        {
            return _dal.DeleteItemBarcode(items);
        }

        /// <summary>
        /// 试用品的库存是否为零（全部机构库存合计为零）
        /// </summary>
        public bool itemTryStockNum(string itemNo)
        {
            // An empty branch sums stock over all branches. Only an exact total of zero returns
            // true.
            return _dal.GetStockQty(itemNo, "") == 0;
        }

        /// <summary>
        /// 类别及其下级类别（编码以它开头）中最长的编码长度；类别是末级时即为它自己的长度
        /// </summary>
        public int GetClslong(string clsNo)
        {
            // Delegates to the class DAL. The longest code among the class and the codes under it
            // tells the caller how deep the class tree goes.
            return new BDItemClsDAL().GetMaxClsLength(clsNo);
        }

        /// <summary>
        /// 按规则生成自编码（type "subno"）或款号：规则 "cls/前缀位数/步长/步长/总长"（前缀取类别编码左边几位）、
        /// "sup/前缀位数/步长/步长/总长"（前缀取供应商编码左边几位）、"gd/固定前缀/步长/总长"；
        /// 流水号用完或前缀不短于总长时为空串
        /// </summary>
        public string AutoItemNo(string rule, string clsNo, string type, string supNo)
        {
            // Split always yields at least one element, so parts[0] can be read even for a null or
            // empty rule.
            string[] parts = (rule ?? "").Split('/');
            string prefix;
            int step, total;
            // Example: rule "cls/4/1/1/10" with class "010203" gives prefix "0102", step from the
            // fourth part (1) and total 10. The result is 0102 followed by a six-digit serial.
            if ((parts[0] == "cls" || parts[0] == "sup") && parts.Length >= 5)
            {
                string source = (parts[0] == "cls" ? clsNo : supNo) ?? "";
                int length = parts[1].TryInt();
                // A source shorter than the requested prefix length is used whole.
                prefix = source.Length > length ? source.Substring(0, length) : source;
                step = parts[3].TryInt();
                total = parts[4].TryInt();
            }
            else if (parts[0] == "gd" && parts.Length >= 4)
            {
                // For "gd" the prefix is the literal second part, and step and total shift one
                // place left.
                prefix = parts[1];
                step = parts[2].TryInt();
                total = parts[3].TryInt();
            }
            else
            {
                // An unknown rule type, or too few parts, gives "" just like an exhausted serial.
                return "";
            }
            // Any type other than "subno" numbers the item_no column. The step is forced to at
            // least 1 as in GetItemNo.
            return NextNo(type == "subno" ? "item_subno" : "item_no", prefix, Math.Max(1, step), total);
        }

        /// <summary>
        /// 名称或自编码是否已被商品使用：flag "1&amp;" 新商品的名称、"3&amp;款号" 别的商品的名称、
        /// "2&amp;" 新商品的自编码、"4&amp;款号" 别的商品的自编码
        /// </summary>
        public bool ItemExist(string value, string flag)
        {
            // Examples: "1&" checks item_name against all items. "3&I001" checks item_name but
            // skips item I001. "2&" checks item_subno against all items. "4&I001" checks
            // item_subno and skips I001. Any other first part is treated like "1".
            string[] parts = (flag ?? "").Split('&');
            string column = parts[0] == "2" || parts[0] == "4" ? "item_subno" : "item_name";
            string except = parts[0] == "3" || parts[0] == "4" ? (parts.Length > 1 ? parts[1] : "") : "";
            return _dal.CountByColumn(column, value, except) > 0;
        }

        /// <summary>
        /// 款号是否与别的商品的自编码相同，或自编码与别的商品的款号相同；type "old"（修改）时不算商品自己
        /// </summary>
        public bool QueryItemInfo(string itemNo, string subNo, string type)
        {
            // For type "old", the item's own number is excluded so that editing an item doesn't
            // match itself.
            return _dal.ExistsCrossNo(itemNo, subNo, type == "old" ? itemNo : "");
        }

        /// <summary>
        /// 商品档案中的主供应商
        /// </summary>
        public string GetItemNoMainSup(string itemNo)
        {
            return _dal.GetMainSup(itemNo);
        }

        /// <summary>
        /// 子码是否都未被别的商品用作编码或条码；否则 result 为提示，返回 false
        /// </summary>
        public bool CheckBarcode(List<string> codes, string itemNo, ref string result)
        {
            // An empty or null list passes without querying.
            if (codes == null || codes.Count == 0)
            {
                return true;
            }
            DataTable dt = _dal.GetUsedBarcodes(codes, itemNo);
            if (dt.Rows.Count > 0)
            {
                // Only the first conflicting row is reported, even if several codes are taken.
                result = string.Format("子码[{0}]已被商品[{1}]使用，请重新输入！", dt.Rows[0]["barcode"].ToString().Trim(), dt.Rows[0]["item_no"].ToString().Trim());
                return false;
            }
            return true;
        }

        /// <summary>
        /// 修改商品档案，并以 dtSup（supcust_no 及各价格）替换商品的供应商（主供应商总在其中）
        /// </summary>
        public bool UpdateAndSup(t_bd_item_info model, string itemNo, DataTable dtSup)
        {
            // The supplier save runs even when the item update touches no rows. The return value
            // reflects only the item update.
            int rows = _dal.Update(model, itemNo);
            new BDSupcustItemDAL().SaveItemSups(itemNo, model.main_supcust, dtSup);
            return rows > 0;
        }

        /// <summary>
        /// 商品的子码（带花色尺码的条码），第一列 item_barcode
        /// </summary>
        public DataTable GetOnlyItemBarcodeData(string itemNo)
        {
            return _dal.GetSubCodes(itemNo, null);
        }

        /// <summary>
        /// 保存子码：删除商品原有的子码（keepInList 中的除外，写法如 "'A1','A2'"），再加入 addList
        /// </summary>
        public void HandleSubCode(string itemNo, string keepInList, List<t_bd_item_barcode> addList)
        {
            // The quoted keep list is parsed into codes. InsertItem passes null here because a new
            // item has no old sub-codes to keep.
            List<string> keep = DALCodeList.Parse(keepInList);
            _dal.SaveSubCodes(itemNo, keep, addList);
        }

        /// <summary>
        /// 删除商品的库存记录（branchNo 为空时为全部机构）
        /// </summary>
        public int ClearStock(string itemNo, string branchNo)
        {
            return _dal.ClearStock(itemNo, branchNo);
        }

        /// <summary>
        /// 新增商品：商品档案、子码、主供应商、各机构的分店价格
        /// </summary>
        public bool InsertItem(t_bd_item_info model, string itemNo)
        {
            // Order: item row first, then its sub-codes, its main supplier (a null supplier table
            // means only the main one), and branch prices built from the same model.
            int rows = _dal.Insert(model);
            _dal.SaveSubCodes(model.item_no, null, model.subcodes);
            new BDSupcustItemDAL().SaveItemSups(model.item_no, model.main_supcust, null);
            _dal.InsertBranchPrice(model);
            // The result reflects only the item row insert, not the later saves.
            return rows > 0;
        }

        /// <summary>
        /// 修改自动转货商品及其成分商品的库存管理方式
        /// </summary>
        public int UpdateStockTypForComb4(string itemNo, string stockType)
        {
            return _dal.UpdateStockType(itemNo, stockType);
        }

        /// <summary>
        /// 删除商品（有业务流水的不删）；结果提示放 AlterMessage，返回删除的行数
        /// </summary>
        public int Del(string itemNo)
        {
            // The business check comes first. Items with stock or sales flows are never deleted
            // and return 0 with the reason in AlterMessage.
            if (_dal.CheckBusiness(itemNo))
            {
                AlterMessage = "商品[" + (itemNo ?? "").Trim() + "]已发生业务，不允许删除！";
                return 0;
            }
            int rows = _dal.Delete(itemNo);
            // 0 rows here means no item had that number, which gets its own message.
            AlterMessage = rows > 0 ? "删除成功！" : "删除失败，商品不存在！";
            return rows;
        }

        /// <summary>
        /// 商品列表：dicParas 的查询项 QureyStr（款号、品名、自编码、助记码含此文字）、SupNo 主供应商、ClsNo 类别（含下级）、
        /// Brand 品牌（preciseMatch 时精确，否则含下级）、Procode 自定义属性（"类型-" 为有该属性，"类型-编码"）、SeasonId、FabricId、
        /// AgeId、PriceFeatureId；类别、品牌的数据权限（逗号分隔，"ALL" 或空为不限）；isSubItem 为 false 时不含淘汰商品
        /// </summary>
        public PagingBase GetItmeInfoList(Dictionary<string, string> dicParas, string dataGrantType, string clsGrant, string brandGrant,
            PagingBase pageModel, bool isSubItem, bool preciseMatch)
        {
            // ListWhere fills the parameters as it builds the fragment. The same list must
            // therefore be created first and handed to SelectItemList with the text.
            List<SqlParameter> parameters = new List<SqlParameter>();
            return _dal.SelectItemList(ListWhere(dicParas, clsGrant, brandGrant, isSubItem, preciseMatch, parameters), parameters, pageModel, false);
        }

        /// <summary>
        /// 商品条码列表（多规格商品导出）：条件同 GetItmeInfoList，每个条码一行
        /// </summary>
        public PagingBase GetItemBarcodeInfoList(Dictionary<string, string> dicParas, string dataGrantType, string clsGrant, string brandGrant,
            PagingBase pageModel, bool isSubItem, bool preciseMatch)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // The final true asks the DAL for one row per barcode instead of one per item.
            return _dal.SelectItemList(ListWhere(dicParas, clsGrant, brandGrant, isSubItem, preciseMatch, parameters), parameters, pageModel, true);
        }

        /// <summary>
        /// 季节（season_id、season_name），编码或名称含 query
        /// </summary>
        public DataTable GetSeason(string query)
        {
            // The feature code tables are named directly. The same DAL lookup serves season,
            // fabric, age group and price feature tables.
            return _dal.SelectFeatureCode("t_bd_season_code", query);
        }

        /// <summary>
        /// 面料（fabric_id、fabric_name），编码或名称含 query
        /// </summary>
        public DataTable GetFabric(string query)
        {
            return _dal.SelectFeatureCode("t_bd_fabric_code", query);
        }

        /// <summary>
        /// 年龄段（age_id、age_name），编码或名称含 query
        /// </summary>
        public DataTable GetAgeGroup(string query)
        {
            return _dal.SelectFeatureCode("t_bd_age_group", query);
        }

        /// <summary>
        /// 价格特性（price_feature_id、price_feature_name），编码或名称含 query
        /// </summary>
        public DataTable GetPriceFeature(string query)
        {
            return _dal.SelectFeatureCode("t_bd_price_feature_code", query);
        }

        /// <summary>
        /// 前缀 prefix 后接流水号、总长 total 的下一个编码（column 为 item_no 或 item_subno）；前缀不短于总长或流水号用完时为空串
        /// </summary>
        private string NextNo(string column, string prefix, int step, int total)
        {
            // The serial gets whatever length the total leaves after the prefix.
            int serialLength = total - prefix.Length;
            if (serialLength <= 0)
            {
                return "";
            }
            // Example: prefix "A", total 5, step 1. A largest serial of 9998 gives "9999", which
            // fits the four digits, so "A9999" is returned. A largest serial of 9999 gives
            // "10000", which is too long, so "" is returned.
            string serial = (_dal.GetMaxSerial(column, prefix, total) + step).ToString();
            return serial.Length > serialLength ? "" : prefix + serial.PadLeft(serialLength, '0');
        }

        /// <summary>
        /// 商品列表的查询条件（" and ..."），参数加入 parameters
        /// </summary>
        private static string ListWhere(Dictionary<string, string> dic, string clsGrant, string brandGrant, bool isSubItem, bool preciseMatch,
            List<SqlParameter> parameters)
        {
            // val returns the trimmed value, or "" for a missing key, a null value or a null
            // dictionary. Every test below is therefore a simple non-empty check.
            Func<string, string> val = key => dic != null && dic.ContainsKey(key) ? (dic[key] ?? "").Trim() : "";
            string where = "";
            if (val("QureyStr") != "")
            {
                where += " and (i.item_no like @query or i.item_name like @query or i.item_subno like @query or i.item_rem like @query)";
                // The single @query parameter serves all four like tests. The value is wrapped in
                // % for contains-matching, and any % or _ typed by the user keeps its like
                // meaning.
                parameters.Add(new SqlParameter("@query", "%" + val("QureyStr") + "%"));
            }
            if (val("SupNo") != "")
            {
                where += " and i.main_supcust = @sup_no";
                parameters.Add(new SqlParameter("@sup_no", val("SupNo")));
            }
            if (val("ClsNo") != "")
            {
                where += " and i.item_clsno like @cls_no";
                // A trailing % makes this a prefix match, so subclasses of the class are included.
                parameters.Add(new SqlParameter("@cls_no", val("ClsNo") + "%"));
            }
            if (val("Brand") != "")
            {
                where += preciseMatch ? " and i.item_brand = @brand" : " and i.item_brand like @brand";
                // With preciseMatch only the exact brand matches. Otherwise the prefix match also
                // takes sub-brands.
                parameters.Add(new SqlParameter("@brand", val("Brand") + (preciseMatch ? "" : "%")));
            }
            if (val("Procode") != "")
            {
                // The split is at the first '-' only, so "S1-A-B" gives type S1 and code "A-B".
                string[] procode = val("Procode").Split(new[] { '-' }, 2);
                string[] types = { "S1", "S2", "S3", "S4", "S5", "S6", "S7", "S8", "S9", "SM", "SF", "SG", "SH", "SN", "SJ" };
                // The type's position maps to the column pro_code1 to pro_code15,
                // case-insensitively: S1 is pro_code1, S9 pro_code9, SM pro_code10 and SJ
                // pro_code15. An unknown type adds no condition.
                int index = Array.IndexOf(types, procode[0].ToUpper());
                if (index >= 0)
                {
                    string column = "i.pro_code" + (index + 1);
                    // A type without a code (such as "S2-" or "S2") only requires the attribute to
                    // be non-empty.
                    if (procode.Length > 1 && procode[1] != "")
                    {
                        where += " and " + column + " = @pro_code";
                        parameters.Add(new SqlParameter("@pro_code", procode[1]));
                    }
                    else
                    {
                        where += " and isnull(" + column + ", '') <> ''";
                    }
                }
            }
            // Each pair maps a dictionary key to a column, and the key also names the parameter.
            // For example SeasonId produces "i.season_no = @SeasonId".
            string[][] codes = { new[] { "SeasonId", "i.season_no" }, new[] { "FabricId", "i.fabric_no" }, new[] { "AgeId", "i.age_id" }, new[] { "PriceFeatureId", "i.price_property" } };
            foreach (string[] code in codes)
            {
                if (val(code[0]) != "")
                {
                    where += " and " + code[1] + " = @" + code[0];
                    parameters.Add(new SqlParameter("@" + code[0], val(code[0])));
                }
            }
            // Discontinued items (sale_flag "2") are left out. A null flag counts as "0" and stays
            // in.
            if (!isSubItem)
            {
                where += " and isnull(i.sale_flag, '0') <> '2'";
            }
            where += GrantWhere("i.item_clsno", "@cls_grant", clsGrant, parameters);
            where += GrantWhere("i.item_brand", "@brand_grant", brandGrant, parameters);
            // The operator's class grants from t_sys_oper_data_grant apply only when both flags
            // are "1". A missing operId key gives an empty parameter value.
            if (val("IsSupermarketMode") == "1" && val("IsProjectRole") == "1")
            {
                where += " and exists (select 1 from t_sys_oper_data_grant g where g.oper_id = @oper_id and g.data_type = '0' and i.item_clsno like g.data_no + '%')";
                parameters.Add(new SqlParameter("@oper_id", val("operId")));
            }
            // Every condition starts with " and ", so the result can be appended to an existing
            // where. It is "" when no filter applies.
            return where;
        }

        /// <summary>
        /// 数据权限条件：列以权限中某个编码开头；权限为 "ALL" 或空时不限
        /// </summary>
        private static string GrantWhere(string column, string name, string grant, List<SqlParameter> parameters)
        {
            // A null result from Parse, for "ALL" or an empty grant, means no restriction.
            List<string> codes = DALCodeList.Parse(grant);
            if (codes == null)
            {
                return "";
            }
            List<string> likes = new List<string>();
            foreach (string code in codes)
            {
                // Parameters are numbered by position, and callers use different base names for
                // class and brand. Both grants can therefore share one parameter list without
                // clashing.
                string p = name + likes.Count;
                likes.Add(column + " like " + p);
                parameters.Add(new SqlParameter(p, code + "%"));
            }
            // Example: a class grant parsed into 01 and 02 gives " and (i.item_clsno like
            // @cls_grant0 or i.item_clsno like @cls_grant1)", with values "01%" and "02%".
            return " and (" + string.Join(" or ", likes) + ")";
        }

        /// <summary>
        /// 新品申请列表（分页），列见 BDAppitemInfoDAL.SelectAppList
        /// </summary>
        public PagingBase GetItmeInfoAppList(string itemstr, string supno, string clsno, string brandno, string dataGrantType, string clsDataGrant,
            string brandDataGrant, string loginBranchNo, PagingBase pageModel, bool preciseMatch)
        {
            // false keeps only new-item applications. The next method passes true to add items
            // without one.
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
        /// 商品的状态：sale_flag（2 为淘汰）、combine_sta（1 捆绑、A 混售）
        /// </summary>
        public DataTable GetItemStatus(string itemNo)
        {
            return _dal.GetItemStatus(itemNo);
        }

        /// <summary>
        /// 商品是否管库存（item_stock 为 1）
        /// </summary>
        public bool GetItemStock(string itemNo)
        {
            return _dal.GetItemStock(itemNo);
        }

        /// <summary>
        /// 一种类型的基础代码（如往来单位类型 CT）：type_no、code_id、code_name
        /// </summary>
        public DataTable GetLeaguerTypeList(string typeNo)
        {
            return new BDBaseCodeDAL().SelectByTypeNoAndCodeId(typeNo, "");
        }

        /// <summary>
        /// 编码在 itemNos 中的商品：item_no、item_name、price（进价）、item_clsno
        /// </summary>
        public DataTable GetItemListByNos(string[] itemNos)
        {
            return _dal.GetItemListByNos(itemNos);
        }

        /// <summary>
        /// 商品在机构是否已淘汰（机构价格的状态，没有时取商品档案的状态，为 "2"）
        /// </summary>
        public bool IsOrNotOutItem(string branchNo, string itemNo)
        {
            DataTable dt = _dal.GetItemStatus(itemNo, branchNo);
            // Only "2" counts here, unlike IsStopped, which also treats "1" as stopped.
            return dt.Rows.Count > 0 && dt.Rows[0]["sale_flag"].ToString().Trim() == "2";
        }

        /// <summary>
        /// 更号：各表中列 column（item_no 款号、item_barcode 子码、supcust_no 往来单位）及存同一编码的别名列为 oldValue 的行改为 newValue，返回改动的行数
        /// </summary>
        public int UpdateRefTableData(string column, string oldValue, string newValue)
        {
            return _dal.UpdateRefTableData(column, oldValue, newValue);
        }

        /// <summary>
        /// 款号、自编码或条码对应的款号（多个时取第一个），找不到时为输入的编码
        /// </summary>
        public string GetItemNoByBarcode(string code)
        {
            List<string> itemNos = _dal.FindItemNos(code);
            // When nothing matches, the trimmed input is returned. It can then be used directly as
            // a style number.
            return itemNos.Count == 0 ? (code ?? "").Trim() : itemNos[0];
        }

        /// <summary>
        /// 款号、自编码或条码对应的商品是否管理库存：只有找到的商品 item_stock 为 "0" 时为 false
        /// </summary>
        public bool GetItemStockByBarcode(string code)
        {
            // An unknown code falls back to itself. When no row is found, the item is treated as
            // stock-managed.
            DataTable dt = _dal.GetStockFlags(GetItemNoByBarcode(code));
            return dt.Rows.Count == 0 || dt.Rows[0]["item_stock"].ToString().Trim() != "0";
        }

        /// <summary>
        /// 款号、自编码或条码对应的商品的经营方式 item_sup_flag 是否为 supFlag（如 C 联营）
        /// </summary>
        public bool GetItemSupFlagByBarCode(string code, string supFlag)
        {
            DataTable dt = _dal.GetStockFlags(GetItemNoByBarcode(code));
            // An unknown item returns false. Both flag and supFlag are trimmed before comparing.
            return dt.Rows.Count > 0 && dt.Rows[0]["item_sup_flag"].ToString().Trim() == (supFlag ?? "").Trim();
        }

        /// <summary>
        /// 商品列表：同 GetItmeInfoList，isBarcode 为 true 时每个条码一行（同 GetItemBarcodeInfoList）
        /// </summary>
        public PagingBase GetItmeInfoList(Dictionary<string, string> dicParas, string dataGrantType, string clsGrant, string brandGrant,
            PagingBase pageModel, bool isSubItem, bool preciseMatch, bool isBarcode)
        {
            // Dispatches to the per-barcode or per-item list. Both share the same ListWhere
            // conditions.
            return isBarcode
                ? GetItemBarcodeInfoList(dicParas, dataGrantType, clsGrant, brandGrant, pageModel, isSubItem, preciseMatch)
                : GetItmeInfoList(dicParas, dataGrantType, clsGrant, brandGrant, pageModel, isSubItem, preciseMatch);
        }

        /// <summary>
        /// 条码列表中的条码及其商品（采购向导手工补货加入商品）：item_no、item_name、item_barcode、color_id、color_name、size_id、size_name、
        /// unit_no、item_size、main_supcusts（主供应商）、main_supcust（供应商名称）、purchase_spec、valid_price（进价）、sale_price
        /// </summary>
        public DataTable SelectItemBarcodes(List<string> barcodes)
        {
            return _dal.SelectItemBarcodes(barcodes);
        }
    }
}
