namespace EVMETOR.Common
{
    /// <summary>
    /// 编辑界面的打开方式（经查询参数 type 传给编辑界面）：0 新增，1 修改（Modify 与 Update 同值）；
    /// 单据界面的状态 NewState（新单，可录入、保存）、ViewState（查看已保存的单据，只读）
    /// </summary>
    public enum SheetState
    {
        Insert = 0,
        Update = 1,
        Modify = Update,

        /// <summary>新单：可录入、可保存</summary>
        NewState,
        /// <summary>查看已保存的单据：只读</summary>
        ViewState
    }
}
