using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Domain.Wsm.Contract
{
    /// <summary>
    /// 零售单验证接口
    /// </summary>
    public interface ISSValidator : IBusinessValidator<t_wm_sheet_master, t_wm_sheet_detail>
    {
    }
}
