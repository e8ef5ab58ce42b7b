using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Domain.Pur.Contract
{
    /// <summary>
    /// 采购收货单（及订要货单）验证接口
    /// </summary>
    public interface IPIValidator : IBusinessValidator<t_pm_sheet_master, t_pm_sheet_detail>
    {
    }
}
