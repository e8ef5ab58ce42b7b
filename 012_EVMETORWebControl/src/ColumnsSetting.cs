using System.Web.UI.WebControls;
using EVMETOR.ISHOP4.BLL;

namespace EVMETOR.WebControl
{
    /// <summary>
    /// 列表列设置（每个界面、表格、操作员一组，存于 t_sys_columns）
    /// </summary>
    public class ColumnsSetting
    {
        /// <summary>
        /// 检查操作员在该界面表格上的列设置：还没有时，以表格当前的列（有 ColName 的 BoundFieldEx）作为缺省设置保存
        /// </summary>
        public static void CheckSettings(string frmId, int tableId, string operId, GridViewEx gv)
        {
            SYSColumnsBll bll = new SYSColumnsBll();
            if (bll.ExistsSettings(frmId, tableId, operId))
            {
                return;
            }
            int order = 0;
            foreach (DataControlField field in gv.Columns)
            {
                BoundFieldEx col = field as BoundFieldEx;
                if (col == null || string.IsNullOrEmpty(col.ColName))
                {
                    continue;
                }
                int width = col.HeaderStyle.Width.IsEmpty ? 100 : (int)col.HeaderStyle.Width.Value;
                bll.AddColumn(frmId, tableId, operId, col.ColName, col.HeaderText, width, col.Visible, order++);
            }
        }
    }
}
