/*
 * Internal seam for the workbook writer used by ExcelHelper; callers that omit sheetName get
 * "Sheet1".
 */
using System.Data;

namespace EVMETOR.ESHOP5.Common
{
    /// <summary>
    /// Excel 导出
    /// </summary>
    internal interface IExcel
    {
        void GenerateExcelXLSX(DataTable data, string file, string sheetName = "Sheet1");
    }
}
