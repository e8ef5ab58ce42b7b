using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Domain.Fim.Contract
{
    /// <summary>
    /// 返利通知单验证接口
    /// </summary>
    public interface ILYValidator : ISheetValidator<t_fm_recpay_ly_master, t_fm_recpay_ly_detail>
    {
    }
}
