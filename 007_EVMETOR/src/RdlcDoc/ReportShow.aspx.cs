/*
 * Shows the CommReport in Session["pintQryData"] for printing. Page_Load puts print_title in the
 * heading and the page title, and joins the other parameters and OtherShowInfo into one info line.
 * It then binds gvReport to the table from PrintTable. PrintTable keeps the visible list columns
 * whose data column exists and formats each value. DataFieldName finds the data column that each
 * list column reads.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using EVMETOR.WebControl;
using Microsoft.Reporting.WebForms;

/// <summary>
/// 打印页：显示界面放入 Session["pintQryData"] 的 CommReport（标题、参数、按列表的显示列排列的数据行），由浏览器打印
/// </summary>
public partial class RdlcDoc_ReportShow : BasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        CommReport report = Session["pintQryData"] as CommReport;
        // A missing report or row table shows the message and stops, but an empty table still
        // binds.
        if (report == null || report.dtdata == null)
        {
            lblTitle.Text = "没有打印数据";
            return;
        }
        string info = "";
        foreach (ReportParameter param in report.rptParam ?? new ReportParameter[0])
        {
            // A parameter with no values counts as empty, so it is skipped.
            string value = param.Values.Count > 0 ? param.Values[0] : "";
            if (param.Name == "print_title")
            {
                lblTitle.Text = value;
                Title = value;
            }
            else if (!string.IsNullOrEmpty(value))
            {
                info += (info == "" ? "" : "　") + (param.Name == "inoper_id" ? "制表人：" : "") + value;
            }
        }
        if (!string.IsNullOrEmpty(report.OtherShowInfo))
        {
            info += (info == "" ? "" : "　") + report.OtherShowInfo;
        }
        lblInfo.Text = info;
        gvReport.DataSource = PrintTable(report);
        gvReport.DataBind();
    }

    /// <summary>
    /// 打印表：列为列表的显示列（标题为列名），值按列的格式
    /// </summary>
    private static DataTable PrintTable(CommReport report)
    {
        DataTable table = new DataTable();
        if (report.listDf == null)
        {
            // With no column list, the raw rows are shown unformatted, with their own column
            // names.
            return report.dtdata;
        }
        var fields = new System.Collections.Generic.List<DataControlField>();
        foreach (DataControlField field in report.listDf)
        {
            string name = DataFieldName(field);
            // A second column with the same header text is skipped, because DataTable column names
            // must be unique. Its data is not printed.
            if (field.Visible && name != "" && report.dtdata.Columns.Contains(name) && !table.Columns.Contains(field.HeaderText))
            {
                table.Columns.Add(field.HeaderText);
                fields.Add(field);
            }
        }
        foreach (DataRow row in report.dtdata.Rows)
        {
            DataRow line = table.NewRow();
            // fields and the table's columns were added together, so index i matches in both.
            for (int i = 0; i < fields.Count; i++)
            {
                IDataField df = fields[i] as IDataField;
                object value = row[DataFieldName(fields[i])];
                // Columns that are not IDataField, or whose GlobalFormat is None, are formatted
                // with an empty format string.
                line[i] = df == null || df.GlobalFormat == GlobalFormatType.None ? DataFieldFormat.Format(value, "") : DataFieldFormat.Format(value, df.GlobalFormatString);
            }
            table.Rows.Add(line);
        }
        return table;
    }

    /// <summary>
    /// Returns "" when no data column can be found, and callers then drop the column.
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
