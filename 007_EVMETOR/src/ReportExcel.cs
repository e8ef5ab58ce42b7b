/*
 * Builds an xlsx workbook in memory from header values and a CommReport. Row 0 holds the title,
 * row 1 the info line, row 2 the column headers, and the data starts at row 3. Columns are chosen
 * and values formatted by the same rules as the print page. The one difference is that repeated
 * header texts are kept.
 */
using System.Collections.Generic;
using System.Data;
using System.Web.UI.WebControls;
using EVMETOR.WebControl;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

/// <summary>
/// 列表导出为 Excel（xlsx）：界面把打印数据（CommReport）直接写成工作簿，不经打印页
/// </summary>
public static class ReportExcel
{
    /// <summary>
    /// 工作簿：第一行为标题（print_title），第二行为制表人（inoper_id）与查询时间（searchTime），其后为列表的显示列
    /// （表头为列名）与各行数据，值按列的格式
    /// </summary>
    /// <param name="header">报表参数：inoper_id、print_title、searchTime</param>
    /// <param name="report">打印数据：listDf 列表的列，dtdata 数据行</param>
    public static IWorkbook GenerateExcelData(Dictionary<string, string> header, CommReport report)
    {
        string value;
        IWorkbook workbook = new XSSFWorkbook();
        // The sheet takes its name from print_title, or "Sheet1" when that value is missing or
        // empty.
        ISheet sheet = workbook.CreateSheet(header.TryGetValue("print_title", out value) && !string.IsNullOrEmpty(value) ? value : "Sheet1");
        // value still holds print_title from the line above. It is null when the key is absent,
        // and then an empty cell is written.
        sheet.CreateRow(0).CreateCell(0).SetCellValue(value ?? "");
        string info = header.TryGetValue("inoper_id", out value) && !string.IsNullOrEmpty(value) ? "制表人：" + value : "";
        if (header.TryGetValue("searchTime", out value) && !string.IsNullOrEmpty(value))
        {
            info += (info == "" ? "" : "　") + value;
        }
        sheet.CreateRow(1).CreateCell(0).SetCellValue(info);

        List<DataControlField> fields = new List<DataControlField>();
        IRow head = sheet.CreateRow(2);
        foreach (DataControlField field in report.listDf)
        {
            string name = DataFieldName(field);
            // Header texts may repeat here, since these are plain cells and not DataTable columns.
            if (field.Visible && name != "" && report.dtdata.Columns.Contains(name))
            {
                // fields.Count is the next free column index, so skipped columns leave no gaps.
                head.CreateCell(fields.Count).SetCellValue(field.HeaderText);
                fields.Add(field);
            }
        }
        int rowIndex = 3;
        foreach (DataRow row in report.dtdata.Rows)
        {
            IRow line = sheet.CreateRow(rowIndex++);
            for (int i = 0; i < fields.Count; i++)
            {
                IDataField df = fields[i] as IDataField;
                object cell = row[DataFieldName(fields[i])];
                // Values that are not IDataField, or whose format is None, go through Format with
                // an empty format string.
                line.CreateCell(i).SetCellValue(df == null || df.GlobalFormat == GlobalFormatType.None
                    ? DataFieldFormat.Format(cell, "") : DataFieldFormat.Format(cell, df.GlobalFormatString));
            }
        }
        return workbook;
    }

    /// <summary>
    /// BoundField maps to DataField, HyperLinkField to DataTextField, and any other IDataField to
    /// ColName. Anything else gives "", which drops the column.
    /// </summary>
    private static string DataFieldName(DataControlField field)
    {
        if (field is BoundField)
        {
            return ((BoundField)field).DataField;
        }
        if (field is HyperLinkField)
        {
            return ((HyperLinkField)field).DataTextField;
        }
        IDataField df = field as IDataField;
        return df == null ? "" : df.ColName;
    }
}
