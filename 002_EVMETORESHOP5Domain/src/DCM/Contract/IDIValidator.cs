using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Domain.DCM.Contract
{
    /// <summary>
    /// 直调入库单验证接口
    /// </summary>
    public interface IDIValidator : IBusinessValidator<t_im_sheet_master, t_im_sheet_detail>
    {
    }
}
