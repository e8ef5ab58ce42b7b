/*
 * Handles the common checks for entering items on sheets. Through BDItemInfoDAL.FindItemNos it
 * turns a style number, self code or barcode into an item number. It also tests an item against an
 * operator's class and brand data grants, and reads print settings, subcode barcodes and item
 * counts. GetItemDataGrantBranch is the one method that writes the AlterMessage property, and
 * callers read it after a false result. The other methods pass their work to BDItemInfoDAL,
 * SheetManageDAL or BDItemBarcodeDAL.
 */
using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 单据录入的公用校验：商品编码转换、商品数据权限
    /// </summary>
    public class SheetManageBLL
    {
        /// <summary>
        /// Each instance creates this DAL, and the grant check, both code lookups and ItemExist all
        /// use it.
        /// </summary>
        private readonly BDItemInfoDAL _itemDal = new BDItemInfoDAL();

        /// <summary>
        /// 最近一次校验不通过的提示
        /// </summary>
        public string AlterMessage { get; set; }

        /// <summary>
        /// 操作员的商品数据权限是否包含该商品：类别权限 clsDataGrant（允许的类别编码，商品类别以其开头）、
        /// 品牌权限 brandDataGrant（允许的品牌），逗号分隔，"ALL" 或空为不限；不通过时 AlterMessage 为原因
        /// </summary>
        /// <param name="branchNo">单据的门店</param>
        /// <param name="sheetType">单据类型（PS 促销、JF 积分等）</param>
        public bool GetItemDataGrantBranch(string itemNo, string clsDataGrant, string brandDataGrant, string branchNo, string sheetType)
        {
            // Cleared first, so a true result does not leave behind a message from an earlier
            // failed check.
            AlterMessage = string.Empty;
            // Only the first returned row is read. With no rows the check fails straight away with
            // the not-found message and grants are not looked at.
            DataTable dt = _itemDal.GetItemInfoForPromote(itemNo, branchNo);
            if (dt.Rows.Count == 0)
            {
                AlterMessage = "商品[" + itemNo + "]不存在！";
                return false;
            }
            string clsNo = dt.Rows[0]["item_clsno"].ToString().Trim();
            // A null list means there is no class restriction. Otherwise the item's trimmed class
            // must start with one of the granted codes: a grant of "01" admits class "0103" but
            // not class "0201".
            List<string> classes = DALCodeList.Parse(clsDataGrant);
            if (classes != null && !classes.Exists(c => clsNo.StartsWith(c)))
            {
                AlterMessage = "商品[" + itemNo + "]的类别不在您的数据权限范围内！";
                return false;
            }
            string brandNo = dt.Rows[0]["item_brand"].ToString().Trim();
            // Brands must match exactly, unlike the prefix match used for classes. A null list
            // means there is no brand restriction.
            List<string> brands = DALCodeList.Parse(brandDataGrant);
            if (brands != null && !brands.Contains(brandNo))
            {
                AlterMessage = "商品[" + itemNo + "]的品牌不在您的数据权限范围内！";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 款号、自编码或条码对应的款号：找到一个时返回它；找到多个时返回输入并置 barType（需由操作员选择）；找不到为空串
        /// </summary>
        public string GetItemNoByBarEx(string code, ref bool barType)
        {
            List<string> itemNos = _itemDal.FindItemNos(code);
            // barType is set before the empty check, so it is false both when nothing is found and
            // when exactly one item is found.
            barType = itemNos.Count > 1;
            if (itemNos.Count == 0)
            {
                return "";
            }
            // With several matches the trimmed input is returned instead of any item number, and
            // the operator makes the choice. For example, a barcode shared by two styles comes
            // back as the barcode itself with barType true.
            return barType ? (code ?? "").Trim() : itemNos[0];
        }

        /// <summary>
        /// 款号、自编码或条码对应的款号（多个时取第一个），找不到为空串
        /// </summary>
        public string GetItemNoByBar(string code)
        {
            List<string> itemNos = _itemDal.FindItemNos(code);
            // Ambiguity is not reported here: the first item number in the DAL's result order is
            // used.
            return itemNos.Count == 0 ? "" : itemNos[0];
        }

        /// <summary>
        /// This DAL is used only by the print settings lookup.
        /// </summary>
        private readonly SheetManageDAL _dal = new SheetManageDAL();

        /// <summary>
        /// 机构的小票打印设置：print_type（1 热敏，2 打印机风格）、com_no（端口）、cutpaper_order（切纸指令，逗号分隔的字符码）；
        /// 没有设置时为空表
        /// </summary>
        public DataTable GetPosPrintInfo(string branchNo)
        {
            return _dal.GetPosPrintInfo(branchNo);
        }

        /// <summary>
        /// 商品某颜色、尺码的子码，没有为空串
        /// </summary>
        public static string GetItemBarcode(string itemNo, string colorId, string sizeId)
        {
            // Null arguments become empty strings and all three are trimmed before the lookup. A
            // new barcode DAL is created on every call, and a null result is returned as an empty
            // string.
            object barcode = new BDItemBarcodeDAL().GetBarcode((itemNo ?? "").Trim(), (colorId ?? "").Trim(), (sizeId ?? "").Trim());
            return barcode == null ? "" : barcode.ToString().Trim();
        }

        /// <summary>
        /// 款号、自编码、品名或条码中含 value 的商品个数（0 为没有这样的商品）
        /// </summary>
        /// <param name="sheetType">单据类型（不影响结果）</param>
        public int ItemExist(string value, string sheetType)
        {
            return _itemDal.CountLike(value);
        }
    }
}
