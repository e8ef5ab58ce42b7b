/*
 * Implements the shared operations of business sheets on top of BaseSheetAppService. These are
 * picking items by number, category, brand or supplier; looking up a scanned barcode; saving a
 * sheet with its lines and barcode quantities; exporting item numbers or detail lines; and
 * importing lines from xlsx, csv or txt files. Item rows are built by serialising t_bd_item_info
 * to JSON, merging barcode, color and size fields into it, and converting the result to the target
 * DTO. For this to work, DTO property names must match those column names. Database work runs in
 * EvmetorRepository instances opened in using blocks.
 */
using EVMETOR.ESHOP5.Application.Bas;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Domain.Common.Implement;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using Newtonsoft.Json.Linq;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.IO;
using System.Linq;

namespace EVMETOR.ESHOP5.Application.Core
{
    /// <summary>
    /// 业务单据应用服务的基类：选定商品、扫码、保存单据、导入导出明细。
    /// 单据表头为 TMaster、明细为 TDetail（EvmetorRepository 中的实体），条码数量在 t_im_sheet_barcode_qty。
    /// </summary>
    public abstract class BaseBusinessAppService<TMasterDTO, TDetailDTO, TOrderDTO, TItemDTO, TBarcodeDTO, TMaster, TDetail>
        : BaseSheetAppService<TMasterDTO, TDetailDTO, TOrderDTO, TMaster, TDetail>
        where TMasterDTO : BaseBusinessMasterDTO
        where TDetailDTO : new()
        where TItemDTO : BaseItemDTO
        where TBarcodeDTO : BaseBarcodeQtyDTO, new()
        where TMaster : BaseBusinessMaster, new()
        where TDetail : BaseBusinessDetail
    {
        /// <summary>
        /// 导入/导出商品编码文件的表头
        /// </summary>
        protected const string ItemNoTitle = "商品编码";

        /// <summary>
        /// When null, SaveSheet skips validation. The validator is set once in the constructor.
        /// </summary>
        private readonly IBusinessValidator<TMaster, TDetail> _validator;

        /// <summary>
        /// validator 为空时保存前不做单据校验
        /// </summary>
        protected BaseBusinessAppService(IBusinessValidator<TMaster, TDetail> validator = null)
        {
            _validator = validator;
        }

        /// <summary>
        /// 选定商品：按 type 取商品，id 为条件值——item：逗号分隔的货号；cls：类别编码前缀；
        /// brand：品牌；supcust：主供应商。返回这些商品的条码行（每条码一行，带商品资料），
        /// page、rows 都有值时按货号分页，totalCount 为商品数。
        /// </summary>
        public virtual List<TItemDTO> LoadSelectItems(string type, string id, string branchNo, Dictionary<string, object> param,
            string operId, string curBranchNo, out int totalCount, int? page = null, int? rows = null, string selectPageRowId = null)
        {
            // A null id is treated as empty.
            id = (id ?? string.Empty).Trim();
            using (var rep = new EvmetorRepository())
            {
                IQueryable<t_bd_item_info> items = rep.t_bd_item_info.AsNoTracking();
                // type is matched after trimming and ignoring case. Any other value throws
                // ArgumentException.
                switch ((type ?? string.Empty).Trim().ToLower())
                {
                    case "item":
                        // Example: "A01, A02,,A03" gives A01, A02 and A03, because empty entries
                        // are dropped and each part is trimmed.
                        var itemNos = id.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToList();
                        items = items.Where(i => itemNos.Contains(i.item_no));
                        break;
                    case "cls":
                        // Category codes match by prefix, so "01" selects items in 0101 and 0102.
                        items = items.Where(i => i.item_clsno.StartsWith(id));
                        break;
                    case "brand":
                        items = items.Where(i => i.item_brand == id);
                        break;
                    case "supcust":
                        items = items.Where(i => i.main_supcust == id);
                        break;
                    default:
                        throw new ArgumentException("type类型无效！");
                }
                // Distinct item numbers are sorted so that pages stay stable between calls.
                var selected = items.Select(i => i.item_no).Distinct().OrderBy(n => n);
                totalCount = selected.Count();
                // Paging applies only when both page and rows are given, and a page below 1 counts
                // as 1. Page 3 with 20 rows skips 40 items and takes 20. Because each item yields
                // one row per barcode, the returned list can be longer than rows. totalCount
                // counts items, not rows.
                var pageNos = page.HasValue && rows.HasValue
                    ? selected.Skip((Math.Max(page.Value, 1) - 1) * rows.Value).Take(rows.Value).ToList()
                    : selected.ToList();
                // A null barcode filter returns every barcode of each paged item.
                return LoadItemRows<TItemDTO>(rep, pageNos, null);
            }
        }

        /// <summary>
        /// 扫码：按条码取商品，dto 为该条码的一行明细（real_qty 为 qty）。返回找到的商品数，
        /// 0 时 err 为原因。
        /// </summary>
        public virtual int GetScanDetail(string branchNo, string itemBarcode, decimal? qty, Dictionary<string, object> param,
            string operId, string curBranchNo, out TDetailDTO dto, out string err)
        {
            // Both out values are assigned before any return path.
            dto = default(TDetailDTO);
            err = string.Empty;
            using (var rep = new EvmetorRepository())
            {
                var itemNos = rep.t_bd_item_barcode.AsNoTracking().Where(b => b.item_barcode == itemBarcode)
                    .Select(b => b.item_no).Distinct().ToList();
                // Returns 0 when no barcode row matches, 1 on success, and the item count when
                // several items share the barcode. In the last case dto stays default.
                if (itemNos.Count == 0)
                {
                    err = string.Format("条码[{0}]不存在！", itemBarcode);
                    return 0;
                }
                if (itemNos.Count > 1)
                {
                    err = string.Format("条码[{0}]对应多个商品！", itemBarcode);
                    return itemNos.Count;
                }
                // The rows are limited to the scanned barcode. They come back empty when the item
                // number has no t_bd_item_info record.
                JObject row = LoadItemRows<JObject>(rep, itemNos, itemBarcode).FirstOrDefault();
                if (row == null)
                {
                    err = string.Format("商品[{0}]不存在！", itemNos[0]);
                    return 0;
                }
                // real_qty takes the scanned qty, which may be null.
                row["real_qty"] = qty;
                dto = row.ToObject<TDetailDTO>();
                return 1;
            }
        }

        /// <summary>
        /// 保存单据：新单（sheet_no 为空）取新单号，旧单先校验存在且未审核；明细整单替换，
        /// row_id 依次编号，sheet_amt 为明细 sub_amt 之和，条码数量写入 t_im_sheet_barcode_qty。
        /// insertedDetails/updatedDetails/deletedDetails 供修改前的校验。失败时返回 null，原因在 err。
        /// </summary>
        public virtual TMasterDTO SaveSheet(TMasterDTO masterDTO, List<TDetailDTO> details, List<TDetailDTO> insertedDetails,
            List<TDetailDTO> deletedDetails, List<TDetailDTO> updatedDetails, List<TBarcodeDTO> barcodeDetails,
            string operId, string operName, string branchNo, string branchName, ref string err)
        {
            // The master and lines are converted to entities through JSON with Map.
            TMaster master = Map<TMaster>(masterDTO);
            List<TDetail> lines = ToEntities(details);
            // An empty sheet_no marks a new sheet.
            bool isNew = string.IsNullOrEmpty(master.sheet_no);
            // When the posted header has no branch, the caller's branchNo is used.
            if (string.IsNullOrEmpty(master.branch_no))
            {
                master.branch_no = branchNo;
            }

            using (var rep = new EvmetorRepository())
            {
                if (!isNew)
                {
                    // The stored header is read without tracking, so the context holds no other
                    // instance with this key when master is updated below.
                    TMaster stored = rep.Set<TMaster>().AsNoTracking().FirstOrDefault(m => m.sheet_no == master.sheet_no);
                    if (stored == null)
                    {
                        err = string.Format("单据[{0}]不存在！", master.sheet_no);
                        return null;
                    }
                    // approve_flag "1" marks an approved sheet, which cannot be changed.
                    if (stored.approve_flag == "1")
                    {
                        err = string.Format("单据[{0}]已审核，不能修改！", master.sheet_no);
                        return null;
                    }
                    // Creator, creation date and time_stamp are taken from the stored sheet when
                    // the client did not send them.
                    master.oper_id = master.oper_id ?? stored.oper_id;
                    master.oper_date = master.oper_date ?? stored.oper_date;
                    master.time_stamp = master.time_stamp ?? stored.time_stamp;
                }

                if (_validator != null)
                {
                    // Validation runs before a sheet number is issued and before anything is
                    // written. The inserted, updated and deleted lists are used only for an
                    // update. On failure the validator fills err.
                    bool valid = isNew
                        ? _validator.ValidateBeforeNewSave(master, lines, ref err, new FocusHelper())
                        : _validator.ValidateBeforeUpdateSave(master, lines, ToEntities(insertedDetails),
                            ToEntities(updatedDetails), ToEntities(deletedDetails), ref err, new FocusHelper());
                    if (!valid)
                    {
                        return null;
                    }
                }

                if (isNew)
                {
                    // Only new sheets get a number, from trans_no and branch_no, and only after
                    // validation passes. They also get operId, the current time and approve_flag
                    // "0".
                    master.sheet_no = new SheetNoService().GetSheetNo(master.trans_no, master.branch_no);
                    master.oper_id = operId;
                    master.oper_date = DateTime.Now;
                    master.approve_flag = "0";
                }
                // Null sub_amt counts as 0. For example, lines of 10.5, null and 4 give 14.5.
                master.sheet_amt = lines.Sum(l => l.sub_amt ?? 0);
                // Lines are renumbered from 1 in list order. flow_id is reset to 0 and sheet_no is
                // set on every line, which also covers a new sheet's fresh number.
                for (int i = 0; i < lines.Count; i++)
                {
                    lines[i].flow_id = 0;
                    lines[i].row_id = i + 1;
                    lines[i].sheet_no = master.sheet_no;
                }

                if (isNew)
                {
                    rep.Add(master);
                }
                else
                {
                    // An update replaces the sheet as a whole. Every stored line and barcode
                    // quantity of the sheet is removed, then the posted ones are added. These
                    // reads are tracked, unlike the lookups above.
                    rep.Update(master);
                    rep.Remove(rep.Set<TDetail>().Where(d => d.sheet_no == master.sheet_no).ToList());
                    rep.Remove(rep.t_im_sheet_barcode_qty.Where(b => b.sheet_no == master.sheet_no).ToList());
                }
                rep.Add(lines);
                // Barcode rows with a null or zero qty are skipped. line_no is the row_id of the
                // first line with the same item_no, or 0 if there is none. With lines A, B, A, a
                // barcode of A gets line_no 1.
                rep.Add((barcodeDetails ?? new List<TBarcodeDTO>()).Where(b => (b.qty ?? 0) != 0).Select(b =>
                    new t_im_sheet_barcode_qty
                    {
                        trans_no = master.trans_no,
                        sheet_no = master.sheet_no,
                        line_no = (int)(lines.FirstOrDefault(l => l.item_no == b.item_no)?.row_id ?? 0),
                        item_no = b.item_no,
                        item_barcode = b.item_barcode,
                        qty = b.qty
                    }).ToList());
                // All adds, updates and removes are sent in this one Save call; nothing is written
                // before it.
                rep.Save();
            }
            // The returned header carries the sheet number, sheet_amt and defaults set above.
            return Map<TMasterDTO>(master);
        }

        /// <summary>
        /// 导出单据的商品编码（一列“商品编码”，去重）到 ExportFiles 下的 xlsx，可再由商品编码导入读回。
        /// 成功时 filePath 为下载地址、fileName 为文件名；失败时 fileName 为原因。
        /// </summary>
        public virtual bool DealExportItemNoData(string sheetNo, ref string filePath, ref string fileName)
        {
            try
            {
                List<string> itemNos;
                using (var rep = new EvmetorRepository())
                {
                    // Distinct runs after ToList, in memory, so the row_id order is not lost to a
                    // database DISTINCT. Each item number appears once, at its first line.
                    itemNos = rep.Set<TDetail>().AsNoTracking().Where(d => d.sheet_no == sheetNo)
                        .OrderBy(d => d.row_id).Select(d => d.item_no).ToList().Distinct().ToList();
                }
                // When the sheet has no lines, the method returns false with the reason in
                // fileName.
                if (itemNos.Count == 0)
                {
                    fileName = "没有查询到任何数据";
                    return false;
                }
                var table = new DataTable();
                // The single column is titled ItemNoTitle, so GetImportNo recognises that row as a
                // header when the file is imported again.
                table.Columns.Add(ItemNoTitle);
                itemNos.ForEach(n => table.Rows.Add(n));
                // A sheet S1 gives a file named S1_item_ followed by a timestamp and .xlsx.
                return WriteExportFile(table, sheetNo + "_item", ref filePath, ref fileName);
            }
            catch (Exception ex)
            {
                // Any exception becomes false with its message in fileName; filePath is left as it
                // was.
                fileName = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 把单据明细（标准样式：每明细行一行，列 item_no、item_name、real_qty、sub_amt）填入 table。
        /// 失败时返回 false，fileName 为原因。
        /// </summary>
        public virtual bool Convert2ItemDetailExportDataTable(string sheetNo, DataTable table, out string fileName)
        {
            // fileName stays empty on success and carries the error on failure.
            fileName = string.Empty;
            try
            {
                using (var rep = new EvmetorRepository())
                {
                    // The left join keeps lines whose item is missing from t_bd_item_info, with a
                    // null item_name. Lines follow row_id order.
                    var rows = (from d in rep.Set<TDetail>().AsNoTracking()
                                join i in rep.t_bd_item_info.AsNoTracking() on d.item_no equals i.item_no into items
                                from i in items.DefaultIfEmpty()
                                where d.sheet_no == sheetNo
                                orderby d.row_id
                                select new { d.item_no, i.item_name, d.real_qty, d.sub_amt }).ToList();
                    // The columns are added to the caller's table, which must not already have
                    // them. Otherwise Add throws and the method returns false.
                    table.Columns.Add("item_no", typeof(string));
                    table.Columns.Add("item_name", typeof(string));
                    table.Columns.Add("real_qty", typeof(decimal));
                    table.Columns.Add("sub_amt", typeof(decimal));
                    // Null quantities are written as DBNull.Value in the decimal columns.
                    rows.ForEach(r => table.Rows.Add(r.item_no, r.item_name, (object)r.real_qty ?? DBNull.Value, (object)r.sub_amt ?? DBNull.Value));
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
        /// 商品编码导入：读文件（xlsx、csv、txt）每行第一格为货号，首行为“商品编码”表头时 isFlag 为 true；
        /// 有效的货号生成数量为零的明细，重复的列入 errRepeat，不存在的列入 err；count 为文件行数（含表头）。
        /// </summary>
        public virtual List<TDetailDTO> GetImportNo(string fileServerPath, string extension, string branchNo,
            Dictionary<string, object> param, string operId, string curBranchNo, out int count, out string err,
            string rootPath, out bool isFlag, out string errRepeat)
        {
            // A relative path is combined with rootPath.
            List<string[]> rows = ReadImportFile(ResolvePath(fileServerPath, rootPath), extension);
            // count is taken after blank rows are dropped and includes the header row.
            count = rows.Count;
            // The first row counts as a header only when its first cell is exactly ItemNoTitle or
            // item_no.
            isFlag = rows.Count > 0 && rows[0].Length > 0 && (rows[0][0] == ItemNoTitle || rows[0][0] == "item_no");
            // Only the first cell of each row is used, as item_no, and real_qty starts at 0. Other
            // cells are ignored.
            var fields = rows.Skip(isFlag ? 1 : 0)
                .Select(r => new JObject { ["item_no"] = r.Length > 0 ? r[0] : string.Empty, ["real_qty"] = 0m }).ToList();
            List<string> invalid;
            var details = BuildImportDetails(fields, out invalid, out errRepeat);
            // Example: rows A01, X99 and A01, where X99 does not exist, give one detail for A01,
            // err naming X99, and errRepeat naming A01. A row with other content but an empty
            // first cell adds an empty entry to err.
            err = invalid.Count == 0 ? string.Empty : "无效的商品编码：" + string.Join(",", invalid);
            return details;
        }

        /// <summary>
        /// 按列对应导入明细：columnMaps 把文件列（hasColumnHeader 时为表头文字，否则为列序号）对应到明细字段，
        /// 必须有 item_no。无效行（货号不存在或值不能转换）列入 lstInvalidData，重复货号列入 errRepeat。
        /// </summary>
        public virtual List<TDetailDTO> GetImportData(string fileServerPath, bool hasColumnHeader, List<ImportColumnMap> columnMaps,
            string branchNo, Dictionary<string, object> param, string operId, string curBranchNo, out List<string> lstInvalidData,
            out string errRepeat, string rootPath, out string err)
        {
            string path = ResolvePath(fileServerPath, rootPath);
            // The file type comes from the path's extension, not from a parameter.
            List<string[]> rows = ReadImportFile(path, Path.GetExtension(path));
            // header stays empty when the file has no header row.
            string[] header = hasColumnHeader && rows.Count > 0 ? rows[0] : new string[0];
            var indexes = (columnMaps ?? new List<ImportColumnMap>()).Select(m => new
            {
                m.field,
                index = hasColumnHeader ? Array.FindIndex(header, h => h == (m.column ?? "").Trim()) : SIConverter.TryInt(m.column, -1)
            }).Where(m => m.index >= 0 && !string.IsNullOrEmpty(m.field)).ToList();
            // The check runs after unusable mappings are dropped. This exception is not caught
            // here.
            if (!indexes.Any(m => m.field == "item_no"))
            {
                throw new ArgumentException("导入的列中没有商品编码（item_no）！");
            }

            var fields = rows.Skip(hasColumnHeader ? 1 : 0).Select(r =>
            {
                var row = new JObject();
                // Cells past the end of a short row map to null. Values stay strings until
                // BuildImportDetails converts them.
                indexes.ForEach(m => row[m.field] = m.index < r.Length ? r[m.index] : null);
                return row;
            }).ToList();
            var details = BuildImportDetails(fields, out lstInvalidData, out errRepeat);
            // err repeats the invalid rows in one message, while lstInvalidData holds them one by
            // one.
            err = lstInvalidData.Count == 0 ? string.Empty : "无效的记录：" + string.Join(",", lstInvalidData);
            return details;
        }

        /// <summary>
        /// 引用单据 voucherNo 的明细（如先保存的验货单），作为本单的新明细（清空 flow_id、sheet_no）
        /// </summary>
        public virtual List<TDetailDTO> ImportVoucherOrderDetails(string voucherNo, int? page, int? rows, out int totalCount)
        {
            // A null branch means the referenced sheet may belong to any branch.
            return ImportVoucherOrderDetails(voucherNo, null, page, rows, out totalCount);
        }

        /// <summary>
        /// 同上，branchNo 不为空时引用单据必须属于该机构
        /// </summary>
        public virtual List<TDetailDTO> ImportVoucherOrderDetails(string voucherNo, string branchNo, int? page, int? rows, out int totalCount)
        {
            using (var rep = new EvmetorRepository())
            {
                // The branch test is part of the query, so a null branchNo matches every branch.
                bool exists = rep.Set<TMaster>().AsNoTracking()
                    .Any(m => m.sheet_no == voucherNo && (branchNo == null || m.branch_no == branchNo));
                if (!exists)
                {
                    throw new Exception(string.Format("单据[{0}]不存在！", voucherNo));
                }
            }
            // Each line is passed through JSON with flow_id set to 0 and sheet_no set to null, so
            // that SaveSheet on the new sheet stores it as a new line under its own number.
            return GetDetails(null, voucherNo, branchNo, page, rows, null, true, out totalCount).Select(d =>
            {
                JObject row = JObject.FromObject(d);
                row["flow_id"] = 0;
                row["sheet_no"] = null;
                return row.ToObject<TDetailDTO>();
            }).ToList();
        }

        /// <summary>
        /// 明细导出的文件名：单号_时间.xlsx
        /// </summary>
        public virtual string GenerateItemDetailsExportFileName(string sheetNo)
        {
            // The timestamp goes down to milliseconds, for example S1_ followed by 17 digits and
            // .xlsx.
            return string.Format("{0}_{1:yyyyMMddHHmmssfff}.xlsx", sheetNo, DateTime.Now);
        }

        /// <summary>
        /// 商品的条码行（t_bd_item_barcode 连颜色、尺码），按货号、颜色、尺码顺序
        /// </summary>
        protected static List<ItemBarcodeMapDTO> QueryItemBarcodes(EvmetorRepository rep, List<string> itemNos)
        {
            // Left joins keep barcodes without a color or size record; their names and sort_no are
            // null. Rows are ordered by item, color, size sort order and size id.
            return (from b in rep.t_bd_item_barcode.AsNoTracking()
                    join c in rep.t_bd_color_code.AsNoTracking() on b.color_id equals c.color_id into cs
                    from c in cs.DefaultIfEmpty()
                    join s in rep.t_bd_size_code.AsNoTracking() on b.size_id equals s.size_id into ss
                    from s in ss.DefaultIfEmpty()
                    where itemNos.Contains(b.item_no)
                    orderby b.item_no, b.color_id, s.sort_no, b.size_id
                    select new ItemBarcodeMapDTO
                    {
                        item_no = b.item_no,
                        item_barcode = b.item_barcode,
                        color_id = b.color_id,
                        color_name = c.color_name,
                        size_id = b.size_id,
                        size_name = s.size_name,
                        sort_no = s.sort_no
                    }).ToList();
        }

        /// <summary>
        /// 商品资料加条码的行：每个条码一行（只取 onlyBarcode 时只取该条码），没有条码的商品一行
        /// </summary>
        protected static List<T> LoadItemRows<T>(EvmetorRepository rep, List<string> itemNos, string onlyBarcode)
        {
            // Item records are looked up by item_no in one query.
            var infos = rep.t_bd_item_info.AsNoTracking().Where(i => itemNos.Contains(i.item_no)).ToList()
                .ToDictionary(i => i.item_no);
            // The barcode filter ignores case, and a null filter keeps every barcode.
            var barcodes = QueryItemBarcodes(rep, itemNos)
                .Where(b => onlyBarcode == null || string.Equals(b.item_barcode, onlyBarcode, StringComparison.OrdinalIgnoreCase))
                .ToLookup(b => b.item_no);
            var result = new List<T>();
            // Output follows the order of itemNos and skips numbers with no item record.
            foreach (string itemNo in itemNos.Where(infos.ContainsKey))
            {
                JObject item = JObject.FromObject(infos[itemNo]);
                // An item with no barcode, or none passing the filter, gives one row of item data
                // alone.
                if (!barcodes[itemNo].Any())
                {
                    result.Add(item.ToObject<T>());
                    continue;
                }
                foreach (ItemBarcodeMapDTO barcode in barcodes[itemNo])
                {
                    // Each barcode starts from its own copy of the item data. Merge lets barcode
                    // fields replace item fields of the same name, but by Json.NET's default a
                    // null barcode value leaves the item value in place.
                    JObject row = (JObject)item.DeepClone();
                    row.Merge(JObject.FromObject(barcode));
                    result.Add(row.ToObject<T>());
                }
            }
            return result;
        }

        /// <summary>
        /// 把 table 写成 ExportFiles 下的 xlsx（名为 前缀_时间.xlsx）；filePath 为下载地址，fileName 为文件名
        /// </summary>
        protected bool WriteExportFile(DataTable table, string prefix, ref string filePath, ref string fileName)
        {
            // The name has the form prefix_ followed by a timestamp to the millisecond and .xlsx.
            // Errors from writing propagate to the caller.
            string name = string.Format("{0}_{1:yyyyMMddHHmmssfff}.xlsx", prefix, DateTime.Now);
            ExcelHelper.GenerateExcel(table, Path.Combine(GenerateExportDir(), name));
            // filePath is the download path relative to the site root, for example ExportFiles/
            // followed by the name.
            filePath = ExportDirName + "/" + name;
            fileName = name;
            return true;
        }

        /// <summary>
        /// 读导入文件的各行（去掉空行）：xlsx 读第一个工作表，csv/txt 按逗号或制表符分列
        /// </summary>
        protected static List<string[]> ReadImportFile(string path, string extension)
        {
            // The extension may be given with or without a dot and in any case.
            string ext = (extension ?? string.Empty).Trim().TrimStart('.').ToLower();
            var rows = new List<string[]>();
            if (ext == "xlsx")
            {
                using (var package = new ExcelPackage(new FileInfo(path)))
                {
                    ExcelWorksheet ws = package.Workbook.Worksheets.FirstOrDefault();
                    // A workbook without sheets, or a first sheet with no used cells, gives no
                    // rows.
                    if (ws == null || ws.Dimension == null)
                    {
                        return rows;
                    }
                    // Rows run over the used range, but columns always start at 1. That way index
                    // 0 is column A even when the used range starts further right.
                    for (int r = ws.Dimension.Start.Row; r <= ws.Dimension.End.Row; r++)
                    {
                        var cells = new List<string>();
                        for (int c = 1; c <= ws.Dimension.End.Column; c++)
                        {
                            cells.Add(SIConverter.TryStr(ws.Cells[r, c].Value).Trim());
                        }
                        rows.Add(cells.ToArray());
                    }
                }
            }
            else if (ext == "csv" || ext == "txt")
            {
                // Lines are split on every comma and every tab, and each cell is trimmed.
                rows.AddRange(File.ReadAllLines(path).Select(l => l.Split(',', '\t').Select(c => c.Trim()).ToArray()));
            }
            else
            {
                throw new NotSupportedException("不支持的导入文件类型：" + extension);
            }
            // Rows whose cells are all empty are dropped, for xlsx and text files alike. Row order
            // is kept.
            return rows.Where(r => r.Any(c => c.Length > 0)).ToList();
        }

        private static string ResolvePath(string fileServerPath, string rootPath)
        {
            // Rooted paths, and any path when rootPath is empty, are used as given.
            return Path.IsPathRooted(fileServerPath) || string.IsNullOrEmpty(rootPath)
                ? fileServerPath : Path.Combine(rootPath, fileServerPath);
        }

        private static List<TDetail> ToEntities(List<TDetailDTO> details)
        {
            // A null list gives an empty list.
            return (details ?? new List<TDetailDTO>()).Select(d => Map<TDetail>(d)).ToList();
        }

        /// <summary>
        /// 导入的各行（字段名到值）生成明细：货号须存在，重复的货号只取第一行；
        /// invalid 为无效行的货号（或原因），errRepeat 为重复货号的说明
        /// </summary>
        private List<TDetailDTO> BuildImportDetails(List<JObject> fields, out List<string> invalid, out string errRepeat)
        {
            invalid = new List<string>();
            var details = new List<TDetailDTO>();
            // Duplicates are found ignoring case, so a01 and A01 count as the same item.
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var repeated = new List<string>();
            // All distinct non-blank numbers are looked up in one query.
            var itemNos = fields.Select(f => SIConverter.TryStr(f["item_no"]).Trim()).Where(n => n.Length > 0).Distinct().ToList();
            Dictionary<string, t_bd_item_info> infos;
            using (var rep = new EvmetorRepository())
            {
                infos = rep.t_bd_item_info.AsNoTracking().Where(i => itemNos.Contains(i.item_no)).ToList()
                    .ToDictionary(i => i.item_no, StringComparer.OrdinalIgnoreCase);
            }
            foreach (JObject f in fields)
            {
                string itemNo = SIConverter.TryStr(f["item_no"]).Trim();
                t_bd_item_info info;
                // The existence check comes before the duplicate check, so an unknown number is
                // listed as invalid every time it appears.
                if (!infos.TryGetValue(itemNo, out info))
                {
                    invalid.Add(itemNo);
                    continue;
                }
                // Only the first row of an item is kept; later rows are recorded as repeated.
                if (!seen.Add(itemNo))
                {
                    repeated.Add(itemNo);
                    continue;
                }
                JObject row = JObject.FromObject(info);
                // item_no takes the stored spelling, so a01 becomes A01. Merge then lets file
                // values replace item fields of the same name, such as real_qty.
                f["item_no"] = info.item_no;
                row.Merge(f);
                try
                {
                    // A value that cannot be converted makes the row invalid with the error text.
                    // Its number is already in seen, so later rows of that item count as repeated.
                    details.Add(row.ToObject<TDetailDTO>());
                }
                catch (Exception ex) when (ex is FormatException || ex is Newtonsoft.Json.JsonException)
                {
                    invalid.Add(itemNo + "(" + ex.Message + ")");
                }
            }
            // Each repeated number is listed once. The text starts with a comma and is empty when
            // nothing repeats.
            errRepeat = repeated.Count == 0 ? string.Empty : "，重复的商品编码：" + string.Join(",", repeated.Distinct());
            return details;
        }
    }
}
