/*
 * A read-only picker column. Each data cell holds a one-row table: the first cell has a hidden
 * text box and a label that shows the value, and the second has a button. On DataBinding, both the
 * box and the label get the row's formatted DataField value, while header and other cells are
 * built by BoundFieldEx.
 */
using System.Web.UI.WebControls;

namespace EVMETOR.WebControlNew
{
    /// <summary>
    /// 只读的选择列：单元格为一行两格的表格，第一格是显示值的标签与存放值的隐藏文本框，第二格是按钮（由页面脚本设置点击时打开的选择窗口）
    /// </summary>
    public class EditClickReadonlyCellField : EVMETOR.WebControl.BoundFieldEx
    {
        public override void InitializeCell(DataControlFieldCell cell, DataControlCellType cellType, DataControlRowState rowState, int rowIndex)
        {
            if (cellType != DataControlCellType.DataCell)
            {
                base.InitializeCell(cell, cellType, rowState, rowIndex);
                return;
            }
            Table table = new Table();
            TableRow tableRow = new TableRow();
            TableCell valueCell = new TableCell();
            TableCell buttonCell = new TableCell();
            TextBox box = new TextBox();
            // Example: DataField item.no gives the ID txtitem_no, and a null DataField gives just
            // txt.
            box.ID = "txt" + (DataField ?? "").Replace(".", "_");
            // Hidden only through CSS, so the box is still rendered and its value posted.
            box.Style["display"] = "none";
            Label label = new Label();
            Button button = new Button();
            button.Text = "…";
            // Renders as a plain button rather than a submit button.
            button.UseSubmitBehavior = false;
            valueCell.Controls.Add(box);
            valueCell.Controls.Add(label);
            buttonCell.Controls.Add(button);
            tableRow.Cells.Add(valueCell);
            tableRow.Cells.Add(buttonCell);
            table.Rows.Add(tableRow);
            cell.Controls.Add(table);
            box.DataBinding += (sender, e) =>
            {
                // The table, row and cells are not naming containers, so the box's NamingContainer
                // is the GridViewRow.
                GridViewRow row = (GridViewRow)box.NamingContainer;
                object value = System.Web.UI.DataBinder.GetPropertyValue(row.DataItem, DataField);
                // Null and DBNull show as empty text; other values go through FormatDataValue
                // without HTML encoding.
                box.Text = label.Text = value == null || value == System.DBNull.Value ? "" : FormatDataValue(value, false);
            };
        }

        protected override DataControlField CreateField()
        {
            return new EditClickReadonlyCellField();
        }
    }
}
