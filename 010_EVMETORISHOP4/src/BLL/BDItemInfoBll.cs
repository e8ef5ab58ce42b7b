using EVMETOR.ISHOP4.DAL;
using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.MODEL;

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
        /// 商品的状态：sale_flag（2 为淘汰）、combine_sta（1 捆绑、A 混售）
        /// </summary>
        public DataTable GetItemStatus(string itemNo)
        {
            return _dal.GetItemStatus(itemNo);
        }

        /// <summary>
        /// 编码是否为已有商品的编码
        /// </summary>
        public bool Exists(string itemNo)
        {
            return _dal.Exists(itemNo);
        }

        /// <summary>
        /// 商品是否管库存（item_stock 为 1）
        /// </summary>
        public bool GetItemStock(string itemNo)
        {
            return _dal.GetItemStock(itemNo);
        }

        /// <summary>
        /// 商品是否不能在后台发生业务：不存在、已淘汰，或为捆绑、混售商品
        /// </summary>
        public bool GetItemStatusN(string itemNo)
        {
            DataTable dt = _dal.GetItemStatus(itemNo);
            if (dt.Rows.Count == 0)
            {
                return true;
            }
            string saleFlag = dt.Rows[0]["sale_flag"].ToString().Trim();
            string combine = dt.Rows[0]["combine_sta"].ToString().Trim();
            return saleFlag == "2" || combine == "1" || combine == "A";
        }

        /// <summary>
        /// 促销用的商品信息：item_no、item_name、sale_price（门店有分店售价时取分店售价）、price（进价）；商品不存在为 null
        /// </summary>
        public DataRow GetItemInfoForPromote(string itemNo, string branchNo)
        {
            DataTable dt = _dal.GetItemInfoForPromote(itemNo, branchNo);
            return dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        /// <summary>
        /// 商品在门店是否已淘汰或停售（商品档案为停售、淘汰，或门店价格上为淘汰）
        /// </summary>
        public bool GetItemStatusByBranch(string itemNo, string branchNo)
        {
            return _dal.GetItemStatusByBranch(itemNo, branchNo);
        }
    }
}
