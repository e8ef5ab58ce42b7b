/*
 * Converts colour-size detail rows between grid layouts and merges duplicates. A standard row
 * holds one item with its barcode quantities in barcode_group, and a horizontal row holds one item
 * colour with its sizes in size_group. A scanned single-barcode row is expanded by querying the
 * item's full barcode map through FSBusAS. Several methods change the DTOs passed in rather than
 * building new ones, so callers should not expect the input to stay as it was.
 */
using EVMETOR.ESHOP5.Application.Bas;
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVMETOR.ESHOP5.WebApi
{
    /// <summary>
    /// 颜色尺码明细在三种网格样式间的转换与合并：标准样式每货号一行（barcode_group），
    /// 横式每货号+颜色一行（size_group），明细样式每条码一行。
    /// </summary>
    public abstract partial class BaseFSBusinessController<TMasterDTO, TDetailDTO, TOrderDTO, TItemDTO, TBarcodeDTO, TMaster, TDetail>
    {
        /// <summary>
        /// 明细行的区分键：货号+条码（标准、横式样式的条码为空，即按货号）
        /// </summary>
        protected virtual string GetDistinctKeyForDetail(TDetailDTO detail)
        {
            // The item number is compared as is and the barcode is upper-cased: item A01 with
            // barcode ab1 keys as A01|AB1. A row with no barcode keys as A01|, so all barcode-less
            // rows of one item merge.
            return detail.item_no + "|" + (detail.item_barcode ?? string.Empty).ToUpper();
        }

        /// <summary>
        /// 合并区分键相同的明细：数量、金额相加，条码、尺码的数量按条码相加
        /// </summary>
        protected virtual List<TDetailDTO> MergeDetailDTO(List<TDetailDTO> details)
        {
            var merged = new List<TDetailDTO>();
            // Groups keep first-appearance order. The first row of each group is updated in place
            // and becomes the merged row, while single rows pass through untouched.
            foreach (var group in details.GroupBy(d => GetDistinctKeyForDetail(d)))
            {
                TDetailDTO first = group.First();
                if (group.Count() > 1)
                {
                    // A total stays null only when every row lacks a value; otherwise nulls count
                    // as 0, so quantities 2, null and 3 give 5.
                    first.real_qty = group.Any(d => d.real_qty.HasValue) ? group.Sum(d => d.real_qty ?? 0) : (decimal?)null;
                    first.sub_amt = group.Any(d => d.sub_amt.HasValue) ? group.Sum(d => d.sub_amt ?? 0) : (decimal?)null;
                    if (group.Any(d => d.barcode_group != null))
                    {
                        // Barcode entries from all rows are regrouped by upper-cased barcode. The
                        // first entry of each group takes the summed qty, so a null qty becomes 0.
                        first.barcode_group = group.Where(d => d.barcode_group != null).SelectMany(d => d.barcode_group)
                            .GroupBy(b => (b.item_barcode ?? string.Empty).ToUpper())
                            .Select(g => { BarcodeDTO b = g.First(); b.qty = g.Sum(x => x.qty ?? 0); return b; }).ToList();
                    }
                    if (group.Any(d => d.size_group != null))
                    {
                        first.size_group = group.Where(d => d.size_group != null).SelectMany(d => d.size_group)
                            .GroupBy(s => (s.item_barcode ?? string.Empty).ToUpper())
                            .Select(g => { SizeDTO s = g.First(); s.qty = g.Sum(x => x.qty ?? 0); return s; }).ToList();
                    }
                }
                merged.Add(first);
            }
            return merged;
        }

        /// <summary>
        /// 按条码（或尺码）数量重算明细的数量；两者都没有时不变
        /// </summary>
        protected virtual void ResumDetailDTO(ref TDetailDTO detail)
        {
            // barcode_group takes precedence over size_group: barcode quantities 2, null and 3 set
            // real_qty to 5 whatever size_group holds. Empty lists leave real_qty unchanged.
            if (detail.barcode_group != null && detail.barcode_group.Count > 0)
            {
                detail.real_qty = detail.barcode_group.Sum(b => b.qty ?? 0);
            }
            else if (detail.size_group != null && detail.size_group.Count > 0)
            {
                detail.real_qty = detail.size_group.Sum(s => s.qty ?? 0);
            }
        }

        /// <summary>
        /// 各明细按颜色压缩的尺码数量：每货号+颜色一项 {item_no, color_id, color_name, sizes:[{size_id, size_name, item_barcode, qty}]}。
        /// type 为调用方的类型标志（目前只传 "0"），不影响结果。
        /// </summary>
        protected virtual List<object> GetDetailOfBarodesQty(List<TDetailDTO> details, string type)
        {
            // Rows without barcode_group are skipped. Grouping is done per row, so the same item
            // and colour on two rows yields two entries.
            return details.Where(d => d.barcode_group != null)
                .SelectMany(d => d.barcode_group.GroupBy(b => b.color_id).Select(g => (object)new
                {
                    item_no = d.item_no,
                    color_id = g.Key,
                    color_name = g.First().color_name,
                    sizes = g.OrderBy(b => b.sort_no).Select(b => new { b.size_id, b.size_name, b.item_barcode, b.qty }).ToList()
                })).ToList();
        }

        /// <summary>
        /// 标准样式明细转横式：每个颜色一行，size_group 为该颜色的尺码数量，金额按数量分摊
        /// </summary>
        protected virtual List<TDetailDTO> DetailDTOsToHorizontalPattern(List<TDetailDTO> details, bool isVoucher = false)
        {
            var result = new List<TDetailDTO>();
            foreach (TDetailDTO detail in details)
            {
                // Rows without barcodes are passed through as the same object.
                if (detail.barcode_group == null || detail.barcode_group.Count == 0)
                {
                    result.Add(detail);
                    continue;
                }
                decimal totalQty = detail.barcode_group.Sum(b => b.qty ?? 0);
                foreach (var color in detail.barcode_group.GroupBy(b => b.color_id))
                {
                    // Each colour row starts from SIConverter.Clone(detail) and then has its
                    // colour, sizes, quantity and amount overwritten. barcode_group is cleared
                    // because the sizes now live in size_group.
                    TDetailDTO row = SIConverter.Clone(detail);
                    row.color_id = color.Key;
                    row.color_name = color.First().color_name;
                    row.size_group = color.OrderBy(b => b.sort_no).Select(b => new SizeDTO
                    {
                        item_barcode = b.item_barcode,
                        size_id = b.size_id,
                        size_name = b.size_name,
                        qty = b.qty,
                        init_qty = b.init_qty,
                        sort_no = b.sort_no
                    }).ToList();
                    row.barcode_group = null;
                    row.real_qty = color.Sum(b => b.qty ?? 0);
                    // Each colour gets the amount times its share of the total quantity, rounded
                    // to 2 places with Math.Round's default to-even rule. For example, 100 over
                    // quantities 1 and 2 gives 33.33 and 66.67. Over three colours of 1 each it
                    // gives 33.33 three times, totalling 99.99, because the shares are not
                    // adjusted. With a total of 0, every row keeps the full amount.
                    row.sub_amt = detail.sub_amt.HasValue && totalQty != 0
                        ? Math.Round(detail.sub_amt.Value * row.real_qty.Value / totalQty, 2) : detail.sub_amt;
                    result.Add(row);
                }
            }
            return result;
        }

        /// <summary>
        /// 明细已是标准样式（每货号一行带 barcode_group），只保证 barcode_group 不为空
        /// </summary>
        protected virtual List<TDetailDTO> DetailDTOsToStandardPattern(List<TDetailDTO> details, bool isVoucher = false)
        {
            // Works in place and returns the same list, so later code can enumerate barcode_group
            // without null checks.
            details.ForEach(d => d.barcode_group = d.barcode_group ?? new List<BarcodeDTO>());
            return details;
        }

        /// <summary>
        /// 扫到的条码行转横式：size_group 为该货号该颜色的全部尺码，扫到的条码数量为 real_qty
        /// </summary>
        protected virtual TDetailDTO ScanItemToHorizontalPattern(TDetailDTO item)
        {
            // Only barcodes of the row's colour are kept. The scanned barcode gets the row's
            // real_qty and every other size gets 0. If the scanned barcode is missing from the
            // map, all sizes are 0 while real_qty keeps its value.
            item.size_group = ItemBarcodes(item).Where(b => b.color_id == item.color_id).Select(b => new SizeDTO
            {
                item_barcode = b.item_barcode,
                size_id = b.size_id,
                size_name = b.size_name,
                qty = IsScanned(item, b) ? item.real_qty : 0,
                init_qty = 0,
                sort_no = b.sort_no ?? 0
            }).ToList();
            // Barcode and size are cleared because the row now stands for a whole colour, so the
            // colour fields are kept.
            item.item_barcode = string.Empty;
            item.size_id = string.Empty;
            item.size_name = string.Empty;
            return item;
        }

        /// <summary>
        /// 扫到的条码行转标准样式：barcode_group 为该货号的全部条码，扫到的条码数量为 real_qty
        /// </summary>
        protected virtual TDetailDTO ScanItemToStandardPattern(TDetailDTO item)
        {
            // Unlike the horizontal version, this keeps every colour's barcodes. Each call makes
            // one query through FSBusAS.
            item.barcode_group = ItemBarcodes(item).Select(b => new BarcodeDTO
            {
                item_barcode = b.item_barcode,
                color_id = b.color_id,
                color_name = b.color_name,
                size_id = b.size_id,
                size_name = b.size_name,
                qty = IsScanned(item, b) ? item.real_qty : 0,
                init_qty = 0,
                sort_no = b.sort_no ?? 0
            }).ToList();
            // Colour is cleared too, because the row now stands for the whole item.
            item.item_barcode = string.Empty;
            item.color_id = string.Empty;
            item.color_name = string.Empty;
            item.size_id = string.Empty;
            item.size_name = string.Empty;
            return item;
        }

        private List<ItemBarcodeMapDTO> ItemBarcodes(TDetailDTO item)
        {
            return FSBusAS.QueryItemBarcodeMap(new List<string> { item.item_no });
        }

        private static bool IsScanned(TDetailDTO item, ItemBarcodeMapDTO barcode)
        {
            // The match is ordinal and ignores case; two null barcodes also count as a match.
            return string.Equals(barcode.item_barcode, item.item_barcode, StringComparison.OrdinalIgnoreCase);
        }
    }
}
