namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Lines of price-change sheets (PX/PC).
    /// </summary>
    public class t_pc_price_flow_detail : BaseBusinessDetail
    {
    }
}
