using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Domain.Fim.Contract
{
    /// <summary>
    /// 供应商对账单验证接口
    /// </summary>
    public interface IDPValidator : ISheetValidator<t_fm_recpay_gx_master, t_fm_recpay_detail>
    {
    }
}
