using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Domain.Pur.Contract
{
    /// <summary>
    /// 采购退货单验证接口
    /// </summary>
    public interface IROValidator : IBusinessValidator<t_pm_sheet_master, t_pm_sheet_detail>
    {
    }
}
