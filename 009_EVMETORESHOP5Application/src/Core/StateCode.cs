/*
 * The default value 0 is Success, so an unset StateCode reads as success.
 */
namespace EVMETOR.ESHOP5.Application.Core
{
    /// <summary>
    /// 操作结果状态
    /// </summary>
    public enum StateCode
    {
        Success = 0,
        Failed = 1
    }
}
