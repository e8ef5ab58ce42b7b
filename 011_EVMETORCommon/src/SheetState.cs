namespace EVMETOR.Common
{
    /// <summary>
    /// 单据界面的状态：决定哪些按钮、输入框可用
    /// </summary>
    public enum SheetState
    {
        /// <summary>新单：可录入、可保存</summary>
        NewState,
        /// <summary>查看已保存的单据：只读</summary>
        ViewState
    }
}
