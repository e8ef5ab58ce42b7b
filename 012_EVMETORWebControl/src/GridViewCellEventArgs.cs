/*
 * Carries one cell edit from GridViewEx.EditCell to the CellEdit handlers and back; Cancel is read
 * after the handlers return.
 */
using System;
using System.Data;

namespace EVMETOR.WebControl
{
    /// <summary>
    /// 单元格修改事件参数：修改的行（DtSource 中的行与序号）、列、原值；置 Cancel 则恢复原值
    /// </summary>
    public class GridViewCellEventArgs : EventArgs
    {
        /// <summary>
        /// Index into DtSource.Rows, already offset for in-memory paging, not the displayed row.
        /// </summary>
        public int RowIndex { get; set; }

        public int ColumnIndex { get; set; }

        public string ColumnName { get; set; }

        public DataRow CurrentRow { get; set; }

        /// <summary>
        /// The value before the edit, written back when Cancel is set.
        /// </summary>
        public object OldValue { get; set; }

        public bool Cancel { get; set; }

        /// <summary>
        /// 处理方法已自行重新绑定表格（如在末行后加了空行）时置上
        /// </summary>
        public bool BreakNow { get; set; }
    }
}
