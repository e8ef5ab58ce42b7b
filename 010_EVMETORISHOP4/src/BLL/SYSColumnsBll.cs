/*
 * Business layer for each operator's column settings on a form's grid, keyed by form id, table id
 * and operator. Each method makes one SYSColumnsDAL call. AddColumn adds a single column row and
 * clears nothing. Rewriting a layout therefore needs DeleteSettings first.
 */
using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 列表列设置
    /// </summary>
    public class SYSColumnsBll
    {
        private readonly SYSColumnsDAL _dal = new SYSColumnsDAL();

        /// <summary>
        /// 操作员在该界面表格上是否已有列设置
        /// </summary>
        public bool ExistsSettings(string frmId, int tableId, string operId)
        {
            // Any row count above zero counts as saved settings.
            return _dal.GetCount(frmId, tableId, operId) > 0;
        }

        /// <summary>
        /// 新增一列的设置
        /// </summary>
        public void AddColumn(string frmId, int tableId, string operId, string colName, string colTitle, int colWidth, bool colVisible, int colOrder)
        {
            // Called once per column, so a full layout takes one call for each column it holds.
            _dal.Add(frmId, tableId, operId, colName, colTitle, colWidth, colVisible, colOrder);
        }

        /// <summary>
        /// 操作员在该界面表格上的列设置：col_name、col_title、col_width、col_visible、col_order，按 col_order
        /// </summary>
        public DataTable GetSettings(string frmId, int tableId, string operId)
        {
            return _dal.GetList(frmId, tableId, operId);
        }

        /// <summary>
        /// 删除操作员在该界面表格上的列设置
        /// </summary>
        public void DeleteSettings(string frmId, int tableId, string operId)
        {
            _dal.Delete(frmId, tableId, operId);
        }

        /// <summary>
        /// 把操作员 operId 的全部列设置复制给 operIds 中的操作员（替换其原有设置）
        /// </summary>
        public void CopyColumnsSet(string operId, string[] operIds)
        {
            _dal.Copy(operId, operIds);
        }
    }
}
