namespace EVMETOR.ESHOP5.WebApi
{
    /// <summary>
    /// 录入商品应答：itemCount 为匹配的商品数，只有一种商品时 item 为该商品（已按网格样式转换）
    /// </summary>
    public class GetItemsResponseDTO<TItemDTO> : BaseResponseDTO
    {
        public TItemDTO item { get; set; }

        public int itemCount { get; set; }
    }
}
