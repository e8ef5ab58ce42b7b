using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Domain.Stm.Contract
{
    /// <summary>
    /// 组合拆分单验证接口
    /// </summary>
    public interface ICSValidator : ISheetValidator<t_im_comb_split_master, t_im_comb_split_detail>
    {
    }
}
