using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Domain.Core
{
    /// <summary>
    /// Validates a single entity outside the master/detail sheet flow; false means rejected, with
    /// the reason in err.
    /// </summary>
    public interface IValidator<T> where T : BaseEntity
    {
        /// <summary>
        /// 验证传入的实体数据<paramref name="entity"/>是否符合要求
        /// </summary>
        /// <param name="entity">保存的实体</param>
        /// <param name="err">输出错误信息</param>
        /// <returns>验证成功或失败</returns>
        bool Validate(T entity, ref string err);
    }
}
