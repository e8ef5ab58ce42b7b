using System.Data;
using System.IO;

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
    }
}
