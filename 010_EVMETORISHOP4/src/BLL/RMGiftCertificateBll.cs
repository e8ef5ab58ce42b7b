namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 礼券（t_rm_gift_certificate）
    /// </summary>
    public class RMGiftCertificateBll
    {
    }
}
