/*
 * Response wrapper that carries a single master record.
 */
namespace EVMETOR.ESHOP5.WebApi
{
    public class QueryMasterResponseDTO<TMasterDTO> : BaseResponseDTO
    {
        public TMasterDTO master { get; set; }
    }
}
