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
            var dir = Path.GetDirectoryName(file);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            if (File.Exists(file))
            {
                File.Delete(file);
            }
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
            int size = pageSize > 0 ? pageSize : data.Rows.Count;
            using (ZipArchive zip = ZipFile.Open(zipFile, ZipArchiveMode.Create))
            {
                int part = 0;
                for (int start = 0; start == 0 || start < data.Rows.Count; start += size)
                {
                    DataTable page = data.Clone();
                    for (int i = start; i < data.Rows.Count && i < start + size; i++)
                    {
                        page.ImportRow(data.Rows[i]);
                    }
                    part++;
                    string partFile = Path.Combine(dir, name + "_" + part + ".xlsx");
                    GenerateExcel(page, partFile);
                    zip.CreateEntryFromFile(partFile, Path.GetFileName(partFile));
                    File.Delete(partFile);
                    if (size <= 0)
                    {
                        break;
                    }
                }
            }
            outFilePath = zipFile;
        }
    }
}
