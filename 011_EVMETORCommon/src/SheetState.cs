namespace EVMETOR.Common
{
    /// <summary>
    /// 编辑界面的打开方式（经查询参数 type 传给编辑界面）：0 新增，1 修改（Modify 与 Update 同值）
    /// </summary>
    public enum SheetState
    {
        Insert = 0,
        Update = 1,
        Modify = Update
    }
}
