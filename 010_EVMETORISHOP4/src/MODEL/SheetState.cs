namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 编辑窗口的状态（页面以 type 参数传递其数值）：0 新增，1 修改
    /// </summary>
    public enum SheetState
    {
        /// <summary>新增</summary>
        Insert = 0,
        /// <summary>修改</summary>
        Update = 1
    }
}
