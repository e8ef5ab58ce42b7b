/*
 * Response wrapper for a list of orders. The list starts empty, not null.
 */
using System.Collections.Generic;

namespace EVMETOR.ESHOP5.WebApi
{
    public class QueryOrderResponseDTO<TOrderDTO> : BaseResponseDTO
    {
        public QueryOrderResponseDTO()
        {
            this.orders = new List<TOrderDTO>();
        }
        public List<TOrderDTO> orders { get; set; }
    }
}
