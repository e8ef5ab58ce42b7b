/*
 * A template column for GridViewEx that keeps the same ViewState-backed column settings as the
 * other extended columns and can also number its rows. The base class first builds the template in
 * each cell. Then, in a data cell of a column flagged RowNumber inside a GridViewEx, a literal
 * with the row's number counted across all pages is appended.
 */
using System.Web.UI.WebControls;

namespace EVMETOR.WebControl
{
    /// <summary>
    /// GridViewEx 的模板列；ColFlag 为 ColumnFlag.RowNumber 时单元格显示行号
    /// </summary>
    public class TemplateFieldEx : TemplateField, IDataField, ISumField
    {
        public string ColName
        {
            get { return (string)ViewState["ColName"] ?? ""; }
            set { ViewState["ColName"] = value; }
        }

        public bool ColVisible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        public GlobalFormatType GlobalFormat
        {
            get { return (GlobalFormatType)(ViewState["GlobalFormat"] ?? GlobalFormatType.None); }
            set { ViewState["GlobalFormat"] = value; }
        }

        public string GlobalFormatString
        {
            get { return (string)ViewState["GlobalFormatString"] ?? DataFieldFormat.MaskOf(GlobalFormat); }
            set { ViewState["GlobalFormatString"] = value; }
        }

        public PriceGrantType PriceGrant
        {
            get { return (PriceGrantType)(ViewState["PriceGrant"] ?? PriceGrantType.None); }
            set { ViewState["PriceGrant"] = value; }
        }

        public bool IsSum
        {
            get { return (bool)(ViewState["IsSum"] ?? false); }
            set { ViewState["IsSum"] = value; }
        }

        public int SumDec
        {
            get { return (int)(ViewState["SumDec"] ?? 2); }
            set { ViewState["SumDec"] = value; }
        }

        decimal? ISumField.SumValue
        {
            get { return (decimal?)ViewState["SumValue"]; }
            set { ViewState["SumValue"] = value; }
        }

        /// <summary>
        /// 列标志（ColumnFlag）
        /// </summary>
        public int ColFlag
        {
            // Stored as an int and compared with (int)ColumnFlag.RowNumber; it is 0 when never
            // set.
            get { return (int)(ViewState["ColFlag"] ?? 0); }
            set { ViewState["ColFlag"] = value; }
        }

        public override void InitializeCell(DataControlFieldCell cell, DataControlCellType cellType, DataControlRowState rowState, int rowIndex)
        {
            base.InitializeCell(cell, cellType, rowState, rowIndex);
            // This is null when the column sits in a grid of another type, and then no number is
            // added.
            GridViewEx grid = Control as GridViewEx;
            if (cellType == DataControlCellType.DataCell && ColFlag == (int)ColumnFlag.RowNumber && grid != null)
            {
                // rowIndex is zero-based within the page. With paging on, CurrentPageIndex 2,
                // PageSize 20 and rowIndex 0 give 2*20+0+1 = 41; with paging off, rowIndex 4 gives
                // 5.
                cell.Controls.Add(new System.Web.UI.LiteralControl(((grid.AllowPaging ? grid.CurrentPageIndex * grid.PageSize : 0) + rowIndex + 1).ToString()));
            }
        }
    }
}
