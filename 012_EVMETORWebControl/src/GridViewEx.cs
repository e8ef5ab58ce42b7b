/*
 * Keeps the grid's whole DataTable in ViewState and rebinds from it; the page supplies data
 * through the BindData event that DataTableBing raises. Paging, sorting and cell edits all arrive
 * as postbacks to this control and are parsed in RaisePostBackEvent. Page$n and Sort$ update
 * CurrentPageIndex or the sort attributes, then raise the page's handler or call DataTableBing.
 * CellEdit$ goes to EditCell, which writes into DtSource and raises CellEdit. Non-autopostback
 * EditCellFields are copied into DtSource in OnLoad. Footer totals are filled when the footer row
 * binds.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EVMETOR.WebControl
{
    /// <summary>
    /// 取数事件：界面在此查询数据并赋给 DtSource（多经 ColumnsSetting.SetPagingModel），见 DataTableBing
    /// </summary>
    public delegate void BindDataEventHandler();

    /// <summary>
    /// 列表控件（GridView 的扩展）：数据表 DtSource 保存在视图状态中；分页（服务器端分页：DtSource 为当前页，RowCount 为总行数；
    /// 或 DtSource 含全部行时在内存中分页）、排序、可编辑单元格（EditCellField，修改后回发并触发 CellEdit）、表尾合计。
    /// 界面标记：OnBindData 指向界面的取数方法（如 gvRpt_Bind），OnCellEdit 指向单元格修改的处理方法。
    /// </summary>
    public class GridViewEx : GridView
    {
        /// <summary>
        /// Columns come only from markup, and an empty table still shows its header row, which
        /// ResetEmptyData relies on.
        /// </summary>
        public GridViewEx()
        {
            AutoGenerateColumns = false;
            ShowHeaderWhenEmpty = true;
        }

        /// <summary>
        /// DataTableBing 时触发，由界面取数
        /// </summary>
        public event BindDataEventHandler BindData;

        /// <summary>
        /// 可编辑单元格的值被修改后触发（值已写入 DtSource；处理方法置 Cancel 则恢复原值）
        /// </summary>
        public event EventHandler<GridViewCellEventArgs> CellEdit;

        /// <summary>
        /// 翻页时触发（CurrentPageIndex 已是新页）；界面未处理时由控件自己重新取数
        /// </summary>
        public new event GridViewPageEventHandler PageIndexChanging;

        /// <summary>
        /// 排序时触发（Attributes["SortExpression"]、["SortDirection"] 已是新的排序）；界面未处理时由控件自己重新取数
        /// </summary>
        public new event GridViewSortEventHandler Sorting;

        /// <summary>
        /// 列表的数据表；赋值即作为下次 DataBind 的数据源。未赋值时为按列的 DataField 建的空表
        /// </summary>
        public DataTable DtSource
        {
            get
            {
                // A missing table is built from the columns and stored back, so repeated reads in
                // one request return the same instance and edits to it persist in ViewState.
                DataTable dt = ViewState["DtSource"] as DataTable;
                if (dt == null)
                {
                    dt = CreateEmptyTable();
                    ViewState["DtSource"] = dt;
                }
                return dt;
            }
            set
            {
                ViewState["DtSource"] = value;
                // Assigning resets RowCount to the table's rows, so with server paging RowCount
                // must be set after DtSource. Null gives 0, and the getter later replaces it with
                // an empty table.
                ViewState["RowCount"] = value == null ? 0 : value.Rows.Count;
                // Also set as DataSource so that BindDtSource binds the new table in this request.
                DataSource = value;
            }
        }

        /// <summary>
        /// 总行数（服务器端分页时为查询的总行数）
        /// </summary>
        public int RowCount
        {
            get { return (int)(ViewState["RowCount"] ?? 0); }
            set { ViewState["RowCount"] = value; }
        }

        /// <summary>
        /// 当前页（从 0 开始）
        /// </summary>
        public int CurrentPageIndex
        {
            get { return (int)(ViewState["CurrentPageIndex"] ?? 0); }
            set { ViewState["CurrentPageIndex"] = value; }
        }

        /// <summary>
        /// 是否分页（由本控件分页，GridView 自身的分页不用）
        /// </summary>
        public new bool AllowPaging
        {
            // Stored under its own key and leaves the base GridView's AllowPaging untouched, so
            // paging is handled only by this control's pager.
            get { return (bool)(ViewState["AllowPagingEx"] ?? false); }
            set { ViewState["AllowPagingEx"] = value; }
        }

        /// <summary>
        /// 可编辑列（EditCellField）是否可编辑
        /// </summary>
        public bool IsEidt
        {
            // Defaults to true, so editable columns render text boxes unless a page turns this
            // off.
            get { return (bool)(ViewState["IsEidt"] ?? true); }
            set { ViewState["IsEidt"] = value; }
        }

        /// <summary>
        /// 行单击时调用的客户端函数名（界面在 RowDataBound 中拼到行的 onclick 上）
        /// </summary>
        public string RowClentClick
        {
            get { return (string)ViewState["RowClentClick"] ?? string.Empty; }
            set { ViewState["RowClentClick"] = value; }
        }

        /// <summary>
        /// 鼠标移出行时恢复的样式名
        /// </summary>
        public string CssClassMouseOut
        {
            get { return (string)ViewState["CssClassMouseOut"] ?? string.Empty; }
            set { ViewState["CssClassMouseOut"] = value; }
        }

        /// <summary>
        /// 点翻页按钮时先执行的客户端脚本
        /// </summary>
        public string PageButtenClick
        {
            get { return (string)ViewState["PageButtenClick"] ?? string.Empty; }
            set { ViewState["PageButtenClick"] = value; }
        }

        private int PageTotal
        {
            // Ceiling of RowCount over PageSize, at least 1: 45 rows at 20 per page give
            // (45+19)/20 = 3 pages. 0 rows, or a PageSize of 0 or less, give 1.
            get { return PageSize <= 0 ? 1 : Math.Max(1, (RowCount + PageSize - 1) / PageSize); }
        }

        /// <summary>
        /// 重新取数并显示：触发 BindData（界面查询并赋 DtSource），再绑定 DtSource
        /// </summary>
        public void DataTableBing()
        {
            if (BindData != null)
            {
                // The page's handler queries using CurrentPageIndex and assigns DtSource, then
                // RowCount.
                BindData();
            }
            // Example: on index 2 at 20 per page, deleting rows until RowCount is 40 gives
            // PageTotal 2, so the index drops to 1 and data is fetched again. Index 0 never
            // refetches, so an empty result costs one query.
            if (AllowPaging && CurrentPageIndex > 0 && CurrentPageIndex >= PageTotal)
            {
                // 删除或条件变化后当前页已超出末页：回到末页重新取数
                CurrentPageIndex = PageTotal - 1;
                if (BindData != null)
                {
                    BindData();
                }
            }
            BindDtSource();
        }

        /// <summary>
        /// 清空列表：空表（只显示表头），回到第一页
        /// </summary>
        public void ResetEmptyData()
        {
            // The page index is reset first; assigning the empty table also sets RowCount to 0,
            // which hides the pager.
            CurrentPageIndex = 0;
            DtSource = CreateEmptyTable();
            BindDtSource();
        }

        /// <summary>
        /// 按 DtSource 重算表尾合计并重新显示
        /// </summary>
        public void DataSumRefresh()
        {
            // Clearing SumValue makes FillSums add up DtSource again, discarding totals set
            // through ColumnsSetting.SetDicSum.
            foreach (DataControlField field in Columns)
            {
                if (field is ISumField)
                {
                    ((ISumField)field).SumValue = null;
                }
            }
            BindDtSource();
        }

        /// <summary>
        /// 按列设置名或绑定字段名（不分大小写）取列，无则为 null
        /// </summary>
        public DataControlField GetColumn(string colName)
        {
            int index = GetColIndex(colName);
            return index < 0 ? null : Columns[index];
        }

        /// <summary>
        /// 按列设置名或绑定字段名（不分大小写）取列序号，无则为 -1
        /// </summary>
        public int GetColIndex(string colName)
        {
            // Columns are scanned in order and the first hit wins, checking each column's ColName
            // and then its data field. So an earlier column whose DataField equals a later
            // column's ColName is returned first.
            for (int i = 0; i < Columns.Count; i++)
            {
                if (string.Equals(FieldName(Columns[i]), colName, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(DataFieldOf(Columns[i]), colName, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// 列的列设置名（IDataField.ColName），非 IDataField 为空串
        /// </summary>
        internal static string FieldName(DataControlField field)
        {
            IDataField df = field as IDataField;
            return df == null ? "" : df.ColName;
        }

        /// <summary>
        /// 列绑定的字段名
        /// </summary>
        internal static string DataFieldOf(DataControlField field)
        {
            // BoundField covers BoundFieldEx, EditCellField, EditClickReadonlyCellField and
            // CheckBoxFieldEx, since a CheckBoxField is a BoundField. Other columns, such as
            // template fields, fall back to their ColName or to empty.
            if (field is BoundField)
            {
                return ((BoundField)field).DataField;
            }
            if (field is HyperLinkField)
            {
                return ((HyperLinkField)field).DataTextField;
            }
            return FieldName(field);
        }

        /// <summary>
        /// 当前显示的第 rowIndex 行在 DtSource 中的序号（内存分页时加上前面各页的行数）
        /// </summary>
        public int DataRowIndex(int rowIndex)
        {
            // Example: index 2, 20 per page and displayed row 5 give 45. With server paging
            // DtSource holds only the current page, so the index is unchanged.
            return InMemoryPaging ? CurrentPageIndex * PageSize + rowIndex : rowIndex;
        }

        private bool InMemoryPaging
        {
            // Decided by table size alone: a server-paged result holds at most one page, so this
            // stays false. An in-memory table of PageSize rows or fewer also stays false and needs
            // no offset.
            get { return AllowPaging && PageSize > 0 && DtSource.Rows.Count > PageSize; }
        }

        /// <summary>
        /// 以 DtSource（内存分页时为当前页的行）为数据源绑定
        /// </summary>
        private void BindDtSource()
        {
            DataTable dt = DtSource;
            if (InMemoryPaging)
            {
                // Clamps a page index that went past the end, for example after rows were removed
                // from DtSource.
                if (CurrentPageIndex >= PageTotal)
                {
                    CurrentPageIndex = PageTotal - 1;
                }
                // Clone copies only the schema, and the bound page holds copies of the rows. Edits
                // therefore go to DtSource through DataRowIndex, not to the bound rows.
                DataTable page = dt.Clone();
                int start = CurrentPageIndex * PageSize;
                for (int i = start; i < dt.Rows.Count && i < start + PageSize; i++)
                {
                    page.ImportRow(dt.Rows[i]);
                }
                base.DataSource = page;
            }
            else
            {
                // A DataView or DataTable assigned to DataSource in this request is bound as is.
                // Otherwise, as on a postback where DataSource is not kept, DtSource from
                // ViewState is used.
                base.DataSource = DataSource is DataView || DataSource is DataTable ? DataSource : dt;
            }
            base.DataBind();
        }

        private DataTable CreateEmptyTable()
        {
            // Columns added without a type become string columns; duplicate field names are added
            // once.
            DataTable dt = new DataTable();
            foreach (DataControlField field in Columns)
            {
                string name = DataFieldOf(field);
                if (!string.IsNullOrEmpty(name) && !dt.Columns.Contains(name))
                {
                    dt.Columns.Add(name);
                }
            }
            return dt;
        }

        protected override void OnRowDataBound(GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Footer)
            {
                // Totals are written before base raises RowDataBound, so a page handler can still
                // overwrite the footer text.
                FillSums(e.Row);
            }
            base.OnRowDataBound(e);
        }

        protected override void OnDataBinding(EventArgs e)
        {
            bool sum = false;
            foreach (DataControlField field in Columns)
            {
                IDataField df = field as IDataField;
                // ShowFooter is switched on when any column totals, and never switched off here.
                sum |= df != null && df.IsSum;
            }
            if (sum)
            {
                ShowFooter = true;
            }
            base.OnDataBinding(e);
        }

        /// <summary>
        /// 表尾合计：IsSum 的列，值取 ColumnsSetting.SetDicSum 指定的或 DtSource 该列之和，按 SumDec 位小数
        /// </summary>
        private void FillSums(GridViewRow footer)
        {
            DataTable dt = DtSource;
            // Footer cells beyond Columns.Count are skipped, as are columns without IsSum.
            for (int i = 0; i < Columns.Count && i < footer.Cells.Count; i++)
            {
                IDataField df = Columns[i] as IDataField;
                if (df == null || !df.IsSum)
                {
                    continue;
                }
                decimal total = 0;
                string field = DataFieldOf(Columns[i]);
                ISumField sumField = Columns[i] as ISumField;
                // A stored SumValue takes precedence over summing; otherwise the column must exist
                // in DtSource or the total stays 0.
                if (sumField != null && sumField.SumValue.HasValue)
                {
                    total = sumField.SumValue.Value;
                }
                else if (dt.Columns.Contains(field))
                {
                    // Sums every row of DtSource, so with in-memory paging the total covers all
                    // pages, and with server paging only the current page.
                    foreach (DataRow row in dt.Rows)
                    {
                        decimal value;
                        // Deleted rows are skipped because their current values cannot be read;
                        // null and non-numeric text fail the current-culture parse and add
                        // nothing.
                        if (row.RowState != DataRowState.Deleted && decimal.TryParse(Convert.ToString(row[field]), out value))
                        {
                            total += value;
                        }
                    }
                }
                // Decimal rounding is to even: 12.345 with SumDec 2 gives 12.34, shown as 12.34 by
                // F2.
                footer.Cells[i].Text = Math.Round(total, df.SumDec).ToString("F" + df.SumDec);
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // The returned reference is discarded; the call only registers the page's postback
            // script, so the pager links and onchange handlers built later can call it.
            if (Page != null)
            {
                // 翻页与单元格修改都用 __doPostBack 回发到本控件
                Page.ClientScript.GetPostBackEventReference(this, "");
            }
        }

        /// <summary>
        /// 表格之后输出分页条：共 N 条，第 x/y 页，首页、上一页、下一页、末页
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            // No pager is drawn without paging, with a single page, or without a page to build
            // postback references from.
            if (!AllowPaging || PageTotal <= 1 || Page == null)
            {
                return;
            }
            int current = CurrentPageIndex;
            int last = PageTotal - 1;
            // Example: RowCount 45, 20 per page and index 1 write 共 45 条 第 2/3 页; the div id is
            // the grid's ClientID plus _pager.
            writer.Write("<div class=\"gridpager\" id=\"" + ClientID + "_pager\">共 " + RowCount + " 条 第 " + (current + 1) + "/" + (last + 1) + " 页 ");
            // Disabled links render as plain spans: on the first page 首页 and 上一页 are spans, and on
            // the last page 下一页 and 末页 are.
            WritePagerLink(writer, "首页", 0, current > 0);
            WritePagerLink(writer, "上一页", current - 1, current > 0);
            WritePagerLink(writer, "下一页", current + 1, current < last);
            WritePagerLink(writer, "末页", last, current < last);
            writer.Write("</div>");
        }

        private void WritePagerLink(HtmlTextWriter writer, string text, int pageIndex, bool enabled)
        {
            if (!enabled)
            {
                writer.Write("<span>" + text + "</span> ");
                return;
            }
            string postBack = Page.ClientScript.GetPostBackEventReference(this, "Page$" + pageIndex);
            // PageButtenClick runs before the postback, and the combined script is
            // attribute-encoded. Return false keeps the href from navigating, and data-page
            // carries the target index.
            writer.Write("<a href=\"javascript:void(0)\" data-page=\"" + pageIndex + "\" onclick=\"" + HttpUtility.HtmlAttributeEncode(PageButtenClick + postBack + ";return false;") + "\">" + text + "</a> ");
        }

        /// <summary>
        /// 回发：Page$n 翻页，Sort$表达式 排序，CellEdit$行$列$值 单元格修改，其余交给 GridView
        /// </summary>
        protected override void RaisePostBackEvent(string eventArgument)
        {
            if (eventArgument.StartsWith("Page$"))
            {
                int pageIndex;
                // Negative or non-numeric indexes are ignored; indexes that are too large are
                // later clamped by DataTableBing or BindDtSource.
                if (int.TryParse(eventArgument.Substring(5), out pageIndex) && pageIndex >= 0)
                {
                    // Set before the handler runs, so a PageIndexChanging handler reads the new
                    // page. When a handler exists the control does not rebind, and the handler
                    // must call DataTableBing itself.
                    CurrentPageIndex = pageIndex;
                    if (PageIndexChanging != null)
                    {
                        PageIndexChanging(this, new GridViewPageEventArgs(pageIndex));
                    }
                    else
                    {
                        DataTableBing();
                    }
                }
                return;
            }
            if (eventArgument.StartsWith("Sort$"))
            {
                string expression = eventArgument.Substring(5);
                bool known = false;
                foreach (DataControlField field in Columns)
                {
                    // Exact, case-sensitive match against each column's SortExpression.
                    known |= field.SortExpression == expression;
                }
                if (!known)
                {
                    // 排序表达式只能是列上定义的（它会拼进查询的 order by）
                    return;
                }
                // Clicking the same column toggles ASC to DESC and back; a new column, or the same
                // one after DESC, starts at ASC. Example: three clicks on one column give ASC,
                // DESC, ASC.
                string direction = expression == Attributes["SortExpression"] && Attributes["SortDirection"] == "ASC" ? "DESC" : "ASC";
                Attributes["SortExpression"] = expression;
                Attributes["SortDirection"] = direction;
                // Sorting restarts at the first page.
                CurrentPageIndex = 0;
                if (Sorting != null)
                {
                    Sorting(this, new GridViewSortEventArgs(expression, direction == "ASC" ? SortDirection.Ascending : SortDirection.Descending));
                }
                else
                {
                    DataTableBing();
                }
                return;
            }
            if (eventArgument.StartsWith("CellEdit$"))
            {
                // Split into at most four parts, so a value containing $ stays whole;
                // CellEditScript encoded the value with encodeURIComponent, and it is decoded
                // here. Example: CellEdit$3$5$12.5 edits displayed row 3, column 5.
                string[] parts = eventArgument.Split(new[] { '$' }, 4);
                int rowIndex, colIndex;
                if (parts.Length == 4 && int.TryParse(parts[1], out rowIndex) && int.TryParse(parts[2], out colIndex))
                {
                    EditCell(rowIndex, colIndex, HttpUtility.UrlDecode(parts[3]));
                }
                return;
            }
            // Other arguments, such as the base grid's own commands, go to GridView.
            base.RaisePostBackEvent(eventArgument);
        }

        /// <summary>
        /// 把修改的值写入 DtSource 的行，触发 CellEdit；被取消或值不能转换为列的类型时保留原值；然后重新显示
        /// </summary>
        private void EditCell(int rowIndex, int colIndex, string value)
        {
            DataTable dt = DtSource;
            // The posted index is the displayed row; in-memory paging shifts it to its position in
            // DtSource.
            int dataIndex = DataRowIndex(rowIndex);
            // Out-of-range rows or columns return without rebinding or raising CellEdit.
            if (colIndex < 0 || colIndex >= Columns.Count || dataIndex < 0 || dataIndex >= dt.Rows.Count)
            {
                return;
            }
            string column = DataFieldOf(Columns[colIndex]);
            // Columns whose field is not in DtSource, such as template columns without a matching
            // table column, are ignored.
            if (!dt.Columns.Contains(column))
            {
                return;
            }
            DataRow row = dt.Rows[dataIndex];
            object oldValue = row[column];
            try
            {
                // Blank text in a non-string column becomes null; otherwise the DataRow converts
                // the untrimmed text to the column's type.
                row[column] = value.Trim() == "" && dt.Columns[column].DataType != typeof(string) ? (object)DBNull.Value : value;
            }
            catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is InvalidCastException || ex is OverflowException)
            {
                // A failed conversion rebinds so the cell shows its old value again, and CellEdit
                // is not raised.
                BindDtSource();
                return;
            }
            GridViewCellEventArgs e = CreateCellEventArgs();
            e.RowIndex = dataIndex;
            e.ColumnIndex = colIndex;
            e.ColumnName = column;
            e.CurrentRow = row;
            e.OldValue = oldValue;
            OnCellEdit(e);
            // Restoring is skipped for a row the handler deleted or removed, since its values can
            // no longer be written.
            if (e.Cancel && row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
            {
                row[column] = oldValue;
            }
            // Rebinding recomputes footer totals from DtSource, except for columns where a
            // SumValue is stored.
            BindDtSource();
        }

        /// <summary>
        /// 单元格修改事件的参数对象
        /// </summary>
        protected virtual GridViewCellEventArgs CreateCellEventArgs()
        {
            return new GridViewCellEventArgs();
        }

        protected virtual void OnCellEdit(GridViewCellEventArgs e)
        {
            if (CellEdit != null)
            {
                CellEdit(this, e);
            }
        }

        /// <summary>
        /// 可编辑单元格修改后回发的客户端脚本
        /// </summary>
        internal string CellEditScript(int rowIndex, int colIndex)
        {
            // GetPostBackEventReference yields a __doPostBack call whose argument ends with
            // CellEdit$r$c$'. The replace closes the literal early and appends
            // +encodeURIComponent(this.value), so the box's value at change time is sent. Example
            // for row 2, column 4: 'CellEdit$2$4$'+encodeURIComponent(this.value).
            return Page.ClientScript.GetPostBackEventReference(this, "CellEdit$" + rowIndex + "$" + colIndex + "$").Replace("CellEdit$" + rowIndex + "$" + colIndex + "$'", "CellEdit$" + rowIndex + "$" + colIndex + "$'+encodeURIComponent(this.value)");
        }

        /// <summary>
        /// 回发时把不自动回发的可编辑列（EditCellField.AutoPostBack 为 false，修改后不触发 CellEdit）的文本框中录入的值写回 DtSource 的行，
        /// 界面的按钮事件读 DtSource 即得录入的值；值不能转换为列的类型时保留原值
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Runs in Load, before postback event handlers such as button clicks, so they read
            // DtSource with the typed values already copied.
            base.OnLoad(e);
            // Nothing is copied on a first request, outside a page, or when editing is off.
            if (Page == null || !Page.IsPostBack || !IsEidt)
            {
                return;
            }
            DataTable dt = DtSource;
            foreach (GridViewRow row in Rows)
            {
                int dataIndex = DataRowIndex(row.RowIndex);
                if (row.RowType != DataControlRowType.DataRow || dataIndex < 0 || dataIndex >= dt.Rows.Count)
                {
                    continue;
                }
                for (int i = 0; i < Columns.Count && i < row.Cells.Count; i++)
                {
                    EditCellField field = Columns[i] as EditCellField;
                    // Only non-autopostback, editable EditCellFields bound to a DtSource column
                    // are copied; auto-postback columns go through EditCell instead.
                    if (field == null || field.AutoPostBack || field.ReadOnly || !dt.Columns.Contains(field.DataField ?? ""))
                    {
                        continue;
                    }
                    // Must match the txt ID built by EditCellField.InitializeCell.
                    TextBox box = row.Cells[i].FindControl("txt" + field.DataField.Replace(".", "_")) as TextBox;
                    if (box == null)
                    {
                        continue;
                    }
                    try
                    {
                        // Uses the same conversion as EditCell. A failed conversion is swallowed
                        // for that cell only, leaving its old value while the other cells still
                        // copy, and CellEdit is not raised.
                        dt.Rows[dataIndex][field.DataField] = box.Text.Trim() == "" && dt.Columns[field.DataField].DataType != typeof(string) ? (object)DBNull.Value : box.Text;
                    }
                    catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is InvalidCastException || ex is OverflowException)
                    {
                    }
                }
            }
        }
    }
}
