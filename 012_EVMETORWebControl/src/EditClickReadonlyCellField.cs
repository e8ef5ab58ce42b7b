using System.Web.UI;
using System.Web.UI.WebControls;

namespace EVMETOR.WebControl
{
    /// <summary>
    /// 只读的选择列：数据单元格为一行两格的表，左格显示值，右格为选择按钮（页面在行绑定时给按钮加 onclick 打开选择窗口）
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
            Table table = new Table();
            TableRow row = new TableRow();
            TableCell text = new TableCell();
            TableCell pick = new TableCell();
            Button button = new Button();
            button.Text = "…";
            button.UseSubmitBehavior = false;
            button.OnClientClick = "return false;";
            pick.Controls.Add(button);
            row.Cells.Add(text);
            row.Cells.Add(pick);
            table.Rows.Add(row);
            cell.Controls.Add(table);
            text.DataBinding += (sender, e) =>
            {
                Control container = text.NamingContainer;
                text.Text = FormatDataValue(DataBinder.GetPropertyValue(DataBinder.GetDataItem(container), DataField), HtmlEncode);
            };
        }

        protected override DataControlField CreateField()
        {
            return new EditClickReadonlyCellField();
        }
    }
}
