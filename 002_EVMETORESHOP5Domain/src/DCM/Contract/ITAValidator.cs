using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Domain.DCM.Contract
{
    /// <summary>
    /// TA单据验证接口
    /// </summary>
    public interface ITAValidator : IBusinessValidator<t_im_sheet_master, t_im_sheet_detail>
    {
    }
}
