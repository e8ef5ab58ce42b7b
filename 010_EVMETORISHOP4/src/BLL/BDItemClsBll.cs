namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 商品类别
    /// </summary>
    public class BDItemClsBll
    {
    }
}
