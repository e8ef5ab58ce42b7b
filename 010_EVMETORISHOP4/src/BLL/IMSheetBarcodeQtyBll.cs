/*
 * Reads and replaces the per-barcode quantities of sheet items. BatchSave first deletes each
 * distinct sheet and item pair, then inserts every row. A save therefore replaces the existing
 * quantities for those items rather than merging with them.
 */
using System;
using System.Collections.Generic;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 单据条码数量（颜色尺码数量录入）
    /// </summary>
    public class IMSheetBarcodeQtyBll
    {
        private readonly IMSheetBarcodeQtyDAL _dal = new IMSheetBarcodeQtyDAL();

        /// <summary>
        /// 单据中商品某条码的数量，没有为空串
        /// </summary>
        public string GetQtyBySheetItemBarcode(string sheetNo, string itemNo, string barcode)
        {
            object qty = _dal.GetQty(sheetNo, itemNo, barcode);
            // With no row the result is "". Otherwise the value is converted to decimal and
            // formatted with the current culture, for example 12.5 becomes "12.5".
            return qty == null ? "" : Convert.ToDecimal(qty).ToString();
        }

        /// <summary>
        /// 保存条码数量：列表中各单据商品原有的条码数量先删除，再逐行新增
        /// </summary>
        public void BatchSave(IList<t_im_sheet_barcode_qty> models)
        {
            HashSet<string> cleared = new HashSet<string>();
            foreach (t_im_sheet_barcode_qty model in models)
            {
                // The key joins sheet and item with a newline, so each pair is deleted once even
                // when it spans many rows. All deletes finish before any insert starts, so rows
                // added in the second loop are never removed.
                if (cleared.Add(model.sheet_no + "\n" + model.item_no))
                {
                    _dal.Delete(model.sheet_no, model.item_no);
                }
            }
            foreach (t_im_sheet_barcode_qty model in models)
            {
                _dal.Add(model);
            }
        }

        /// <summary>
        /// 删除单据中商品的全部条码数量
        /// </summary>
        public void BatchDel(string sheetNo, string itemNo)
        {
            _dal.Delete(sheetNo, itemNo);
        }
    }
}
