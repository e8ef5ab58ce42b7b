namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 页面列表的列设置编号（ColumnsSetting.GetSettings 的 tableId）
    /// </summary>
    public enum MenuType
    {
        /// <summary>页面方式的列表</summary>
        页面方式 = 1
    }
}
