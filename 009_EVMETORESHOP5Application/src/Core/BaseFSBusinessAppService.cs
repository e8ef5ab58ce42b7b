/*
 * Extends the generic business-document service for items kept by color and size, where one item
 * number has several barcodes and each sheet stores per-barcode quantities in
 * t_im_sheet_barcode_qty. GetDetails takes the base page of detail lines and attaches to each line
 * every barcode of its item, with the quantity this sheet holds for it. The lookup methods build
 * an item's colors, sizes and per-branch barcode stock from the barcode list returned by
 * QueryItemBarcodes. The export methods read the sheet's barcode quantities through
 * LoadBarcodeQtys and LoadBarcodeRows, then either write an xlsx file or fill a caller's DataTable
 * in one of two layouts. Each public method opens and disposes its own EvmetorRepository.
 */
using EVMETOR.ESHOP5.Application.Bas;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;

namespace EVMETOR.ESHOP5.Application.Core
{
    /// <summary>
    /// 颜色尺码（FS）业务单据应用服务的基类：明细带条码数量（barcode_group），
    /// 按货号查条码、颜色、尺码与条码库存，按条码或尺码组导出明细。
    /// </summary>
    public abstract class BaseFSBusinessAppService<TMasterDTO, TDetailDTO, TOrderDTO, TItemDTO, TBarcodeDTO, TMaster, TDetail>
        : BaseBusinessAppService<TMasterDTO, TDetailDTO, TOrderDTO, TItemDTO, TBarcodeDTO, TMaster, TDetail>
        where TMasterDTO : BaseBusinessMasterDTO
        where TDetailDTO : BaseFSBusinessDetailDTO, new()
        where TItemDTO : BaseItemDTO
        where TBarcodeDTO : BaseBarcodeQtyDTO, new()
        where TMaster : BaseBusinessMaster, new()
        where TDetail : BaseBusinessDetail
    {
        /// <summary>
        /// validator may be omitted and is handed straight to the base constructor.
        /// </summary>
        protected BaseFSBusinessAppService(IBusinessValidator<TMaster, TDetail> validator = null) : base(validator)
        {
        }

        /// <summary>
        /// 明细（标准样式），每行的 barcode_group 为该货号的全部条码，qty 取本单的条码数量
        /// </summary>
        public override List<TDetailDTO> GetDetails(Dictionary<string, object> param, string sheetNo, string branchNo,
            int? page, int? rows, string sortField, bool isAsc, out int totalCount)
        {
            // The base call does paging and sorting and sets totalCount, so barcodes are attached
            // only to the lines on this page.
            List<TDetailDTO> details = base.GetDetails(param, sheetNo, branchNo, page, rows, sortField, isAsc, out totalCount);
            var itemNos = details.Select(d => d.item_no).Distinct().ToList();
            using (var rep = new EvmetorRepository())
            {
                // Indexing a lookup with a missing key yields an empty sequence, so a line whose
                // item has no barcodes gets an empty barcode_group instead of an error.
                var barcodes = QueryItemBarcodes(rep, itemNos).ToLookup(b => b.item_no);
                // All quantity rows of the sheet are loaded once and matched in memory below; the
                // filter is by sheet number only.
                var qtys = rep.t_im_sheet_barcode_qty.AsNoTracking().Where(q => q.sheet_no == sheetNo).ToList();
                foreach (TDetailDTO d in details)
                {
                    d.barcode_group = barcodes[d.item_no].Select(b =>
                    {
                        // Rows for the same item and barcode are summed with null qty as 0, e.g. 3
                        // and null give 3; a barcode with no row gives 0, so every barcode of the
                        // item is listed even when the sheet holds none of it.
                        decimal qty = qtys.Where(q => q.item_no == b.item_no && q.item_barcode == b.item_barcode).Sum(q => q.qty ?? 0);
                        return new BarcodeDTO
                        {
                            item_barcode = b.item_barcode,
                            color_id = b.color_id,
                            color_name = b.color_name,
                            size_id = b.size_id,
                            size_name = b.size_name,
                            sort_no = b.sort_no ?? 0,
                            qty = qty,
                            init_qty = qty
                        };
                    }).ToList();
                }
            }
            return details;
        }

        /// <summary>
        /// 录入商品：param["itemNo"] 为货号、子编码或条码，items 为匹配商品的条码行。返回匹配的商品数，
        /// 没有时 err 为原因。
        /// </summary>
        public virtual int GetItems(string branchNo, Dictionary<string, object> param, string operId, string curBranchNo,
            out List<TItemDTO> items, out string err, string selectPageRowId = null)
        {
            err = string.Empty;
            object value;
            // A null param or no itemNo entry gives an empty key; otherwise the value is converted
            // with SIConverter.TryStr and trimmed.
            string key = param != null && param.TryGetValue("itemNo", out value) ? SIConverter.TryStr(value).Trim() : string.Empty;
            using (var rep = new EvmetorRepository())
            {
                // The key is matched exactly against item number or sub-number and against
                // barcodes; Union and Distinct make an item found by several routes count once.
                var itemNos = rep.t_bd_item_info.AsNoTracking().Where(i => i.item_no == key || i.item_subno == key)
                    .Select(i => i.item_no)
                    .Union(rep.t_bd_item_barcode.AsNoTracking().Where(b => b.item_barcode == key).Select(b => b.item_no))
                    .Distinct().ToList();
                // Rows are loaded even when nothing matched, so items is assigned on every path.
                items = LoadItemRows<TItemDTO>(rep, itemNos, null);
                if (itemNos.Count == 0)
                {
                    err = string.Format("商品[{0}]不存在！", key);
                }
                // Returns the count of distinct matching items: 0 with err set, or more than 1
                // when the key matches several items.
                return itemNos.Count;
            }
        }

        /// <summary>
        /// 各货号的条码与颜色、尺码
        /// </summary>
        public virtual List<ItemBarcodeMapDTO> QueryItemBarcodeMap(List<string> itemNos)
        {
            using (var rep = new EvmetorRepository())
            {
                // A null list is replaced by an empty one before the barcode query.
                return QueryItemBarcodes(rep, itemNos ?? new List<string>());
            }
        }

        /// <summary>
        /// 货号条码中的颜色，query 按颜色编码或名称筛选；page、rows 都有值时分页
        /// </summary>
        public virtual List<ColorBarcodeDTO> QueryColorBarcodeWithItemNo(string query, string itemNo, out int totalCount,
            int? page = null, int? rows = null)
        {
            using (var rep = new EvmetorRepository())
            {
                // Grouping by color_id lists each color once however many sizes it has, named
                // after its first barcode; the query filter runs after grouping.
                var colors = QueryItemBarcodes(rep, new List<string> { itemNo })
                    .GroupBy(b => b.color_id).Select(g => new ColorBarcodeDTO { color_id = g.Key, color_name = g.First().color_name })
                    .Where(c => Matches(query, c.color_id, c.color_name)).ToList();
                // totalCount is the filtered count before paging.
                totalCount = colors.Count;
                return PageOf(colors, page, rows);
            }
        }

        /// <summary>
        /// 货号条码中的尺码，query 按尺码编码或名称筛选；page、rows 都有值时分页
        /// </summary>
        public virtual List<SizeBarcodeDTO> QuerySizeBarcodeWithItemNo(string query, string itemNo, out int totalCount,
            int? page = null, int? rows = null)
        {
            using (var rep = new EvmetorRepository())
            {
                // Sizes take the name and sort_no of their first barcode and are ordered by
                // sort_no, so the list follows size order, not barcode order.
                var sizes = QueryItemBarcodes(rep, new List<string> { itemNo })
                    .GroupBy(b => b.size_id)
                    .Select(g => new SizeBarcodeDTO { size_id = g.Key, size_name = g.First().size_name, sort_no = g.First().sort_no })
                    .Where(s => Matches(query, s.size_id, s.size_name)).OrderBy(s => s.sort_no).ToList();
                totalCount = sizes.Count;
                return PageOf(sizes, page, rows);
            }
        }

        /// <summary>
        /// 货号各条码在机构 branchNo 的库存（t_im_barcode_stock，没有记录的为 0）
        /// </summary>
        public virtual List<BarcodeStockInfoDTO> QueryItemBarcodeInfo(string itemNo, string branchNo)
        {
            using (var rep = new EvmetorRepository())
            {
                // Stock rows for one item and branch are grouped in memory by barcode ignoring
                // case, so a barcode differing only in letter case still matches.
                var stocks = rep.t_im_barcode_stock.AsNoTracking().Where(s => s.item_no == itemNo && s.branch_no == branchNo)
                    .ToList().ToLookup(s => s.item_barcode, StringComparer.OrdinalIgnoreCase);
                // A barcode with no stock row reads an empty group and sums to 0; several rows for
                // one barcode are added.
                return QueryItemBarcodes(rep, new List<string> { itemNo }).Select(b => new BarcodeStockInfoDTO
                {
                    item_no = b.item_no,
                    item_barcode = b.item_barcode,
                    color_id = b.color_id,
                    color_name = b.color_name,
                    size_id = b.size_id,
                    size_name = b.size_name,
                    stock_qty = stocks[b.item_barcode].Sum(s => s.stock_qty ?? 0)
                }).ToList();
            }
        }

        /// <summary>
        /// 导出单据的条码数量（列：商品编码、商品条码、数量）到 ExportFiles 下的 xlsx。
        /// 成功时 filePath 为下载地址、fileName 为文件名；失败时 fileName 为原因。
        /// </summary>
        public virtual bool DealExportItemBarcodeData(string sheetNo, ref string filePath, ref string fileName)
        {
            try
            {
                // Rows come ordered by line_no then flow_id, which sets the order of the exported
                // lines.
                List<t_im_sheet_barcode_qty> qtys = LoadBarcodeQtys(sheetNo);
                // An empty sheet returns false with the message in fileName, and no file is
                // written.
                if (qtys.Count == 0)
                {
                    fileName = "没有查询到任何数据";
                    return false;
                }
                var table = new DataTable();
                table.Columns.Add(ItemNoTitle);
                table.Columns.Add("商品条码");
                table.Columns.Add("数量", typeof(decimal));
                qtys.ForEach(q => table.Rows.Add(q.item_no, q.item_barcode, q.qty ?? 0));
                // The table goes to WriteExportFile under the name sheet number plus _barcode, and
                // its result is returned.
                return WriteExportFile(table, sheetNo + "_barcode", ref filePath, ref fileName);
            }
            catch (Exception ex)
            {
                // Any exception becomes false with its message in fileName, so none reaches the
                // caller.
                fileName = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 把单据明细按条码（明细样式，列 item_no、item_name、item_barcode、color_name、size_name、qty）填入 table。
        /// 失败时返回 false，fileName 为原因。
        /// </summary>
        public virtual bool Convert2ItemBarcodeDetailExportDataTable(string sheetNo, DataTable table, out string fileName)
        {
            fileName = string.Empty;
            try
            {
                // Columns are added to the caller's table, so it must not already hold these
                // names; a duplicate name throws and is reported through fileName.
                table.Columns.Add("item_no");
                table.Columns.Add("item_name");
                table.Columns.Add("item_barcode");
                table.Columns.Add("color_name");
                table.Columns.Add("size_name");
                table.Columns.Add("qty", typeof(decimal));
                // One output row per quantity row of the sheet, in line order; repeated barcodes
                // are not merged.
                foreach (var r in LoadBarcodeRows(sheetNo))
                {
                    table.Rows.Add(r.Barcode.item_no, r.ItemName, r.Barcode.item_barcode, r.Barcode.color_name, r.Barcode.size_name, r.Qty);
                }
                return true;
            }
            catch (Exception ex)
            {
                fileName = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 把单据明细按尺码组（横式：每货号+颜色一行，每个尺码一列，末列 real_qty 为合计）填入 table。
        /// 失败时返回 false，fileName 为原因。
        /// </summary>
        public virtual bool Convert2ItemSizeGroupDetailExportDataTable(string sheetNo, DataTable table, out string fileName)
        {
            fileName = string.Empty;
            try
            {
                var rows = LoadBarcodeRows(sheetNo);
                // Size columns are keyed by size_name, else size_id, else empty, and ordered by
                // the smallest sort_no in each group with null as 0; only sizes present on the
                // sheet become columns.
                var sizes = rows.Select(r => r.Barcode).GroupBy(b => b.size_name ?? b.size_id ?? string.Empty)
                    .OrderBy(g => g.Min(b => b.sort_no ?? 0)).Select(g => g.Key).ToList();
                table.Columns.Add("item_no");
                table.Columns.Add("item_name");
                table.Columns.Add("color_name");
                // A new row's size cells start as DBNull, so a size missing for an item and color
                // stays empty rather than 0.
                sizes.ForEach(s => table.Columns.Add(s, typeof(decimal)));
                table.Columns.Add("real_qty", typeof(decimal));
                // One row per item number and color_id; item and color names come from the group's
                // first row.
                foreach (var g in rows.GroupBy(r => new { r.Barcode.item_no, r.Barcode.color_id }))
                {
                    DataRow row = table.NewRow();
                    row["item_no"] = g.Key.item_no;
                    row["item_name"] = g.First().ItemName;
                    row["color_name"] = g.First().Barcode.color_name;
                    foreach (var r in g)
                    {
                        string size = r.Barcode.size_name ?? r.Barcode.size_id ?? string.Empty;
                        // A DBNull cell counts as 0, so two rows of size M with 2 and 3 give 5 in
                        // column M.
                        row[size] = (row[size] is DBNull ? 0 : (decimal)row[size]) + r.Qty;
                    }
                    // real_qty totals all sizes of the group, e.g. S 1 plus M 5 gives 6.
                    row["real_qty"] = g.Sum(r => r.Qty);
                    table.Rows.Add(row);
                }
                return true;
            }
            catch (Exception ex)
            {
                fileName = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns untracked rows of one sheet from a repository opened and disposed here.
        /// </summary>
        private static List<t_im_sheet_barcode_qty> LoadBarcodeQtys(string sheetNo)
        {
            using (var rep = new EvmetorRepository())
            {
                return rep.t_im_sheet_barcode_qty.AsNoTracking().Where(q => q.sheet_no == sheetNo)
                    .OrderBy(q => q.line_no).ThenBy(q => q.flow_id).ToList();
            }
        }

        /// <summary>
        /// One quantity row joined with its barcode's color and size data and the item name, for
        /// the two DataTable exports.
        /// </summary>
        private class BarcodeRow
        {
            public ItemBarcodeMapDTO Barcode { get; set; }
            public string ItemName { get; set; }
            public decimal Qty { get; set; }
        }

        /// <summary>
        /// 单据的条码数量连条码的颜色、尺码与商品名称
        /// </summary>
        private static List<BarcodeRow> LoadBarcodeRows(string sheetNo)
        {
            List<t_im_sheet_barcode_qty> qtys = LoadBarcodeQtys(sheetNo);
            var itemNos = qtys.Select(q => q.item_no).Distinct().ToList();
            using (var rep = new EvmetorRepository())
            {
                // Names are fetched in one query for just the sheet's item numbers; an item
                // without a name row gets a null ItemName below.
                var names = rep.t_bd_item_info.AsNoTracking().Where(i => itemNos.Contains(i.item_no))
                    .Select(i => new { i.item_no, i.item_name }).ToList().ToDictionary(i => i.item_no, i => i.item_name);
                var barcodes = QueryItemBarcodes(rep, itemNos);
                // A quantity row is matched to a barcode by item number and case-insensitive
                // barcode; with no match, a new ItemBarcodeMapDTO holding only those two values
                // keeps the row, leaving color and size null.
                return qtys.Select(q => new BarcodeRow
                {
                    Barcode = barcodes.FirstOrDefault(b => b.item_no == q.item_no
                            && string.Equals(b.item_barcode, q.item_barcode, StringComparison.OrdinalIgnoreCase))
                        ?? new ItemBarcodeMapDTO { item_no = q.item_no, item_barcode = q.item_barcode },
                    ItemName = names.ContainsKey(q.item_no) ? names[q.item_no] : null,
                    Qty = q.qty ?? 0
                }).ToList();
            }
        }

        /// <summary>
        /// A blank query matches everything; otherwise the trimmed query must occur in the id or
        /// name ignoring case, null read as empty, e.g. "ed" matches "Red".
        /// </summary>
        private static bool Matches(string query, string id, string name)
        {
            return string.IsNullOrWhiteSpace(query)
                || (id ?? "").IndexOf(query.Trim(), StringComparison.OrdinalIgnoreCase) >= 0
                || (name ?? "").IndexOf(query.Trim(), StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Pages only when both values are set, page below 1 counting as 1: page 3 with rows 10
        /// skips 20 and takes 10.
        /// </summary>
        private static List<T> PageOf<T>(List<T> list, int? page, int? rows)
        {
            return page.HasValue && rows.HasValue
                ? list.Skip((Math.Max(page.Value, 1) - 1) * rows.Value).Take(rows.Value).ToList()
                : list;
        }
    }
}
