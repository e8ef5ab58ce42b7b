/*
 * Response wrapper for a list of detail records. The list starts empty, not null.
 */
using System.Collections.Generic;

namespace EVMETOR.ESHOP5.WebApi
{
    public class QueryDetailResponseDTO<TDetailDTO> : BaseResponseDTO
    {
        public QueryDetailResponseDTO()
        {
            // Starts details as an empty list so callers can add to it, and serializers emit []
            // when nothing is found.
            this.details = new List<TDetailDTO>();
        }

        public List<TDetailDTO> details { get; set; }
    }
}
