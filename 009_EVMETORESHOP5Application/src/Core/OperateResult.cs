/*
 * Reports an operation's outcome as a state code and a message. Ok and Fail build the success and
 * failure cases, and Ok's message defaults to an empty string.
 */
namespace EVMETOR.ESHOP5.Application.Core
{
    /// <summary>
    /// 一次操作的结果：状态与说明
    /// </summary>
    public class OperateResult
    {
        public StateCode StateCode { get; set; }
        public string Message { get; set; }

        public static OperateResult Ok(string message = "")
        {
            return new OperateResult { StateCode = StateCode.Success, Message = message };
        }

        public static OperateResult Fail(string message)
        {
            return new OperateResult { StateCode = StateCode.Failed, Message = message };
        }
    }
}
