/*
 * Writes a DataTable to disk as .xlsx through IExcel, either as one file or as several row pages
 * zipped together. Both zip overloads copy row slices into cloned tables that share the schema.
 * Each slice is written with GenerateExcel, added to the archive, then deleted, and the zip path
 * goes back through the ref argument. Passing an int page size picks the first overload; passing
 * an int? picks the second.
 */
using System.Data;
using System.IO;
using System.IO.Compression;

namespace EVMETOR.ESHOP5.Common
{
    /// <summary>
    /// Excel 导出：把 DataTable 写成一个 xlsx 文件（表头取列名），经 EPPlusService 生成
    /// </summary>
    public static class ExcelHelper
    {
        /// <summary>
        /// 生成 xlsx 文件；已存在的同名文件先删除，目录不存在时创建
        /// </summary>
        public static void GenerateExcel(DataTable data, string file)
        {
            // A bare file name has an empty directory part, so no directory is created and the
            // file goes to the current directory.
            var dir = Path.GetDirectoryName(file);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            // The old file is removed first, so the writer never starts from an existing file.
            if (File.Exists(file))
            {
                File.Delete(file);
            }
            // A new writer is made per call. sheetName takes the interface default "Sheet1"
            // because the call goes through IExcel.
            IExcel excel = new EPPlusService();
            excel.GenerateExcelXLSX(data, file);
        }

        /// <summary>
        /// 行数多时的导出：每 pageSize 行写一个 xlsx 文件（文件名后加 _1、_2 …），压缩为与 file 同名的 .zip，
        /// 分页文件写完后删除；outFilePath 为 zip 文件
        /// </summary>
        public static void GenerateExcelXLSXZip(DataTable data, string file, int pageSize, ref string outFilePath)
        {
            string dir = Path.GetDirectoryName(file) ?? "";
            string name = Path.GetFileNameWithoutExtension(file);
            string zipFile = Path.Combine(dir, name + ".zip");
            if (File.Exists(zipFile))
            {
                File.Delete(zipFile);
            }
            // With no page size, every row goes into one page. If the table is also empty, size is
            // 0.
            int size = pageSize > 0 ? pageSize : data.Rows.Count;
            using (ZipArchive zip = ZipFile.Open(zipFile, ZipArchiveMode.Create))
            {
                int part = 0;
                // The start == 0 test forces one pass even for an empty table, so the zip holds at
                // least one workbook. Example: 2500 rows with pageSize 1000 gives name_1 (rows
                // 0–999), name_2 (1000–1999) and name_3 (2000–2499).
                for (int start = 0; start == 0 || start < data.Rows.Count; start += size)
                {
                    // Clone copies the columns but no rows. ImportRow then copies each row's
                    // values into the page.
                    DataTable page = data.Clone();
                    for (int i = start; i < data.Rows.Count && i < start + size; i++)
                    {
                        page.ImportRow(data.Rows[i]);
                    }
                    part++;
                    // Part files are written next to the zip and always get .xlsx, whatever
                    // extension file has.
                    string partFile = Path.Combine(dir, name + "_" + part + ".xlsx");
                    GenerateExcel(page, partFile);
                    zip.CreateEntryFromFile(partFile, Path.GetFileName(partFile));
                    File.Delete(partFile);
                    // Only true when size is 0, where start += size would never advance. In that
                    // case one page is written and the loop ends.
                    if (size <= 0)
                    {
                        break;
                    }
                }
            }
            outFilePath = zipFile;
        }

        /// <summary>
        /// 按拆分行数导出：行数不超过 zipRowCount（为 null 或不大于 0 时不拆分）时生成一个 xlsx 文件 file；
        /// 超过时每 zipRowCount 行生成一个 xlsx（文件名后加 _1、_2…），打包为与 file 同名的 .zip，
        /// returnFilePath 指向该 .zip，分文件随后删除
        /// </summary>
        public static void GenerateExcelXLSXZip(DataTable data, string file, int? zipRowCount, ref string returnFilePath)
        {
            // Falls back to one plain workbook when no split size is given or the table fits in
            // one page. For example, 800 rows with zipRowCount 1000 returns file itself.
            if (zipRowCount == null || zipRowCount.Value <= 0 || data.Rows.Count <= zipRowCount.Value)
            {
                GenerateExcel(data, file);
                returnFilePath = file;
                return;
            }
            // Only the extension changes, so out/report.xlsx becomes out/report.zip.
            string zipFile = Path.ChangeExtension(file, ".zip");
            if (File.Exists(zipFile))
            {
                File.Delete(zipFile);
            }
            string name = Path.GetFileNameWithoutExtension(file);
            using (var zip = System.IO.Compression.ZipFile.Open(zipFile, System.IO.Compression.ZipArchiveMode.Create))
            {
                // An empty table never reaches this loop, so every part holds at least one row.
                // For example, 2500 rows with zipRowCount 1000 gives parts 1 to 3, the last with
                // 500 rows.
                for (int start = 0, part = 1; start < data.Rows.Count; start += zipRowCount.Value, part++)
                {
                    DataTable piece = data.Clone();
                    for (int i = start; i < data.Rows.Count && i < start + zipRowCount.Value; i++)
                    {
                        piece.ImportRow(data.Rows[i]);
                    }
                    // Part files keep the extension of file, so report.xlsx gives report_1.xlsx,
                    // report_2.xlsx and so on.
                    string partFile = Path.Combine(Path.GetDirectoryName(file), name + "_" + part + Path.GetExtension(file));
                    GenerateExcel(piece, partFile);
                    System.IO.Compression.ZipFileExtensions.CreateEntryFromFile(zip, partFile, Path.GetFileName(partFile));
                    File.Delete(partFile);
                }
            }
            returnFilePath = zipFile;
        }
    }
}
