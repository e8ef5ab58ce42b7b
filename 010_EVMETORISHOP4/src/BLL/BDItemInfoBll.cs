namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 商品档案
    /// </summary>
    public class BDItemInfoBll
    {
    }
}
