/*
 * Save response carrying the saved sheet header in master.
 */
namespace EVMETOR.ESHOP5.WebApi
{
    /// <summary>
    /// 保存单据应答：master 为保存后的表头（含单号）
    /// </summary>
    public class SaveResponseDTO<TMasterDTO> : BaseResponseDTO
    {
        public TMasterDTO master { get; set; }
    }
}
