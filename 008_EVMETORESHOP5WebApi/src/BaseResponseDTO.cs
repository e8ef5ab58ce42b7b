namespace EVMETOR.ESHOP5.WebApi
{
    /// <summary>
    /// 接口应答的公共部分：success 默认为 true，失败时置 false 并在 message 说明原因
    /// </summary>
    public class BaseResponseDTO
    {
        public BaseResponseDTO()
        {
            this.success = true;
        }

        public bool success { get; set; }

        public string message { get; set; }
    }
}
