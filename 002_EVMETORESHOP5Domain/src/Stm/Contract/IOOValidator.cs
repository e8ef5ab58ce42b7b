using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Domain.Stm.Contract
{
    /// <summary>
    /// 出库单验证接口
    /// </summary>
    public interface IOOValidator : IBusinessValidator<t_im_sheet_master, t_im_sheet_detail>
    {
    }
}
