/*
 * Builds each data cell when the grid creates rows: a label in read-only mode, otherwise a text
 * box. The text box's DataBinding fills in the formatted value, and its PreRender attaches the
 * grid's CellEdit postback script. GridViewEx.EditCell or GridViewEx.OnLoad then copy the typed
 * value back into DtSource.
 */
using System.Web.UI.WebControls;

namespace EVMETOR.WebControl
{
    /// <summary>
    /// 可编辑列：列表可编辑（GridViewEx.IsEidt）且列非只读时，单元格为文本框，修改后回发并触发 GridViewEx.CellEdit
    /// </summary>
    public class EditCellField : BoundFieldEx
    {
        /// <summary>
        /// 可输入的最大字节数（中文两字节），0 为不限
        /// </summary>
        public int ByteCount
        {
            // Applied only as the text box's MaxLength.
            get { return (int)(ViewState["ByteCount"] ?? 0); }
            set { ViewState["ByteCount"] = value; }
        }

        /// <summary>
        /// 修改后是否回发（否则只在客户端修改）
        /// </summary>
        public bool AutoPostBack
        {
            // Defaults to true; when false, GridViewEx.OnLoad copies the box's text into DtSource
            // on the next postback instead.
            get { return (bool)(ViewState["AutoPostBack"] ?? true); }
            set { ViewState["AutoPostBack"] = value; }
        }

        public override void InitializeCell(DataControlFieldCell cell, DataControlCellType cellType, DataControlRowState rowState, int rowIndex)
        {
            // Control is the owning grid; any other owner takes the read-only path.
            GridViewEx grid = Control as GridViewEx;
            if (cellType != DataControlCellType.DataCell)
            {
                // Header and footer cells keep the base rendering, which leaves the footer free
                // for GridViewEx's totals.
                base.InitializeCell(cell, cellType, rowState, rowIndex);
                return;
            }
            if (ReadOnly || grid == null || !grid.IsEidt)
            {
                // 只读时单元格也放一个控件（界面按 Controls[0] 取单元格），显示与只读列相同的文本
                Label label = new Label();
                cell.Controls.Add(label);
                label.DataBinding += (sender, e) =>
                {
                    GridViewRow row = (GridViewRow)label.NamingContainer;
                    // Text goes through the same FormatDataValue as BoundFieldEx, so GlobalFormat
                    // applies to read-only cells too.
                    label.Text = FormatDataValue(System.Web.UI.DataBinder.GetPropertyValue(row.DataItem, DataField), HtmlEncode);
                };
                return;
            }
            TextBox box = new TextBox();
            // The ID is txt plus the DataField with dots turned into underscores;
            // GridViewEx.OnLoad finds the box by this same ID, so both must change together.
            box.ID = "txt" + (DataField ?? "").Replace(".", "_");
            box.CssClass = "editcell";
            box.Width = Unit.Percentage(100);
            if (ByteCount > 0)
            {
                box.MaxLength = ByteCount;
            }
            cell.Controls.Add(box);
            box.DataBinding += (sender, e) =>
            {
                GridViewRow row = (GridViewRow)box.NamingContainer;
                object value = System.Web.UI.DataBinder.GetPropertyValue(row.DataItem, DataField);
                // Empty values show an empty box. Other values are formatted without HTML
                // encoding, and that formatted text is what posts back, for example 1.50 under
                // mask 0.00.
                box.Text = value == null || value == System.DBNull.Value || value.ToString() == "" ? "" : FormatDataValue(value, false);
            };
            box.PreRender += (sender, e) =>
            {
                GridViewRow row = (GridViewRow)box.NamingContainer;
                if (AutoPostBack && box.Page != null)
                {
                    // Bound at PreRender, when the row's display index and the column's position
                    // are settled. The row index is the displayed row, which GridViewEx maps to
                    // DtSource with DataRowIndex.
                    box.Attributes["onchange"] = grid.CellEditScript(row.RowIndex, grid.Columns.IndexOf(this));
                }
            };
        }

        protected override DataControlField CreateField()
        {
            // Lets field cloning produce an EditCellField rather than a plain BoundFieldEx.
            return new EditCellField();
        }
    }
}
