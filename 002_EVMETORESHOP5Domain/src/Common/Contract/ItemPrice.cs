/*
 * Pairs an item number with a unit price; PriceDTON allows the price to be missing.
 */
namespace EVMETOR.ESHOP5.Domain.Common.Contract
{
    // 单价 DTO
    public class PriceDTO
    {
        public string item_no { get; set; }
        public decimal price { get; set; }
    }

    public class PriceDTON {

        public string item_no { get; set; }
        public decimal? price { get; set; }
    }
}
