namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 查询列表的列设置编号（ColumnsSetting.GetSettings 的 tableId）
    /// </summary>
    public enum QueryFunction
    {
        /// <summary>无附加查询功能的列表</summary>
        None = 0
    }
}
