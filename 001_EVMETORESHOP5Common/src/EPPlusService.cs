/*
 * Writes tabular data to .xlsx files with EPPlus. The internal service writes one DataTable into
 * one sheet. EPPlusUtil pulls data in chunks through events the caller supplies: SaveToZip asks
 * AppendData for row ranges and spreads them over as many workbooks as MaxSheetSize requires, and
 * SaveFromArray writes LoadArray batches into a single sheet headed by LoadColumns. Both then zip
 * their output. Callers set FileName, TotalCount and the handlers before calling either save
 * method.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using OfficeOpenXml;
using OfficeOpenXml.DataValidation;

namespace EVMETOR.ESHOP5.Common
{
    internal class EPPlusService : IExcel
    {
        /// <summary>
        /// 导出Excel
        /// </summary> 
        public void GenerateExcelXLSX(DataTable data, string file, string sheetName = "Sheet1")
        {
            var info = new FileInfo(file);

            using (var package = new ExcelPackage(info))
            {
                //添加Sheet页
                var ws = package.Workbook.Worksheets.Add(sheetName);
                // Passing true writes the column names as row 1, so the data starts at row 2.
                ws.Cells["A1"].LoadFromDataTable(data, true);

                var column = 0;
                // column is incremented before use so it matches EPPlus's 1-based column numbers:
                // a DateTime in the third DataColumn formats worksheet column 3.
                foreach (DataColumn col in data.Columns)
                {
                    column++;
                    if (col.DataType == typeof(DateTime))
                    {
                        ws.Column(column).Style.Numberformat.Format = "yyyy-MM-dd HH:mm:ss";
                    }
                }
                ws.Cells[ws.Dimension.Address].AutoFitColumns();

                package.Save();
            }
        }
    }
    public class EPPlusUtil
    {
        public string FileName { get; set; }
        /// <summary>
        /// 总行数
        /// </summary>
        public int TotalCount { get; set; }
        /// <summary>
        /// 每次从数据库取出的数据行数
        /// </summary>
        public int Size { get; set; }
        /// <summary>
        /// 最大行数（文件Sheet中的最大行数：Excel2003为65535，Excel2007以上为：1048576）
        /// </summary>
        public int MaxSheetSize { get; set; }
        /// <summary>
        /// Called with (startIndex, endIndex) for each chunk, where endIndex is startIndex plus
        /// Size, capped at TotalCount. The returned table is disposed after its rows are written.
        /// </summary>
        public event Func<int, int, DataTable> AppendData;
        /// <summary>
        /// Receives an empty list to fill with rows and returns whether more batches follow. A
        /// batch that comes back empty ends the export.
        /// </summary>
        public event Func<List<object[]>, bool> LoadArray;
        /// <summary>
        /// Supplies the header names and optional per-column formats; it is read once, when the
        /// first batch is written.
        /// </summary>
        public event Func<List<XlsCol>> LoadColumns;
        public EPPlusUtil()
        {
            Size = 10000;
            MaxSheetSize = 10000;
        }
        /// <summary>
        /// 依次导出数据表中的所有数据（支持导出多个Sheet）
        /// </summary>
        /// <param name="path">文件保存的位置</param>
        /// <returns>返回压缩包的文件名</returns>
        public string SaveToZip(string path)
        {
            // A chunk larger than a sheet's capacity could never fit, so Size is capped at
            // MaxSheetSize.
            if (Size > MaxSheetSize)
            {
                Size = MaxSheetSize;
            }
            var files = new List<string>();
            var startIndex = 0;
            // A TotalCount of 0 or less skips the loop, writes no file and returns an empty
            // string.
            var endIndex = Size > TotalCount ? TotalCount : Size;
            var pageIndex = 1;
            while (startIndex < TotalCount)
            {
                var fileName = Path.Combine(path, string.Format("{0}_{1:yyyyMMdd_HHmmss}_{2:00}.xlsx", FileName, DateTime.Now, pageIndex));
                // Save advances startIndex and endIndex by reference, so each new workbook starts
                // at the first row the previous one did not take.
                Save(fileName, ref startIndex, ref endIndex);
                files.Add(fileName);
                pageIndex++;
            }
            if (files.Count > 0)
            {
                var zip = string.Format("{0}_{1:yyyy-MM-dd_HHmmss}.zip", FileName, DateTime.Now);
                var zipFile = Path.Combine(path, zip);
                FileOper.Compress(files, zipFile);
                // Only the zip's file name is returned, not its full path; the separate .xlsx
                // files stay in the folder.
                return zip;
            }
            return string.Empty;
        }

        /// <summary>
        /// Keeps fetching chunks into one sheet until the rows run out or the next step would pass
        /// MaxSheetSize; sheetSize counts Size per chunk, not the rows actually returned. Example
        /// with Size 10000, MaxSheetSize 30000 and TotalCount 35000: the first workbook takes
        /// 0–10000, 10000–20000 and 20000–30000. It then sees that 30000 + 10000 is over the limit
        /// and that the remaining 5000 would not fit either, so it stops. The second workbook takes
        /// 30000–35000.
        /// </summary>
        private void Save(string fileName, ref int startIndex, ref int endIndex)
        {
            var info = new FileInfo(fileName);
            using (var package = new ExcelPackage(info))
            {
                //添加Sheet页
                var ws = package.Workbook.Worksheets.Add("Sheet1");
                var index = 1;
                var sheetSize = 0;
                while (startIndex < TotalCount)
                {
                    using (var data = AppendData(startIndex, endIndex))
                    {
                        if (data != null && data.Rows.Count > 0)
                        {
                            var cell = string.Format("A{0}", index);
                            // Only the first non-empty chunk writes a header row, so index moves
                            // past it (rows + 1). Later chunks are appended at index without a
                            // header. A null or empty chunk writes nothing but still advances the
                            // range.
                            if (index == 1)
                            {
                                ws.Cells[cell].LoadFromDataTable(data, true);
                                SetColumnsFormat(ws, data);
                                index += data.Rows.Count + 1;
                            }
                            else
                            {
                                ws.Cells[cell].LoadFromDataTable(data, false);
                                index += data.Rows.Count;
                            }
                        }
                    }
                    sheetSize += Size;
                    startIndex = endIndex;
                    endIndex += Size;
                    if (endIndex > TotalCount) endIndex = TotalCount;
                    // When one more full chunk would overflow the sheet, the remainder stays in
                    // this sheet if all of it fits; otherwise the loop stops and the caller starts
                    // a new workbook.
                    if (sheetSize + Size > MaxSheetSize)
                    {
                        var lastSize = TotalCount - startIndex;
                        if (sheetSize + lastSize > MaxSheetSize) break;
                    }
                }
                ws.Cells[ws.Dimension.Address].AutoFitColumns();

                package.Save();
            }
        }

        /// <summary>
        /// Gives every DateTime column a date-time format, mapping DataColumn index c to worksheet
        /// column c + 1.
        /// </summary>
        private void SetColumnsFormat(ExcelWorksheet ws, DataTable data)
        {
            for (var c = 0; c < data.Columns.Count; c++)
            {
                if (data.Columns[c].DataType == typeof(DateTime))
                {
                    ws.Column(c + 1).Style.Numberformat.Format = "yyyy-MM-dd HH:mm:ss";
                }
            }
        }

        /// <summary>
        /// 依次导出数组中的所有数据（不支持多个Sheet）
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public string SaveFromArray(string path)
        {
            var fileName = Path.Combine(path, string.Format("{0}_{1:yyyyMMdd_HHmmss}.xlsx", FileName, DateTime.Now));
            var info = new FileInfo(fileName);
            using (var package = new ExcelPackage(info))
            {
                //添加Sheet页
                var ws = package.Workbook.Worksheets.Add("Sheet1");
                var index = 1;
                var sheetSize = 0;
                var items = new List<object[]>();
                var hasMore = false;
                // items is reused across batches: the handler fills it, it is written, then it is
                // cleared. The loop ends when a batch comes back empty or the handler reports no
                // more.
                do
                {
                    hasMore = LoadArray(items);
                    if (items.Count == 0)
                    {
                        break;
                    }
                    var cell = string.Format("A{0}", index);
                    // On the first batch the header names are inserted as the batch's first row.
                    // Each non-empty XlsCol format is applied to the column at the same position
                    // in the LoadColumns list.
                    if (index == 1)
                    {
                        //读取列名
                        var cols = LoadColumns();
                        items.Insert(0, cols.Select(c => c.ColumnName).ToArray());
                        //插入列的格式
                        for (int c = 0; c < cols.Count; c++)
                        {
                            string format = cols[c].Format;
                            if (!string.IsNullOrEmpty(format))
                            {
                                ws.Column(c + 1).Style.Numberformat.Format = format;
                            }
                        }
                    }
                    if (items.Count > 0)
                    {
                        ws.Cells[cell].LoadFromArrays(items);
                    }
                    // index and sheetSize both count the header row, because it was inserted into
                    // items.
                    index += items.Count;
                    sheetSize += items.Count;
                    items.Clear();
                } while (hasMore);
                // The workbook is saved only when at least one batch had rows.
                if (sheetSize > 0)
                {
                    ws.Cells[ws.Dimension.Address].AutoFitColumns();
                    package.Save();
                }
            }
            {
                // The zip holds just this one workbook path, and only the zip's file name is
                // returned.
                var zip = string.Format("{0}_{1:yyyy-MM-dd_HHmmss}.zip", FileName, DateTime.Now);
                var zipFile = Path.Combine(path, zip);
                FileOper.Compress(new List<string>() { fileName }, zipFile);
                return zip;
            }
        }

        /// <summary>
        /// 列信息（仅用于LoadArray的读取）
        /// </summary>
        public class XlsCol
        {
            /// <summary>
            /// 列名
            /// </summary>
            public string ColumnName { get; set; }
            /// <summary>
            /// 单元格格式（如"yyyy-MM-dd HH:mm:ss"）
            /// </summary>
            public string Format { get; set; }
        }
    }
}
