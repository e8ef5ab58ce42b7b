using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Domain.Stm.Contract
{
    /// <summary>
    /// 调价单验证接口
    /// </summary>
    public interface IPCValidator : IBusinessValidator<t_pc_price_flow_master, t_pc_price_flow_detail>
    {
    }
}
