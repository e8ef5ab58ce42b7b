namespace EVMETOR.WebControl
{
    /// <summary>
    /// TemplateFieldEx.ColFlag 的取值：行号列
    /// </summary>
    public enum ColumnFlag
    {
        None = 0,
        RowNumber = 1
    }
}
