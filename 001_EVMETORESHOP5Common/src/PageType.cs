namespace EVMETOR.ESHOP5.Common
{
    /// <summary>
    /// 分页方式：InitFrist 为从 1 开始的起止行号，Offset 为从 0 开始的偏移量加页大小
    /// </summary>
    public enum PageType
    {
        Offset = 0,
        InitFrist = 1
    }
}
