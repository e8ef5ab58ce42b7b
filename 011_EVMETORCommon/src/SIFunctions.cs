namespace EVMETOR.Common
{
    /// <summary>
    /// 公用函数（旧 EVMETOR.Common 程序集）
    /// </summary>
    public class SIFunctions
    {
    }
}
