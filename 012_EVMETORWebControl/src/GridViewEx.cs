using System.Web.UI.WebControls;

namespace EVMETOR.WebControl
{
    /// <summary>
    /// 列表控件（GridView 的扩展），列为 BoundFieldEx，列设置见 ColumnsSetting
    /// </summary>
    public class GridViewEx : GridView
    {
    }
}
