/*
 * Builds a nested table in each data cell at row creation. Only the text box is data-bound; the
 * label and button are left for the page to fill and script in RowDataBound. Control IDs come from
 * the DataField with a txt, lbl or btn prefix, so page code can find them in the cell.
 */
using System.Web.UI.WebControls;

namespace EVMETOR.WebControl
{
    /// <summary>
    /// 只读的选择列：每个数据单元格是一行两格的表格，第一格为只读文本框（列值，由选择窗口回填）与名称标签，第二格为选择按钮
    /// （界面在 RowDataBound 中给按钮加打开选择窗口的脚本）。文本框的值随回发提交
    /// </summary>
    public class EditClickReadonlyCellField : BoundFieldEx
    {
        public override void InitializeCell(DataControlFieldCell cell, DataControlCellType cellType, DataControlRowState rowState, int rowIndex)
        {
            if (cellType != DataControlCellType.DataCell)
            {
                base.InitializeCell(cell, cellType, rowState, rowIndex);
                return;
            }
            // Dots in the DataField become underscores because dots are not valid in control IDs.
            string id = (DataField ?? "").Replace(".", "_");
            TextBox box = new TextBox();
            box.ID = "txt" + id;
            // Set as an HTML attribute rather than TextBox.ReadOnly, so the browser blocks typing
            // while values written by the selection script still load from the post; a ReadOnly
            // text box would ignore them.
            box.Attributes["readonly"] = "readonly";
            Label label = new Label();
            label.ID = "lbl" + id;
            TableCell textCell = new TableCell();
            textCell.Controls.Add(box);
            textCell.Controls.Add(label);
            Button button = new Button();
            button.ID = "btn" + id;
            button.Text = "…";
            // Renders as a plain type=button input, so clicking it does not act as a form submit
            // button.
            button.UseSubmitBehavior = false;
            TableCell buttonCell = new TableCell();
            buttonCell.Controls.Add(button);
            TableRow row = new TableRow();
            row.Cells.Add(textCell);
            row.Cells.Add(buttonCell);
            Table table = new Table();
            table.Rows.Add(row);
            cell.Controls.Add(table);
            box.DataBinding += (sender, e) =>
            {
                GridViewRow gridRow = (GridViewRow)box.NamingContainer;
                object value = System.Web.UI.DataBinder.GetPropertyValue(gridRow.DataItem, DataField);
                // Empty values leave the box blank; others are formatted through
                // BoundFieldEx.FormatDataValue without HTML encoding.
                box.Text = value == null || value == System.DBNull.Value || value.ToString() == "" ? "" : FormatDataValue(value, false);
            };
        }

        protected override DataControlField CreateField()
        {
            return new EditClickReadonlyCellField();
        }
    }
}
