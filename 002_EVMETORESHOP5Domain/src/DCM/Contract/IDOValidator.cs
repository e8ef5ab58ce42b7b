using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Domain.DCM.Contract
{
    /// <summary>
    /// 配送出库单验证接口
    /// </summary>
    public interface IDOValidator : IBusinessValidator<t_im_sheet_master, t_im_sheet_detail>
    {
    }
}
