namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Header of price-change sheets (PX/PC).
    /// </summary>
    public class t_pc_price_flow_master : BaseBusinessMaster
    {
        public string import_flag { get; set; }
        public decimal? total_v { get; set; }
        public decimal? audit_money_limit { get; set; }
    }
}
