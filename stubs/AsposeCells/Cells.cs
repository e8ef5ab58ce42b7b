// Stand-in for Aspose.Cells.Cells (Aspose.Cells is a paid library that is not used here): only the member the pages
// call. Writes a DataTable into the cells of one NPOI sheet.
using System;
using System.Data;
using NPOI.SS.UserModel;

namespace Aspose.Cells
{
    public class Cells
    {
        private readonly ISheet _sheet;

        internal Cells(ISheet sheet)
        {
            _sheet = sheet;
        }

        /// <summary>
        /// Writes the table's rows from row firstRow, column firstColumn on (both from 0), with the column names as the
        /// first row when isFieldNameShown. Numbers and true/false stay numbers and booleans, dates become date cells,
        /// everything else text; DBNull leaves the cell empty.
        /// </summary>
        public void ImportDataTable(DataTable dataTable, bool isFieldNameShown, int firstRow, int firstColumn)
        {
            int rowIndex = firstRow;
            if (isFieldNameShown)
            {
                IRow header = Row(rowIndex++);
                for (int j = 0; j < dataTable.Columns.Count; j++)
                {
                    header.CreateCell(firstColumn + j).SetCellValue(dataTable.Columns[j].ColumnName);
                }
            }
            ICellStyle dateStyle = null;
            foreach (DataRow dataRow in dataTable.Rows)
            {
                IRow row = Row(rowIndex++);
                for (int j = 0; j < dataTable.Columns.Count; j++)
                {
                    object value = dataRow[j];
                    if (value == null || value is DBNull)
                    {
                        continue;
                    }
                    ICell cell = row.CreateCell(firstColumn + j);
                    switch (Type.GetTypeCode(value.GetType()))
                    {
                        case TypeCode.Byte:
                        case TypeCode.SByte:
                        case TypeCode.Int16:
                        case TypeCode.UInt16:
                        case TypeCode.Int32:
                        case TypeCode.UInt32:
                        case TypeCode.Int64:
                        case TypeCode.UInt64:
                        case TypeCode.Single:
                        case TypeCode.Double:
                        case TypeCode.Decimal:
                            cell.SetCellValue(Convert.ToDouble(value));
                            break;
                        case TypeCode.Boolean:
                            cell.SetCellValue((bool)value);
                            break;
                        case TypeCode.DateTime:
                            if (dateStyle == null)
                            {
                                IWorkbook book = _sheet.Workbook;
                                dateStyle = book.CreateCellStyle();
                                dateStyle.DataFormat = book.CreateDataFormat().GetFormat("yyyy-mm-dd hh:mm:ss");
                            }
                            cell.SetCellValue((DateTime)value);
                            cell.CellStyle = dateStyle;
                            break;
                        default:
                            cell.SetCellValue(value.ToString());
                            break;
                    }
                }
            }
        }

        private IRow Row(int index)
        {
            return _sheet.GetRow(index) ?? _sheet.CreateRow(index);
        }
    }
}
