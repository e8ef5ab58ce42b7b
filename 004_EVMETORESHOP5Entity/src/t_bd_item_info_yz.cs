/*
 * Holds an item row with no Key attribute. flow_id is a non-nullable decimal that defaults to 0,
 * and price, stock_qty and num_iid are nullable decimals. orgi_price, saleflag and upflag are kept
 * as strings.
 */
namespace EVMETOR.ESHOP5.Entity
{
    public class t_bd_item_info_yz : BaseEntity
    {
        public decimal flow_id { get; set; }

        public string item_no { get; set; }

        public string item_name { get; set; }

        public string item_rem { get; set; }

        public string item_size { get; set; }

        public string item_clsno { get; set; }

        public decimal? price { get; set; }

        public string orgi_price { get; set; }

        public string saleflag { get; set; }

        public decimal? stock_qty { get; set; }

        public string memo { get; set; }

        public decimal? num_iid { get; set; }

        public string upflag { get; set; }
    }
}
