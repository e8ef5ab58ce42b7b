using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Domain.Fim.Contract
{
    /// <summary>
    /// 进销存费用单验证接口
    /// </summary>
    public interface IPBValidator : ISheetValidator<t_fm_charge_master, t_fm_charge_detail>
    {
    }
}
