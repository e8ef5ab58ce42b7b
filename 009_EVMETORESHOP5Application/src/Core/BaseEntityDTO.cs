namespace EVMETOR.ESHOP5.Application.Core
{
    /// <summary>
    /// 实体数据传输对象的基类（页面以 AjaxPro 返回给脚本的资料行）
    /// </summary>
    public class BaseEntityDTO
    {
    }
}
