namespace EVMETOR.WebControlNew
{
    /// <summary>
    /// 新版列表控件的单元格修改事件参数（行、列序号 ColumnIndex、列名、原值、Cancel）
    /// </summary>
    public class GridViewCellEventArgs : EVMETOR.WebControl.GridViewCellEventArgs
    {
    }
}
