/*
 * Forwards column settings and paging queries for the new grid to
 * EVMETOR.WebControl.ColumnsSetting. Each call passes the grid straight through, which works
 * because this namespace's GridViewEx derives from the old one.
 */
namespace EVMETOR.WebControlNew
{
    /// <summary>
    /// 新版列表控件的列设置：同 EVMETOR.WebControl.ColumnsSetting
    /// </summary>
    public class ColumnsSettingNew
    {
        public static void GetSettings(string frmId, int tableId, string operId, GridViewEx gv)
        {
            EVMETOR.WebControl.ColumnsSetting.GetSettings(frmId, tableId, operId, gv);
        }

        public static void SetGeneralColunms(GridViewEx gv)
        {
            EVMETOR.WebControl.ColumnsSetting.SetGeneralColunms(gv);
        }

        /// <summary>
        /// 由表格的当前页、页大小、排序得到分页查询的参数（同 EVMETOR.WebControl.ColumnsSetting.GetPagingModel）
        /// </summary>
        public static EVMETOR.ISHOP4.MODEL.PagingBase GetPagingModel(GridViewEx gv)
        {
            return EVMETOR.WebControl.ColumnsSetting.GetPagingModel(gv);
        }
    }
}
