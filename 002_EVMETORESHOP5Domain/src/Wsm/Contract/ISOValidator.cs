using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Domain.Wsm.Contract
{
    /// <summary>
    /// 批发销售单验证接口
    /// </summary>
    public interface ISOValidator : IBusinessValidator<t_wm_sheet_master, t_wm_sheet_detail>
    {
    }
}
