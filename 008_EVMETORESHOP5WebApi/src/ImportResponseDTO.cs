/*
 * Import response whose details list starts empty rather than null.
 */
using System.Collections.Generic;

namespace EVMETOR.ESHOP5.WebApi
{
    /// <summary>
    /// 导入应答：details 为导入得到的明细
    /// </summary>
    public class ImportResponseDTO<TDetailDTO> : BaseResponseDTO
    {
        public ImportResponseDTO()
        {
            this.details = new List<TDetailDTO>();
        }

        public List<TDetailDTO> details { get; set; }
    }
}
