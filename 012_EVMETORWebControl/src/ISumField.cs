namespace EVMETOR.WebControl
{
    /// <summary>
    /// 表尾合计值由界面指定的列（ColumnsSetting.SetDicSum）；未指定时 GridViewEx 按 DtSource 计算
    /// </summary>
    internal interface ISumField
    {
        decimal? SumValue { get; set; }
    }
}
